/*
 * Asks the server for the credit shop item list and stops with success when a shop list ack
 * arrives.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// 请求盗圣商店的物品
    /// </summary>
    internal class PvpCreditShopListReqNetTask : NetworkTransactionTask
    {
        public PvpCreditShopListReqNetTask()
            : base(typeof(PvpCreditShopListReqNetTask).Name)
        {
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            // Listens to the general shop list ack event.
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
            GameClient.instance.playerContext.OnPvpCreditShopListReq();
        }

        void OnShopListAck(ShopListAck msg)
        {
            // The ack contents are not read or stored here; any ack marks success.
            isSuccess = true;
            Stop();
        }
    }
}
