/*
 * Fetches the treasure-hunt item list in one request–reply exchange. Start sends the request, and
 * the ack handler copies the reply's list into ItemList, marks success and stops the task so
 * callers can read the result.
 */
using UnityEngine;
using System.Collections.Generic;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
	internal class OnTreasureHuntItemListNetTask : NetworkTransactionTask
	{
		/// <summary>
		/// Starts as an empty list and is replaced by the ack's own list reference, so it becomes
		/// null if the ack carries none.
		/// </summary>
		public List<Protocol.ProDropItemInfo> ItemList = new List<ProDropItemInfo>();


		public OnTreasureHuntItemListNetTask() : base(typeof(OnTreasureHuntItemListNetTask).Name, 0, 8f, false, null) {
		}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnTreasureHuntItemListAck += OnTreasureHuntItemListAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnTreasureHuntItemListAck -= OnTreasureHuntItemListAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			base.StartNetWorking();
			GameClient.instance.playerContext.TreasureHuntItemListReq();
		}

		private void OnTreasureHuntItemListAck(TreasureHuntItemListAck msg)
		{
			isSuccess = true;
			ItemList = msg.ItemList;
			Stop();
		}
	}
}
