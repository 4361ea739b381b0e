/*
 * Refreshes the card soul shop list as a network transaction. When networking starts it sends a
 * refresh request carrying the two flags given to the constructor. The first ShopListAck received
 * while the task is subscribed marks it successful and stops it.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class CardSoulShopRefreshNetTask : NetworkTransactionTask
    {
        private bool _useToken;
        private bool _useGold;
        public CardSoulShopRefreshNetTask(bool useToken, bool useGold)
            : base(typeof(CardSoulShopRefreshNetTask).Name, 0, 8f)
        {
            _useToken = useToken;
            _useGold = useGold;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnShopListAck += OnShopListAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnShopListAck -= OnShopListAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnCardSoulShopListRefreshReq(_useToken, _useGold);
        }

        private void OnShopListAck(ShopListAck msg)
        {
            // The message content is not inspected, so any ShopListAck raised while this handler
            // is attached counts as the answer.
            isSuccess = true;
            Stop();
        }
    }
}
