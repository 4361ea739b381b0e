/*
 * Seven request/acknowledge tasks for editing a battle team, each built on NetworkTransactionTask
 * with the same shape. RegisterNetworkEvent calls the base first and then attaches one ack handler
 * on GameClient.instance.playerContext. UnregisterNetworkEvent detaches that handler before
 * calling the base, so attach and detach mirror each other. StartNetWorking calls the base and
 * then sends the request through a playerContext method, using values captured at construction or
 * set in public fields. Each ack handler sets isSuccess to whether the server's result code equals
 * 0 and calls Stop to end the transaction; two of the tasks also keep the raw code in Result.
 */
using System.Collections.Generic;

using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    //===========================================================
    // 修改阵型
    //===========================================================
    class BattleTeamChangeFormationNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// The UI task that supplies the formation data. It is read only when StartNetWorking runs,
        /// so the formation sent is whatever the UI holds at that moment, not at construction.
        /// </summary>
        private BattleTeamUITask _uiTask;
        public BattleTeamChangeFormationNetTask(BattleTeamUITask uiTask)
            : base(typeof(BattleTeamChangeFormationNetTask).Name)
        {
            this._uiTask = uiTask;
        }
        /// <summary>
        /// Subscribes after the base registration. The same delegate is removed in
        /// UnregisterNetworkEvent; a missed removal would keep playerContext's event holding, and
        /// calling into, a stopped task.
        /// </summary>
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnBattleTeamChangeFormationAck += OnBattleTeamChangeFormationAck;
        }

        protected override void UnregisterNetworkEvent()
        {            
            GameClient.instance.playerContext.EventOnBattleTeamChangeFormationAck -= OnBattleTeamChangeFormationAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // Both lists are filled by the UI task through out parameters. They are sent together
            // with the grid list from GetBattleGridList in one request.
            List<ulong> cardInsIds;
            List<uint> cardIndexs;
            this._uiTask.GetBattleTeamCardIdList(out cardInsIds, out cardIndexs);
            GameClient.instance.playerContext.OnBattleTeamChangeFormation(cardInsIds, cardIndexs, this._uiTask.GetBattleGridList());
        }

        /// <summary>
        /// Result 0 counts as success and any other value as failure. For example, ret 0 gives
        /// isSuccess true and ret 5 gives false. The code itself is not kept, unlike
        /// AutoEquipReqNetTask.Result.
        /// </summary>
        private void OnBattleTeamChangeFormationAck(int ret)
        {
            this.isSuccess = ret == 0;
            this.Stop();
        }
    }

    /// <summary>
    /// Sends slotIndex through OnAutoEquipReq. slotIndex is a public field defaulting to 0, so it
    /// must be assigned before the task starts, or slot 0 is sent.
    /// </summary>
    internal class AutoEquipReqNetTask : NetworkTransactionTask
    {
        public uint slotIndex = 0;
        /// <summary>
        /// Holds the server's raw result code once the ack arrives, so callers can tell failure
        /// codes apart. It stays 0 until then, which reads the same as success, so check it only
        /// after the task stops.
        /// </summary>
        public int Result { get; private set; }

        public AutoEquipReqNetTask() : base(typeof(AutoEquipReqNetTask).Name) { }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAutoEquipAck += OnAutoEquipAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAutoEquipAck -= OnAutoEquipAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnAutoEquipReq(slotIndex);
        }

        /// <summary>
        /// Stores both the boolean outcome and the code. An ack with Result 0 gives isSuccess true
        /// and Result 0; one with Result 7 gives isSuccess false and Result 7.
        /// </summary>
        private void OnAutoEquipAck(AutoEquipAck ack)
        {
            this.isSuccess = ack.Result == 0;
            this.Result = ack.Result;
            this.Stop();
        }
    }
    /// <summary>
    /// Same flow as AutoEquipReqNetTask, but the slot comes in through the constructor, and the
    /// request and ack go through the accompany variants on playerContext.
    /// </summary>
    internal class AccompanyAutoEquipReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Public and writable, so it can still be changed after construction; the value present
        /// when StartNetWorking runs is the one sent.
        /// </summary>
        public uint SlotIndex = 0;
        public int Result { get; private set; }

        public AccompanyAutoEquipReqNetTask(uint slotIndex) : base(typeof(AccompanyAutoEquipReqNetTask).Name)
        {
            SlotIndex = slotIndex;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAccompanyAutoEquipAck += OnAccompanyAutoEquipAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAccompanyAutoEquipAck -= OnAccompanyAutoEquipAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnAccompanyAutoEquipReq(SlotIndex);
        }

        private void OnAccompanyAutoEquipAck(AccompanyAutoEquipAck ack)
        {
            this.isSuccess = ack.Result == 0;
            this.Result = ack.Result;
            this.Stop();
        }
    }
    //===========================================================
    // 设置、替换随从装备
    //===========================================================
    class AccompanyEquipSetReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Fixed at construction and sent unchanged as the card index, slot index and instance id
        /// passed to OnBattleTeamChangeAccompanyEquip.
        /// </summary>
        int _masterCardIndex;
        int _equipIndex;
        ulong _equipInsId;

        public AccompanyEquipSetReqNetTask(int masterCardIndex, int equipIndex, ulong equipInsId)
            : base(typeof(AccompanyEquipSetReqNetTask).Name)
        {
            this._masterCardIndex = masterCardIndex;
            this._equipIndex = equipIndex;
            this._equipInsId = equipInsId;
        }
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAccompanyEquipSetAck += OnAccompanyEquipSetAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAccompanyEquipSetAck -= OnAccompanyEquipSetAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnBattleTeamChangeAccompanyEquip(this._masterCardIndex, this._equipIndex, this._equipInsId);
        }

        /// <summary>
        /// Only the success flag is kept; the result code is dropped after the comparison with 0.
        /// </summary>
        private void OnAccompanyEquipSetAck(AccompanyEquipSetAck msg)
        {
            Debug.Log("AccompanyEquipSetReqNetTask AccompanyEquipSetAck");
            isSuccess = (msg.Result == 0);
            this.Stop();
        }

    }

    //===========================================================
    // 卸载
    //===========================================================
    class AccompanyEquipUnSetReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// No instance id here: the unset request carries only the card index and the slot index.
        /// </summary>
        int _masterCardIndex;
        int _equipIndex;

        public AccompanyEquipUnSetReqNetTask(int masterCardIndex, int equipIndex)
            : base(typeof(AccompanyEquipUnSetReqNetTask).Name)
        {
            this._masterCardIndex = masterCardIndex;
            this._equipIndex = equipIndex;
        }
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAccompanyEquipUnSetAck += OnAccompanyEquipUnSetAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAccompanyEquipUnSetAck -= OnAccompanyEquipUnSetAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnBattleTeamAccompanyEquipUnSet(this._masterCardIndex, this._equipIndex);
        }

        private void OnAccompanyEquipUnSetAck(AccompanyEquipUnSetAck msg)
        {
            Debug.Log("AccompanyEquipUnSetReqNetTask AccompanyEquipUnSetAck");
            isSuccess = (msg.Result == 0);
            this.Stop();
        }

    }

    //===========================================================
    // 设置、替换随从 武功
    //===========================================================
    class AccompanyKongfuSetReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Mirrors the equipment set task field for field, with the kongfu slot and instance id in
        /// place of the equipment ones.
        /// </summary>
        int _masterCardIndex;
        int _kongfuIndex;
        ulong _kongfuInsId;

        public AccompanyKongfuSetReqNetTask(int masterCardIndex, int kongfuIndex, ulong kongfuInsId)
            : base(typeof(AccompanyKongfuSetReqNetTask).Name)
        {
            this._masterCardIndex = masterCardIndex;
            this._kongfuIndex = kongfuIndex;
            this._kongfuInsId = kongfuInsId;
        }
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAccompanyKongfuSetAck += OnAccompanyKongfuSetAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAccompanyKongfuSetAck -= OnAccompanyKongfuSetAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnBattleTeamChangeAccompanyKongfu(this._masterCardIndex, this._kongfuIndex, this._kongfuInsId);
        }

        /// <summary>
        /// Same success rule as the equipment set handler: result 0 means success, anything else
        /// means failure, and Stop is called in both cases.
        /// </summary>
        private void OnAccompanyKongfuSetAck(AccompanyKongfuSetAck msg)
        {
            Debug.Log("AccompanyEquipSetReqNetTask AccompanyEquipSetAck");
            isSuccess = (msg.Result == 0);
            this.Stop();
        }
    }

    //===========================================================
    // 卸载 武功
    //===========================================================
    class AccompanyKongfuUnSetReqNetTask : NetworkTransactionTask
    {
        int _masterCardIndex;
        int _kongfuIndex;

        public AccompanyKongfuUnSetReqNetTask(int masterCardIndex, int kongfuIndex)
            : base(typeof(AccompanyKongfuUnSetReqNetTask).Name)
        {
            this._masterCardIndex = masterCardIndex;
            this._kongfuIndex = kongfuIndex;
        }
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAccompanyKongfuUnSetAck += OnAccompanyKongfuUnSetAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAccompanyKongfuUnSetAck -= OnAccompanyKongfuUnSetAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnBattleTeamAccompanyKongfuUnSet(this._masterCardIndex, this._kongfuIndex);
        }

        /// <summary>
        /// Stop runs on success and on failure alike, so a caller learns the outcome only from
        /// isSuccess.
        /// </summary>
        private void OnAccompanyKongfuUnSetAck(AccompanyKongfuUnSetAck msg)
        {
            Debug.Log("AccompanyEquipSetReqNetTask AccompanyEquipSetAck");
            isSuccess = (msg.Result == 0);
            this.Stop();
        }

    }

}
