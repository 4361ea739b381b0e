/*
 * Requests a guild shop refresh and completes on the next shop list acknowledgement. The handler
 * is attached in RegisterNetworkEvent, detached in UnregisterNetworkEvent, and the request is sent
 * from StartNetWorking.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class GuildShopRefreshNetTask : NetworkTransactionTask
    {
        public GuildShopRefreshNetTask()
            : base(typeof(GuildShopRefreshNetTask).Name, 0, 8f)
        {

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
            GameClient.instance.playerContext.OnGuildShopRefreshReq();
      
        }

        private void OnShopListAck(ShopListAck msg)
        {
            // Receiving any ShopListAck while subscribed is enough for success; the message itself
            // is not checked.
            isSuccess = true;
            Stop();
        }
    }
}
