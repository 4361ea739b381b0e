/*
 * Sends the player's one-in-three card choice by index and waits for the acknowledgement.
 * CardSelectUITask reads the stored success flag and Msg when this task stops.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    internal class CardSelectReqNetTask : NetworkTransactionTask
    {
        public int CardIndex { get; set; }
        public PlayerSelectOneInThreeAck Msg { get; private set; }
            
        public CardSelectReqNetTask(int cardIdx)
            : base(typeof(CardSelectReqNetTask).Name, timeout: 8)
        {
            CardIndex = cardIdx;
        }
        
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnCardSelectOneInThreeAck += OnCardSelectAck;
        }
        
        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnCardSelectOneInThreeAck -= OnCardSelectAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnCardSelectOneInThreeReq(CardIndex);
        }
        
        private void OnCardSelectAck(PlayerSelectOneInThreeAck _msg)
        {
            // Msg is stored before Stop and before the Result check. onStop listeners therefore
            // see the reply even on failure. A Result of zero is the only accepted outcome.
            Msg = _msg;
            isSuccess =  _msg.Result == 0;
            Stop();
        }
    }
}
