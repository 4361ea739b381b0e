/*
 * Drives a scripted test run from game-start initialization through a fake login to a PVE battle.
 * OnStart runs the initialization coroutine, and its callback logs in against a fixed address and
 * port. The callback then attaches two player-context handlers. The login ack handler sends a
 * PlayerInfoReq. The player-init handler starts a battle on the first sorted instance's first easy
 * level. OnStop detaches both handlers.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    class EldaVoTestTask : Quaterex.ProjectM.Core.Task
    {
        public EldaVoTestTask() : base("EldaVoTestTask")
        {

        }

        protected override bool OnStart()
        {
            // The player context is made by InitlizeForGameStart, which only LoginTask runs otherwise.
            Quaterex_CoroutineManager.instance.StartCoroutine(GameClient.instance.InitlizeForGameStart(OnInitlizeForGameStartEnd));
            return true;
        }

        private void OnInitlizeForGameStartEnd(bool ret)
        {
            // On failure no login is attempted and no handler is attached, so the removals in
            // OnStop do nothing.
            if (!ret)
            {
                Debug.LogError("EldaVoTestTask InitlizeForGameStart fail");
                return;
            }
            Debug.Log("StartGameAuthLogin in EldaVoTestTask.");
            GameClient.instance.playerContext.StartFakeGameAuthLogin(@"192.168.10.1", 1234, @"haha");

            GameClient.instance.playerContext.EventOnPlayerInitEndNtf += OnPlayerInitEnd;
            GameClient.instance.playerContext.EventOnLoginByAuthTokenAck += OnLoginByAuthToenAck;
        }
        private void OnPlayerInitEnd()
        {
            Debug.Log(@"OnPlayerInitEnd");
            var instanceList = new List<ClientPveInstanceInfo>();
            GameClient.instance.playerContext.GetSortedClientInstanceList(instanceList);
            // Takes the first instance in sorted order and its easy difficulty, then that
            // difficulty's first level.
            var difficult = instanceList[0].DifficultEasyInfo;
            PveBattleTask battleTask = new PveBattleTask();
            battleTask.SetupForStart(instanceList[0], difficult, difficult.LevelList[0]);
            battleTask.Start();
        }


        private void OnLoginByAuthToenAck(int result)
        {
            PlayerInfoReq playerInfoReq = new PlayerInfoReq();
            if (!GameClient.instance.serverConnection.SendMessage(playerInfoReq))
            {
                Debug.LogError("EldaVoTestTask SendMessage PlayerInfoReq fail");
            }
        }

        protected override void OnStop()
        {
            GameClient.instance.playerContext.EventOnPlayerInitEndNtf -= OnPlayerInitEnd;
            GameClient.instance.playerContext.EventOnLoginByAuthTokenAck -= OnLoginByAuthToenAck;
        }
    }
}
