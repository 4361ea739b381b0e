/*
 * Sends one sell request for a list of equipment instance ids and finishes when the sell reply
 * arrives. The reply handler is hooked and unhooked around the base registration, so only replies
 * that arrive while the task is registered reach it. The reply is kept in Msg so the caller can
 * read it once the task has stopped.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Protocol;
using PMCommonUtility = Quaterex.ProjectM.CommonUtility.PMCommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    internal class EquipSellNetTask : NetworkTransactionTask
    {
        public EquipSellNetTask(List<ulong> equipInstanceIdList) : base(typeof (EquipSellNetTask).Name)
        {
            _equipInstanceIdList = equipInstanceIdList;
        }

        override protected void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnEquipSellAck += OnEquipSellAck;
        }

        override protected void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnEquipSellAck -= OnEquipSellAck;
            base.UnregisterNetworkEvent();
        }

        override protected void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnEquipSell(_equipInstanceIdList);
        }

        void OnEquipSellAck(EquipSellAck msg)
        {
            // The reply's contents are not checked here; getting a sell reply at all counts as
            // success.
            isSuccess = true;
            Msg = msg;
            Stop();
        }

        /// <summary>
        /// Stays null until a reply arrives. It is set just before Stop, so onStop listeners can
        /// read it.
        /// </summary>
        public EquipSellAck Msg { get; private set; }

        List<ulong> _equipInstanceIdList;
    }
}
