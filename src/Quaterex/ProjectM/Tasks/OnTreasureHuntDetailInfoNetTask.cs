/*
 * Runs one request–reply exchange for treasure-hunt detail info. The ack handler is attached on
 * register and detached on unregister, the request is sent on start, and the reply ends the task.
 */
using UnityEngine;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
	internal class OnTreasureHuntDetailInfoNetTask : NetworkTransactionTask
	{
		public OnTreasureHuntDetailInfoNetTask() : base(typeof(OnTreasureHuntDetailInfoNetTask).Name, 0, 8f, false, null) {
		}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnTreasureHuntDetailInfoAck += OnTreasureHuntDetailInfoAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnTreasureHuntDetailInfoAck -= OnTreasureHuntDetailInfoAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			base.StartNetWorking();
			GameClient.instance.playerContext.OnTreasureHuntDetailInfoReq();
		}

		private void OnTreasureHuntDetailInfoAck(TreasureHuntDetailInfoAck ack)
		{
			// Any ack counts as success; the message body is neither checked nor stored.
			isSuccess = true;
			Stop();
		}
	}
}
