/*
 * Sends a kongfu rob avoiding-fight request, which carries no arguments, through the player
 * context and waits for its acknowledgement event. The overrides subscribe the handler, send the
 * request and later unsubscribe. The handler logs the arrival, sets the result and stores the ack
 * in Msg, then stops the task so that onStop listeners can read them.
 */
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    class KongfuRobAvoidingFightReqNetTask : NetworkTransactionTask
    {
        public KongfuRobAvoidingFightReqNetTask() :
            base(typeof(KongfuRobAvoidingFightReqNetTask).Name, 0, 8.0f)
        {
        }

        override protected void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            GameClient.instance.playerContext.EventOnKongfuRobAvoidingFightAck += OnKongfuRobAvoidingFightAck;
        }

        override protected void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnKongfuRobAvoidingFightAck -= OnKongfuRobAvoidingFightAck;

            base.UnregisterNetworkEvent();
        }

        override protected void StartNetWorking()
        {
            base.StartNetWorking();

            GameClient.instance.playerContext.OnKongfuRobAvoidingFightReq();
        }

        private void OnKongfuRobAvoidingFightAck(KongfuRobAvoidingFightAck msg)
        {
            Debug.Log("KongfuRobAvoidingFightReqNetTask KongfuRobAvoidingFightAck");
            // Only Result 0 counts as success; the message box task that starts this request tells
            // a relogin failure from other failures through isRelogin.
            isSuccess = msg.Result == 0;
            Msg = msg;
            Stop();
        }

        public KongfuRobAvoidingFightAck Msg { get; private set; }
    }
}
