/*
 * Sends an item-use request through the player context, then finishes when the acknowledgement
 * arrives, recording success and keeping the reply in Msg.
 */
using System;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;
using UnityEngine;
namespace Quaterex.ProjectM.Tasks
{
    internal class ItemUseNetTask : NetworkTransactionTask
    {
         public ClientLogicData.ClientItemInfo ItemInfo;
        public ItemUseAck Msg { get; private set; }
        private int _count;
        private int _selectIndex;
        /// <summary>
        /// selcetIndex defaults to 0 and is forwarded unchanged with the request.
        /// </summary>
        public ItemUseNetTask(ClientLogicData.ClientItemInfo itemInfo, int count,int selcetIndex = 0)
            : base(typeof(ItemUseNetTask).Name, 0, 8f, false, null)
        {
            this.ItemInfo = itemInfo;
            this._count = count;
            this._selectIndex = selcetIndex;
        }
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnItemUseAck += new Action<ItemUseAck>(OnItemUseAck);

        }

        protected override void UnregisterNetworkEvent()
        {
            // A new delegate still removes the earlier subscription, because removal matches
            // delegates by target and method.
            GameClient.instance.playerContext.EventOnItemUseAck -= new Action<ItemUseAck>(OnItemUseAck);
            base.UnregisterNetworkEvent();
        }

 
        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // The request carries the configured item ID rather than the ItemInfo object.
            GameClient.instance.playerContext.OnItemUseReq(ItemInfo.confItem.ID, _count, _selectIndex);
        }

        private void OnItemUseAck(ItemUseAck msg)
        {
            Debug.Log("KongfuSetNetTask OnKongfuSetAck");
         
            // Only Result 0 counts as success; Result 3, for example, sets false.
            isSuccess = msg.Result == 0;

            // Msg is filled before Stop runs.
            this.Msg = msg;
            this.Stop(); 
        }
    }
}
