/*
 * Wraps four guild pray requests as network transaction tasks: pray info, pray, pray count
 * purchase, and the rank lists. The pray UI starts these tasks and reads their public fields once
 * they stop. Each task subscribes its handler on the player context in RegisterNetworkEvent and
 * sends the request from StartNetWorking. The handler stores the ack, sets isSuccess and calls
 * Stop, so the caller's onStop can read the result. Unsubscription runs before the base cleanup,
 * the reverse of the registration order. The rank list task instead sends two requests and stops
 * only once it holds both replies.
 */
using UnityEngine;

using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks
{
	class GetGuildPrayInfoReqNetTask : NetworkTransactionTask
	{
		/// <summary>
		/// Filled only by OnGuildInfoAck, so it stays null unless the ack arrives; read it only
		/// when isSuccess is true.
		/// </summary>
		public GuildPrayInfoAck guildPrayInfoAck;

		public GetGuildPrayInfoReqNetTask() : base(typeof(GetGuildPrayInfoReqNetTask).Name)
		{

		}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnGuildPrayAck += this.OnGuildInfoAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnGuildPrayAck -= this.OnGuildInfoAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			base.StartNetWorking();

			GameClient.instance.playerContext.OnGuildPrayInfoReq();
		}

		void OnGuildInfoAck(GuildPrayInfoAck ack)
		{
			isSuccess = true;
			this.guildPrayInfoAck = ack;
			this.Stop();
		}


	}

	class ProcessGuildPrayReqNetTask : NetworkTransactionTask
	{
		public GuildPrayAck  result;

		public ProcessGuildPrayReqNetTask() : base(typeof(ProcessGuildPrayReqNetTask).Name)
		{

		}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventProcessGuildPrayAck += this.OnNetAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventProcessGuildPrayAck -= this.OnNetAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			base.StartNetWorking();

			GameClient.instance.playerContext.OnProcessGuildPrayReq();
		}

		void OnNetAck(GuildPrayAck ack)
		{
			// Any ack counts as success here, whatever its Result code, so the caller must inspect
			// result.Result to tell a real pray from a refusal.
			isSuccess = true;
			result = ack;
			this.Stop();
		}


	}

	class GuildPrayCountPurchaseReqNetTask : NetworkTransactionTask
	{
		public GuildPrayCountPurchaseAck result;

		public GuildPrayCountPurchaseReqNetTask() : base(typeof(GuildPrayCountPurchaseReqNetTask).Name)
		{

		}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventGuildPrayCountPurchaseAck += this.OnNetAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventGuildPrayCountPurchaseAck -= this.OnNetAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			base.StartNetWorking();

			GameClient.instance.playerContext.OnGuildPrayCountPurchaseReq();
		}

		void OnNetAck(GuildPrayCountPurchaseAck ack)
		{
			// Unlike the pray task, success here requires Result 0. On a nonzero code the ack is
			// still stored, so the caller can map that code to a message.
			isSuccess = (ack.Result == 0)? true :false;
			result = ack;
			this.Stop();
		}
	}

	class GuildPrayRankListReqNetTask : NetworkTransactionTask
	{
		public GuildPrayRankListAck resultGuild;
		public GuildPrayRankListAck resultWorld;
		public bool _typeReq = true;
		public GuildPrayRankListReqNetTask() : base(typeof(GuildPrayRankListReqNetTask).Name)
		{
			_typeReq = true;
		}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnGuildPrayRankListAck += this.OnNetAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnGuildPrayRankListAck -= this.OnNetAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			base.StartNetWorking();

			// One request goes out for each flag value, back to back. OnNetAck tells the replies
			// apart by IsGuildRankList, not by the order they arrive in.
			GameClient.instance.playerContext.OnGuildPrayRankListReq(true);
			GameClient.instance.playerContext.OnGuildPrayRankListReq(false);
		}

		/// <summary>
		/// Each ack records its list; the task stops once both lists are in, whichever came first.
		/// </summary>
		void OnNetAck(GuildPrayRankListAck ack)
		{
			if (ack.IsGuildRankList)
			{
				isSuccess = true;
				resultGuild = ack;
				_typeReq = false;
				if (resultWorld != null)
				{
					this.Stop();
				}
			}
			else
			{
				isSuccess = true;
				resultWorld = ack;
				if (resultGuild != null)
				{
					this.Stop();
				}
			}
		}
	}
}
