/*
 * Locks or unlocks one card instance through the player context and waits for the matching
 * acknowledgement. The reply is stored in Msg and the task stops.
 */
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    // 设置锁定(锁定/解锁)卡片
    class CardSetLockReqTask : NetworkTransactionTask
    {
        private ulong _cardInstanceId;
        /// <summary>
        /// true: 锁定, false: 解锁
        /// </summary>
        private bool _isLock;

        public CardSetLockReqTask(ulong cardInstanceId, bool isLock)
            : base(typeof(CardSetLockReqTask).Name, timeout: 8)
        {
            _cardInstanceId = cardInstanceId;
            _isLock = isLock;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            Core.GameClient.instance.playerContext.EventOnCardSetLockAck += OnCardSetLockAck;
        }
        
        protected override void UnregisterNetworkEvent()
        {
            Core.GameClient.instance.playerContext.EventOnCardSetLockAck -= OnCardSetLockAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            Core.GameClient.instance.playerContext.OnCardSetLock(_cardInstanceId, _isLock);
        }

        public CardSetLockAck Msg { get; private set; }
        
        private void OnCardSetLockAck(CardSetLockAck msg)
        {
            // Unlike the other card requests, any acknowledgement counts as success; the reply's
            // content is not checked here, only kept in Msg.
            isSuccess = true;
            Msg = msg;
            Stop();
        }
    }
}
