/*
 * Sends a treasure-hunt refresh request, carrying the gold flag given at construction, and waits
 * for the matching ack. Success depends on the reply's result code, and the whole reply is kept in
 * Msg for callers.
 */
using UnityEngine;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
	internal class OnTreasureHuntRefreshNetTask : NetworkTransactionTask
	{
		public TreasureHuntRefreshAck Msg { get; private set; }
		private bool _isGoldRefresh;


		public OnTreasureHuntRefreshNetTask(bool isGoldRefresh) : base(typeof(OnTreasureHuntRefreshNetTask).Name, 0, 8f, false, null) {
			// Stored here and passed unchanged to TreasureHuntRefreshReq when networking starts.
			_isGoldRefresh = isGoldRefresh;
		}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnTreasureHuntRefreshAck += OnTreasureHuntRefreshAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnTreasureHuntRefreshAck -= OnTreasureHuntRefreshAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			base.StartNetWorking();
			GameClient.instance.playerContext.TreasureHuntRefreshReq(_isGoldRefresh);
		}

		private void OnTreasureHuntRefreshAck(TreasureHuntRefreshAck msg)
		{
			// Result 0 means success; any other code leaves isSuccess false, yet Msg is still set
			// so the failing reply can be read.
			isSuccess = msg.Result == 0;
			Msg = msg;
			Stop();
		}
	}
}
