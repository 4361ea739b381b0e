/*
 * Requests the card soul shop list and finishes as soon as any shop list acknowledgement arrives.
 * The task takes no input and keeps no copy of the reply, so callers get only the success flag.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Log;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class CardSoulShopListReqNetTask : NetworkTransactionTask
    {
        public CardSoulShopListReqNetTask() 
            : base(typeof (CardSoulShopListReqNetTask).Name)
        {
            
        }
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            // The handler takes a ShopListAck, the same reply type whatever request produced it.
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

            GameClient.instance.playerContext.OnCardSoulShopListReq();
        }

        /// <summary>
        /// The message is read only for FreeRefreshNum, and that value does not decide the outcome.
        /// </summary>
        void OnShopListAck(ShopListAck msg)
        {
            isSuccess = msg.FreeRefreshNum == 0;

            // This overwrites the value set from FreeRefreshNum, so every reply, with 0 free
            // refreshes or 2, ends the task with isSuccess true.
            isSuccess = true;
            Stop();
        }
    }
}
