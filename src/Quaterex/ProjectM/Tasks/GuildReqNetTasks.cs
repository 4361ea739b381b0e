/*
 * Each class wraps one guild request and its reply as a NetworkTransactionTask that works through
 * the PlayerContext on GameClient.instance. RegisterNetworkEvent calls the base and then
 * subscribes OnNetAck to the matching PlayerContext event, and UnregisterNetworkEvent removes it
 * before calling the base. StartNetWorking runs the base step and then sends the request with the
 * arguments stored by the constructor. OnNetAck sets isSuccess and calls Stop; the guild list task
 * reads the outcome in its onStop handler. Tasks with a Result field copy the reply's code and
 * succeed only on ResultCode.RESULT_OK, while the others succeed on any reply.
 */
using System.Collections.Generic;

using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
	/// <summary>
	/// Ends successfully on the guild info ack; PlayerContext has then stored the guild id, the
	/// brief list and the detail in GuildCtx.
	/// </summary>
	class OnGuildInfoReqNetTask : NetworkTransactionTask
	{
		/// <summary>
		/// Like every task in this file, it is named after its own class.
		/// </summary>
		public OnGuildInfoReqNetTask() : base(typeof(OnGuildInfoReqNetTask).Name)
		{

		}

		protected override void RegisterNetworkEvent()
		{
			// The base registers first and this reply handler is added after it, and
			// UnregisterNetworkEvent undoes the two in reverse order.
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnGuildInfoAck += this.OnNetAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			// Once the handler is removed, a reply that arrives afterwards no longer reaches
			// OnNetAck.
			GameClient.instance.playerContext.EventOnGuildInfoAck -= this.OnNetAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			base.StartNetWorking();

			// The request carries no arguments; the data that comes back is stored by
			// PlayerContext, not by this task.
			GameClient.instance.playerContext.OnGuildInfoReq();
		}

		void OnNetAck(GuildInfoAck ack)
		{
			// Any guild info reply counts as success, and nothing in the ack is read here.
			isSuccess = true;
			this.Stop();
		}
	}

	/// <summary>
	/// Only Result 0 is success; Result keeps the code so the caller can tell the failures apart.
	/// </summary>
	class OnGuildPromotionReqNetTask : NetworkTransactionTask
	{
		/// <summary>
		/// Set only in OnNetAck; if the task stops without a reply, Result keeps its default.
		/// </summary>
		public int Result;

		/// <summary>
		/// The four flags are passed to PlayerContext as given, and this class doesn't check how
		/// many of them are set.
		/// </summary>
		private string _memberUserId;
		private bool _setCEO;
		private bool _setVP;
		private bool _setStaff;
		private bool _fire;

		public OnGuildPromotionReqNetTask(string memberUserId, bool setCEO, bool setVP, bool setStaff, bool fire)
			: base(typeof(OnGuildPromotionReqNetTask).Name)
		{
			_memberUserId = memberUserId;
			_setCEO = setCEO;
			_setVP = setVP;
			_setStaff = setStaff;
			_fire = fire;
		}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnGuildPromotionAck += this.OnNetAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnGuildPromotionAck -= this.OnNetAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			base.StartNetWorking();

			// The member id and all four flags go out in a single request.
			GameClient.instance.playerContext.OnGuildPromotionReq(_memberUserId, _setCEO, _setVP, _setStaff, _fire);
		}

		void OnNetAck(GuildPromotionAck ack)
		{
			Result = ack.Result;
			isSuccess = (ack.Result == (int)ResultCode.RESULT_OK);
			this.Stop();
		}
	}

	/// <summary>
	/// Dismisses the player's guild: it takes no arguments, copies the reply's code into Result and
	/// succeeds only when that code equals ResultCode.RESULT_OK.
	/// </summary>
	class OnGuildDismissReqNetTask : NetworkTransactionTask
	{
		public int Result;

		public OnGuildDismissReqNetTask() : base(typeof(OnGuildDismissReqNetTask).Name)
		{

		}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnGuildDismissAck += this.OnNetAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnGuildDismissAck -= this.OnNetAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			base.StartNetWorking();

			GameClient.instance.playerContext.OnGuildDismissReq();
		}

		void OnNetAck(GuildDismissAck ack)
		{
			Result = ack.Result;
			isSuccess = (ack.Result == (int)ResultCode.RESULT_OK);
			this.Stop();
		}
	}

	/// <summary>
	/// Ends successfully on the event ack and keeps its event list for the guild log.
	/// </summary>
	class OnGuildEventReqNetTask : NetworkTransactionTask
	{
		/// <summary>
		/// Null until the reply arrives; after that it refers to the ack's own EventList object,
		/// not to a copy of it.
		/// </summary>
		public List<ProGuildEventInfo> proGuildEventInfoList;

		public OnGuildEventReqNetTask() : base(typeof(OnGuildEventReqNetTask).Name)
		{

		}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnGuildEventAck += this.OnNetAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnGuildEventAck -= this.OnNetAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			base.StartNetWorking();

			GameClient.instance.playerContext.OnGuildEventReq();
		}

		void OnNetAck(GuildEventAck ack)
		{
			isSuccess = true;
			proGuildEventInfoList = ack.EventList;
			this.Stop();
		}
	}

	/// <summary>
	/// On success PlayerContext has put the member's battle team into
	/// GuildDetailInfoUITak.proBattleSlotInfoList.
	/// </summary>
	class OnGuildMemberObserveReqNetTask : NetworkTransactionTask
	{
		public int Result;

		/// <summary>
		/// Id of the member whose battle team is asked for; it is sent unchanged.
		/// </summary>
		private string _memberUserId;

		public OnGuildMemberObserveReqNetTask(string memberUserId) : base(typeof(OnGuildMemberObserveReqNetTask).Name)
		{
			_memberUserId = memberUserId;
		}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnGuildMemberObserveAck += this.OnNetAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnGuildMemberObserveAck -= this.OnNetAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			base.StartNetWorking();

			GameClient.instance.playerContext.OnGuildMemberObserveReq(_memberUserId);
		}

		void OnNetAck(GuildMemberObserveAck ack)
		{
			Result = ack.Result;
			// A failing code still stops the task, with isSuccess false and the code left in
			// Result.
			isSuccess = (ack.Result == (int)ResultCode.RESULT_OK);
			this.Stop();
		}
	}

	/// <summary>
	/// Sets the guild notice to new text; Result keeps the reply's code, and only
	/// ResultCode.RESULT_OK counts as success.
	/// </summary>
	class OnGuildNotcieSetReqNetTask : NetworkTransactionTask
	{
		public int Result;

		private string _newNotice;

		public OnGuildNotcieSetReqNetTask(string newNotice) : base(typeof(OnGuildNotcieSetReqNetTask).Name)
		{
			// The text is stored as given and is not checked for length or content before it is
			// sent.
			_newNotice = newNotice;
		}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnGuildNotcieSetAck += this.OnNetAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnGuildNotcieSetAck -= this.OnNetAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			base.StartNetWorking();

			GameClient.instance.playerContext.OnGuildNotcieSetReq(_newNotice);
		}

		void OnNetAck(GuildNotcieSetAck ack)
		{
			Result = ack.Result;
			isSuccess = (ack.Result == (int)ResultCode.RESULT_OK);
			this.Stop();
		}
	}

	/// <summary>
	/// Resignation request with no arguments; Result and isSuccess are set from the reply in the
	/// same way as in the other Result-keeping tasks here.
	/// </summary>
	class OnGuildResignReqNetTask : NetworkTransactionTask
	{
		public int Result;

		public OnGuildResignReqNetTask() : base(typeof(OnGuildResignReqNetTask).Name)
		{

		}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnGuildResignAck += this.OnNetAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnGuildResignAck -= this.OnNetAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			base.StartNetWorking();

			GameClient.instance.playerContext.OnGuildResignReq();
		}

		void OnNetAck(GuildResignAck ack)
		{
			Result = ack.Result;
			isSuccess = (ack.Result == (int)ResultCode.RESULT_OK);
			this.Stop();
		}
	}

	/// <summary>
	/// Asks for the guild shop's list and waits for the next shop list reply.
	/// </summary>
	class GuildShopListReqNetTask : NetworkTransactionTask
	{
		public GuildShopListReqNetTask() : base(typeof(GuildShopListReqNetTask).Name)
		{

		}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			// Subscribes to the shared shop list reply event rather than a guild-only one, so any
			// shop list ack that arrives while this task is registered ends it.
			GameClient.instance.playerContext.EventOnShopListAck += this.OnNetAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnShopListAck -= this.OnNetAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			base.StartNetWorking();

			// Only the request is guild-specific; the reply is recognised by its type alone.
			GameClient.instance.playerContext.OnGuildShopListReq();
		}

		void OnNetAck(ShopListAck ack)
		{
			// The ack is not inspected, so success only means that a shop list reply arrived.
			isSuccess = true;
			this.Stop();
		}
	}

	/// <summary>
	/// Ends successfully on the search ack; PlayerContext has then put the found guilds into
	/// GuildCtx.proGuildBriefInfoList.
	/// </summary>
	class OnGuildSearchReqNetTask : NetworkTransactionTask
	{
		private string _strSearch;

		public OnGuildSearchReqNetTask(string strSearch) : base(typeof(OnGuildSearchReqNetTask).Name)
		{
			// Passed on unchanged, even when empty, because the guild list task forwards the
			// search box text as it is.
			_strSearch = strSearch;
		}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnGuildSearchAck += this.OnNetAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnGuildSearchAck -= this.OnNetAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			base.StartNetWorking();

			GameClient.instance.playerContext.OnGuildSearchReq(_strSearch);
		}

		void OnNetAck(GuildSearchAck ack)
		{
			isSuccess = true;
			this.Stop();
		}
	}

	/// <summary>
	/// Only Result 0 is success: the player is then in the guild, its detail in GuildCtx.
	/// </summary>
	class OnGuildApplyReqNetTask : NetworkTransactionTask
	{
		public int Result;

		private string _guildId;

		public OnGuildApplyReqNetTask(string guildId) : base(typeof(OnGuildApplyReqNetTask).Name)
		{
			// The guild id comes from the join button of a list item in the guild list task.
			_guildId = guildId;
		}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnGuildApplyAck += this.OnNetAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnGuildApplyAck -= this.OnNetAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			base.StartNetWorking();

			GameClient.instance.playerContext.OnGuildApplyReq(_guildId);
		}

		void OnNetAck(GuildApplyAck ack)
		{
			Result = ack.Result;
			// On a failing code the task still stops, and the guild list task then shows the fail
			// tip and stays on the list.
			isSuccess = (ack.Result == (int)ResultCode.RESULT_OK);
			this.Stop();
		}
	}

	/// <summary>
	/// Only Result 0 is success: the player then leads the new guild, its detail in GuildCtx.
	/// </summary>
	class OnGuildCreateReqNetTask : NetworkTransactionTask
	{
		public int Result;

		private string _guildName;

		public OnGuildCreateReqNetTask(string guildName) : base(typeof(OnGuildCreateReqNetTask).Name)
		{
			// By the time the name reaches this task, the guild list task has already passed it
			// through the empty check and the character check.
			_guildName = guildName;
		}

		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnGuildCreateAck += this.OnNetAck;
		}

		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnGuildCreateAck -= this.OnNetAck;
			base.UnregisterNetworkEvent();
		}

		protected override void StartNetWorking()
		{
			base.StartNetWorking();

			GameClient.instance.playerContext.OnGuildCreateReq(_guildName);
		}

		void OnNetAck(GuildCreateAck ack)
		{
			Result = ack.Result;
			// On success the guild list task opens the detail screen, and on any other code it
			// shows the fail tip.
			isSuccess = (ack.Result == (int)ResultCode.RESULT_OK);
			this.Stop();
		}
	}
}
