/*
 * Wraps an item's config entry, looked up by id when the object is built, together with a count
 * that can change. It says whether the item has a use function and whether the companion item it
 * needs is held. A failed check's code is turned into a localized message.
 */
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.ClientLogicData
{
	public class ClientItemInfo
	{
        public ClientItemInfo (int itemId, uint count)
		{
            confItem = LogicDataHelper.ConfigDataLoader.GetItemInfo(itemId);
            Count = count;
        }

        public ConfItem confItem {
			get;
			private set;
		}


        public uint Count { 
            get; 
            set; 
        }


        /// <summary>
        /// 某个道具物品是否可以使用
        /// </summary>
        public bool IsUseable() {
            // An item counts as usable whenever its config names any use function other than None.
            return confItem.UseFunId != ItemUseFunctionType.ItemUseFunctionType_None;
        }


        /// <summary>
        /// 检测道具物品是否可以使用
        /// </summary>
        public int CheckUseable (int count) {
            PlayerContext playerContext = GameClient.instance.playerContext;

            // 0 means the item can be used. A StaticBox with none of its NeedItemId item gives 1,
            // a Key gives 2, and every other use type always gives 0.
            int resultId = 0;
            switch (confItem.UseFunId) {
                case ItemUseFunctionType.ItemUseFunctionType_StaticBox:
                    if (playerContext.GetItemCountById (confItem.NeedItemId) == 0)
                        resultId = 1;
                    break;

                case ItemUseFunctionType.ItemUseFunctionType_Key:
                    if (playerContext.GetItemCountById (confItem.NeedItemId) == 0)
                        resultId = 2;
                    break;

                default:
                    break;
            }

            return resultId;
        }


        /// <summary>
        /// 获得物品不能使用的原因提示
        /// </summary>
        public string GetReasonOfCheckUseable (int retOfCheckUseable) {
            string tip = string.Empty;

            // Code 1 maps to the "ItemListUI_UseNeedKey" string and code 2 to
            // "ItemListUI_UseNeedBox". Any other code, including 0, gives an empty string.
            switch (retOfCheckUseable) {
                case 1: 
                    tip = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ItemListUI_UseNeedKey", string.Empty).Value;
                    break;
                case 2: 
                    tip = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ItemListUI_UseNeedBox", string.Empty).Value;
                    break;
                default:
                    break;
            }

            return tip;
        }
    }
}
