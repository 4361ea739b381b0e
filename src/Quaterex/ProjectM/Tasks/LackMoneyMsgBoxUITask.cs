/*
 * Shows a message box for a player who lacks money, listing either the first-recharge gifts or the
 * next VIP level's gifts. It can also open the recharge UI. UpdateDynamicDataCacheImpl builds the
 * gift list and VIP numbers from player context and config. CollectAllSpriteForLoadDynamicRes
 * turns that list into icon sprites to load. OnLoadResComplete pushes the layer, binds the
 * controller once and fills the view. Both IsNeed overrides return true, so the cache and dynamic
 * resources are always refreshed. Button handlers pause the task.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    public class LackMoneyMsgBoxUITask : UITaskBase
    {
        bool IsUIControlLocked { get { return boc; } }
        public LackMoneyMsgBoxUITask() : base(typeof(LackMoneyMsgBoxUITask).Name)
        {
            
        }
        /// <summary>
        /// Either callback may be null: the entry action is null-checked before use, and the return
        /// action is passed on unchanged to RechargeUITask.
        /// </summary>
        public void SetupForStart(Action returnActionFromRechageUI, Action actionOnEnterRechargeUI)
        {
            _returnActionFromRechargeUI = returnActionFromRechageUI;
            _actionOnEnterRechargeUI = actionOnEnterRechargeUI;
        }
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneManager = SceneManager.instance;
            _uiLayer = sceneManager.FindOrCreateLayer("LackMoneyMsgBoxUIPrefab", ScreenLayerType.UI, new string[]{ResourcePathHelper.GetResPath("LackMoneyMsgBoxUIPrefab")});
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void UpdateDynamicDataCacheImpl()
        {
            _giftItemList.Clear();
            _isFirstRecharge = (GameClient.instance.playerContext.MallRechargeNumTotal == 0);
            _currVIPLevel = GameClient.instance.playerContext.VIPLevel;
            int maxLevel = LogicDataHelper.ConfigDataLoader.GetMaxVipLevel();
            // Clamps at the configured maximum, e.g. max 10: current 10 gives next 10, current 3
            // gives next 4.
            _nextVIPLevel = (_currVIPLevel == maxLevel) ? _currVIPLevel : _currVIPLevel + 1;
                
            // Amount still needed to level up, e.g. a level-up sum of 500 with 320 already
            // recharged gives 180.
            _moneyNum = LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(_currVIPLevel).LevelUpRechargeNum - GameClient.instance.playerContext.MallRechargeNumTotal;
            if (GameClient.instance.playerContext.MallRechargeNumTotal == 0)
            {
                IEnumerable<KeyValuePair<int, ConfFirstRechargeGiftBox>> giftBoxMap = LogicDataHelper.ConfigDataLoader.GetFirstRechargeGfitBoxMap();
                
                foreach (var item in giftBoxMap)
                {
                    string iconPath = null;
                    string itemName = null;
                    bool isFragment = false;
                    // Items whose details can't be resolved are skipped; isFragment starts false
                    // and is updated through the ref.
                    if (PlayerContext.GetDetailFromItemIdAndType(item.Value.ItemType, item.Value.ItemId, out iconPath,out itemName, ref isFragment))
                    {
                        var itemInfo = new GiftItemInfo()
                        {
                            iconPath = iconPath,
                            itemId = item.Value.ItemId,
                            isFragment = isFragment,
                            itemName = itemName,
                            itemNum = (int)item.Value.ItemNum,
                            itemType = item.Value.ItemType
                        };
                        _giftItemList.Add(itemInfo);
                    }
                }
            }
            else
            {
                // Gift chain: the next level's VIP privilege names a gift box item, whose UseParam
                // selects a static box whose contents are listed.
                var vipLevelConf = LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(_nextVIPLevel);
                var boxItemConf = LogicDataHelper.ConfigDataLoader.GetItemInfo(vipLevelConf.VIPGiftBoxID);
                var staticBoxConf = LogicDataHelper.ConfigDataLoader.GetStaticBoxInfo(boxItemConf.UseParam);

                foreach (var content in staticBoxConf.Content)
                {
                    string iconPath = null;
                    string itemName = null;
                    bool isFragment = false;
                    if (PlayerContext.GetDetailFromItemIdAndType(content.Type, content.Id, out iconPath,out itemName, ref isFragment))
                    {
                        var itemInfo = new GiftItemInfo()
                        {
                            iconPath = iconPath,
                            itemId = content.Id,
                            isFragment = isFragment,
                            itemName = itemName,
                            itemNum = (int)content.Num,
                            itemType = content.Type
                        };
                        _giftItemList.Add(itemInfo);
                    }
                }
            }

        }
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            foreach (var item in _giftItemList)
            {
                // Skips empty paths and repeated icons; the ContainsKey check keeps Dictionary.Add
                // from throwing on duplicates.
                if (!string.IsNullOrEmpty(item.iconPath) && !spriteDict.ContainsKey(item.iconPath))
                {
                    spriteDict.Add(item.iconPath, new SpriteInfo(item.iconPath));
                }
            }
        }
        protected override void OnLoadResComplete()
        {
            Debug.Log("CardInfoUITask::OnLoadResComplete");
            SceneManager sceneManager = SceneManager.instance;
            sceneManager.PushStack(_uiLayer);
            // The controller is bound only on the first load, so handlers are not subscribed twice
            // on later reloads.
            if (_baseController == null)
            {
                // Passing true also searches inactive children; a prefab without the controller
                // fails with an exception.
                LackMoneyMsgBoxUIController[] controllers = _uiLayer.GetComponentsInChildren<LackMoneyMsgBoxUIController>(true);
                if (controllers.Length == 0)
                {
                    throw new System.Exception("LackMoneyMsgBoxUIController can not find");
                }
                _baseController = controllers[0];
                _baseController.eventOnCancelButtonClick += this.OnCancelButtonClick;
                _baseController.eventOnRechargeButtonClick += this.OnRechargeButtonClick;
            }
            UpdateDynamicDataToView();
            
            UnblockUIInput();
        }
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // First recharge shows no level numbers; otherwise current level, next level and
            // missing amount are shown.
            if (_isFirstRecharge)
            {
                _baseController.SetFirstRecharge();
            }
            else
            {
                _baseController.SetNextRecharge(_currVIPLevel, _nextVIPLevel, _moneyNum);
            }
            _baseController.SetGiftItems(_giftItemList, _spriteDict);
        }
        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }
        private void OnCancelButtonClick()
        {
            // Clicks are ignored unless the task is running and UI control is not locked.
            if (state != TaskState.Running)
                return;
            if (IsUIControlLocked)
                return;
            PMCommonUtility.PlaySoundWithID("CancelButton");
            Pause();
        }
        private void OnRechargeButtonClick()
        {
            if (state != TaskState.Running)
                return;
            if (IsUIControlLocked)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // The entry callback runs before RechargeUITask is started, and this message box is
            // paused afterwards.
            if (_actionOnEnterRechargeUI != null)
            {
                _actionOnEnterRechargeUI();
            }
            UITaskManager.Instance.StartUITask<RechargeUITask>(typeof(RechargeUITask).Name, task => 
            {
                task.SetupForStart("Recharge", _returnActionFromRechargeUI);
            });
            Pause();
        }
        /// <summary>
        /// Stores the controller in the base's _uiCtrl; the getter yields null if that holds
        /// another type.
        /// </summary>
        private LackMoneyMsgBoxUIController _baseController
        {
            get { return _uiCtrl as LackMoneyMsgBoxUIController; }
            set { _uiCtrl = value; }
        }

        /// <summary>
        /// One entry per displayed gift, built from config data and the resolved icon and name.
        /// </summary>
        public class GiftItemInfo
        {
            public ItemType itemType;
            public int itemId;
            public bool isFragment;
            public int itemNum;
            public string iconPath;
            public string itemName;
        }

        private Action _returnActionFromRechargeUI;
        private Action _actionOnEnterRechargeUI;
        private bool _isFirstRecharge;
        private int _currVIPLevel;
        private int _nextVIPLevel;
        private int _moneyNum;
        private List<GiftItemInfo> _giftItemList = new List<GiftItemInfo>();
    }
}
