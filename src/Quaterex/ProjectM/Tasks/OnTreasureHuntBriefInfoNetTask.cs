/*
 * Runs one request–reply exchange for treasure-hunt brief info. Registering subscribes to the
 * player context's ack event, starting sends the request, and the ack stops the task, after which
 * unregistering removes the handler.
 */
using UnityEngine;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
	internal class OnTreasureHuntBriefInfoNetTask : NetworkTransactionTask
	{
		public OnTreasureHuntBriefInfoNetTask() : base(typeof(OnTreasureHuntBriefInfoNetTask).Name, 0, 8f, false, null) {
		}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnTreasureHuntBriefInfoAck += OnTreasureHuntBriefInfoAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnTreasureHuntBriefInfoAck -= OnTreasureHuntBriefInfoAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			base.StartNetWorking();
			GameClient.instance.playerContext.OnTreasureHuntBriefInfoReq();
		}

		private void OnTreasureHuntBriefInfoAck(TreasureHuntBriefInfoAck ack)
		{
			// Any ack counts as success; nothing in the message is checked or kept.
			isSuccess = true;
			Stop();
		}
	}
}
