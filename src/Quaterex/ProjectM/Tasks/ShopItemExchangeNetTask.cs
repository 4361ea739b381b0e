/*
 * Buys a shop item over the network. The constructor captures the shop type, item and quantity,
 * and StartNetWorking sends an exchange request built from the item's id and index. The exchange
 * acknowledgement decides the outcome and is kept for the caller.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.ClientLogicData;

namespace Quaterex.ProjectM.Tasks
{
    class ShopItemExchangeNetTask : NetworkTransactionTask
    {
        public ClientShopItemInfo _shopItem;
        private int _shopNum;

        /// <summary>
        /// Stays null if the task stops without an acknowledgement or if the reply carries result
        /// -100.
        /// </summary>
        public ShopExchangeAck AckMsg = null;
        private int _shopType;

        public ShopItemExchangeNetTask(int shopType, ClientShopItemInfo shopItem, int num)
            : base(typeof(ShopItemExchangeNetTask).Name, 0, 8f)
        {
            _shopType = shopType;
            _shopNum = num;
            _shopItem = shopItem;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnShopExchangeAck += OnShopExchangeAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnShopExchangeAck -= OnShopExchangeAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnShopExchangeReq(_shopType, _shopItem.ShopItemId, _shopItem.Index, _shopNum);
        }

        private void OnShopExchangeAck(ShopExchangeAck msg)
        {
            // Only result 0 counts as success. For example, result 3 leaves isSuccess false but
            // still stores the reply and stops the task.
            isSuccess = msg.Result == 0;
            // Result -100 skips both AckMsg and Stop and calls ReturnToLoginByDirtyData instead.
            if (msg.Result == -100)
            {
                ReturnToLoginByDirtyData();
                return;
            }

            AckMsg = msg;
            Stop();
        }
    }
}
