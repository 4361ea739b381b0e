/*
 * Asks the server to refresh the mystery-merchant shop and ends when a shop-list ack for that shop
 * arrives. The handler listens to the shared shop-list ack event, so the reply to
 * StartNetWorking's request is matched by shop type, not by a dedicated event.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    internal class MysteryBussinessmanRefreshReqNetTask : NetworkTransactionTask
    {
        public MysteryBussinessmanRefreshReqNetTask() : base(typeof(MysteryBussinessmanRefreshReqNetTask).Name) { }
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnShopListAck += OnMysteryBussinessmanfreshAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnShopListAck -= OnMysteryBussinessmanfreshAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnMysteryBussinessmanRefreshReq();

        }

        private void OnMysteryBussinessmanfreshAck(ShopListAck _msg)
        {
            // Acks for other shop types are ignored and the task keeps waiting; a matching ack
            // counts as success without any result check.
            if (_msg.ShopType == (Int32)ShopInfo.ShopType.ShopType_MysteryBussinessman)
            {
                isSuccess = true;
                Stop();
            }
        }
    }
}
