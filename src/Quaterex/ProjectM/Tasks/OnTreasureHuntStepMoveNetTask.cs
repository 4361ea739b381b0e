/*
 * Sends a treasure-hunt step-move request with the step count and food flag supplied at
 * construction. The ack sets success from its result code, keeps the full reply in Msg and its
 * item list in ItemList, then stops the task.
 */
using UnityEngine;
using System.Collections.Generic;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
	internal class OnTreasureHuntStepMoveNetTask : NetworkTransactionTask
	{
		public TreasureHuntStepMoveAck Msg { get; private set; }
		private int _setpMoveNum;
		private bool _isFoodMove10;
		public List<Protocol.ProDropItemInfo> ItemList = new List<ProDropItemInfo>();


		public OnTreasureHuntStepMoveNetTask(int setpMoveNum,bool isFoodMove10) : base(typeof(OnTreasureHuntStepMoveNetTask).Name, 0, 8f, false, null) {
			_setpMoveNum = setpMoveNum;
			_isFoodMove10 = isFoodMove10;
		}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnTreasureHuntStepMoveAck += OnTreasureHuntStepMoveAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnTreasureHuntStepMoveAck -= OnTreasureHuntStepMoveAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			base.StartNetWorking();
			GameClient.instance.playerContext.OnTreasureHuntStepMoveReq(_setpMoveNum,_isFoodMove10);
		}

		private void OnTreasureHuntStepMoveAck(TreasureHuntStepMoveAck msg)
		{
			// Only result 0 counts as success; ItemList and Msg are filled in either case, so a
			// failed move still exposes the reply.
			isSuccess = msg.Result == 0;
			ItemList = msg.ItemList;
			Msg = msg;
			Stop();
		}
	}
}
