/*
 * Runs a kung fu rob PVP battle and, once the end cutscene finishes, opens the matching result
 * screen. A normal fight opens the rob battle result with drop, fragment and opponent data. A
 * replay opens the replay result screen in NormalPvp mode. The battle task then stops.
 */
namespace Quaterex.ProjectM.Tasks
{
    using Quaterex.ProjectM.Protocol;
    
    using UnityEngine;
    
    
    internal class PvpBattleKongfuRobTask : PvpBattleTask
    {
        
        /// <summary>
        /// Fragment drop data to show on the rob result screen.
        /// </summary>
        private ProDropItemInfo _dropFragmentInfo;
        
        private uint _opponentIndex;
        
        private bool _isReplay;
        
        public PvpBattleKongfuRobTask() : 
                base(typeof(PvpBattleKongfuRobTask))
        {
        }
        
        public void SetupForStart(ProPVPFightInfo fightInfo, ProPVPFightDropInfo dropInfo, ProDropItemInfo dropFragmentInfo, string name0, string name1, int selfTeamIndex, uint opponentIndex, bool isReplay = false)
        {
            // The base setup gets null for its last two arguments; this overload then stores the
            // rob-specific data.
            this.SetupForStart(fightInfo, dropInfo, name0, name1, selfTeamIndex, null, null);
            this._dropFragmentInfo = dropFragmentInfo;
            this._opponentIndex = opponentIndex;
            this._isReplay = isReplay;
        }
        
        protected override void OnBattleEndCutSceneOver()
        {
            // Resets Unity's global game speed to normal before leaving the battle.
            Time.timeScale = 1;
            // Fields are copied into locals for the setup delegates to capture.
            ProPVPFightInfo fightInfo = this._fightInfo;
            ProPVPFightDropInfo dropInfo = this._dropInfo;
            ProDropItemInfo fragmentInfo = this._dropFragmentInfo;
            string name0 = this._team0Name;
            string name1 = this._team1Name;
            int selfTeamIndex = this._selfTeamIndex;
            // Result 0 means the player's team won; for example, winner 1 with selfTeamIndex 1
            // gives 0, and winner 0 gives 1.
            int result = (this._fightInfo.Result == this._selfTeamIndex) ? 0 : 1;
            uint opponentIndex = this._opponentIndex;
            if (!this._isReplay)
            {
                UITaskManager.Instance.StartUITask<KongfuRobBattleResultTask>(typeof(KongfuRobBattleResultTask).Name, delegate (KongfuRobBattleResultTask task)
                {
                    task.SetupForStart(fightInfo, dropInfo, fragmentInfo, name0, name1, selfTeamIndex, result, opponentIndex, this._isReplay);
                });
            }
            else
            {
                UITaskManager.Instance.StartUITask<KongfuRobReplayResultUITask>(typeof(KongfuRobReplayResultUITask).Name, delegate (KongfuRobReplayResultUITask task)
                {
                    // Replays show no drop data.
                    task.SetupForStart(fightInfo, null, this._selfTeamIndex, name0, name1, "NormalPvp");
                });
            }
            // Stops this battle task after the result UI task has been requested.
            this.Stop();
        }
    }
}
