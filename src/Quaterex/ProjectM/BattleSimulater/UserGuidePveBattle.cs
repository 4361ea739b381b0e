/*
 * Runs a PVE battle that plays a scripted tutorial on top of the normal simulation. After each
 * successful base frame, TickFrame checks the front script item and, once its wave and time are
 * reached, removes it and notifies the listener; guide items also become the current guide. While
 * a guide is current, PushPlayerInputCmd forwards only commands matching that guide's expected
 * input, until OnUserGuideEnd clears it. The list passed to the constructor is the one stored and
 * emptied as items run.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater
{
    class UserGuidePveBattle : PveBattle
    {
        /// <summary>
        /// Only the front item is ever checked, so the list must be sorted by wave and then by time
        /// in wave; an item that falls due behind a later one waits for it.
        /// </summary>
        List<UserGuidePveBattleScriptItem> m_script = null;
        /// <summary>
        /// Non-null means the battle is waiting for this guide's input and other player input is
        /// refused.
        /// </summary>
        UserGuidePveBattleScriptItem m_currUserGuideScript = null;

        public UserGuidePveBattle(                
            ulong instanceId,
            int msFrameTime,
            int randomSeed,
            int pveBattleLevel,
            PveBattleSimCtx simCtx,
            IPveBattleListener listener,            
            int pveLevelId,
            PlayerBattleTeamInfo playerTeam,
            bool useSimCtxInput,
            int rewardBonus,
            List<UserGuidePveBattleScriptItem> script
            )
            : base(  instanceId,
                msFrameTime,
                randomSeed,
                pveBattleLevel,
                simCtx,
                listener ,
                pveLevelId,
                playerTeam,
                useSimCtxInput,
                rewardBonus)
        {
            m_script = script;
        }

        public bool OnUserGuiding
        {
            get;
            set;
        }

        /// <summary>
        /// Cast with as, so this is null when the listener does not implement the guide interface;
        /// calls on it then throw inside the try blocks below and are swallowed.
        /// </summary>
        public IUserGuidePveBattleListener Listener
        {
            get
            {
                return m_listener as IUserGuidePveBattleListener;
            }
        }

        /// <summary>
        /// Returns false when the battle has ended or the base frame fails; in both cases no script
        /// item is run.
        /// </summary>
        public override bool TickFrame()
        {
            if (IsBattleEnd)
            {
                return false;
            }

            if (!base.TickFrame())
            {
                return false;
            }

            // The loop body always ends in a break, so at most one script item runs per frame even
            // if several are already due.
            while (true)
            {
                //没有脚本了
                if (m_script == null || m_script.Count == 0)
                {
                    break;
                }
                
                //下一个执行脚本
                var current = m_script[0];

                //还不到执行时间
                if (current.waveIndex > CurrWaveIndex 
                    || m_currWaveStartTime + current.timeInWave > m_currTime)
                {
                    // An item is due once its wave is reached and the wave's start time plus its
                    // offset has passed; for example, a wave starting at 3000 ms with timeInWave
                    // 1500 releases the item from m_currTime 4500.
                    break;
                }
                
                //移到已经执行列表
                m_script.Remove(current);

                // Item types not listed here are still removed but cause no action.
                switch (current.type)
                {
                    case UserGuidePveBattleScriptItem.Type.StartXiaoman:
                        try
                        {
                            Listener.OnUserGuidePveBattleStartXiaoman(current);
                        }
                        catch (Exception)
                        {
                        }
                        break;

                    case UserGuidePveBattleScriptItem.Type.UserGuide:
                    case UserGuidePveBattleScriptItem.Type.ExchangeLocationUserGuide:
                        try
                        {
                            // The guide becomes current only after the listener call returns, so
                            // if that call throws, input is not gated by this guide.
                            Listener.OnUserGuidePveBattleUserGuideStart(current);
                            m_currUserGuideScript = current;
                        }
                        catch (Exception)
                        {
                        }
                        break;

                    case UserGuidePveBattleScriptItem.Type.CastSkillUserGuide:
                        // Skill energy is reset before the guide is announced, so the tutorial can
                        // cast a skill at once.
                        RestSkillBall();
                        try
                        {
                            Listener.OnUserGuidePveBattleUserGuideStart(current);
                            m_currUserGuideScript = current;
                        }
                        catch (Exception)
                        {
                        }
                        break;
                }
                //每次循环执行一个脚本，此次遍历结束执行下一个脚本
                break;
            }

            return true;
        }

        //显式引导结束
        public void OnUserGuideEnd()
        {
            m_currUserGuideScript = null;
        }

        //用于引导技能，重置技能能量
        void RestSkillBall()
        {
            m_playerTeamSkillBalls[0] = 2;
            m_playerTeamSkillBalls[1] = 2;
            m_playerTeamSkillBalls[2] = 2;
            m_playerTeamSkillBalls[3] = 2;
            List<ProfessionType> newPart = new List<ProfessionType>();
            newPart.Add(ProfessionType.ProfessionType_Attacker);
            newPart.Add(ProfessionType.ProfessionType_Attacker);
            newPart.Add(ProfessionType.ProfessionType_Defender);
            newPart.Add(ProfessionType.ProfessionType_Defender);
            newPart.Add(ProfessionType.ProfessionType_Healer);
            newPart.Add(ProfessionType.ProfessionType_Healer);
            newPart.Add(ProfessionType.ProfessionType_Shooter);
            newPart.Add(ProfessionType.ProfessionType_Shooter);
            try
            {
                Listener.OnUserGuidePveBattleResetSkillBall(newPart);
            }
            catch (Exception) 
            {
            }
        }

        /// <summary>
        /// Input passes through unchanged only when no guide is current and the script is empty;
        /// between guides it is rejected.
        /// </summary>
        public override bool PushPlayerInputCmd(PlayerInputCmd cmd)
        {
            //没有引导信息，或者已经过了引导
            if (m_currUserGuideScript == null && m_script.Count == 0)
            {
                return base.PushPlayerInputCmd(cmd);
            }

            if (m_currUserGuideScript == null || m_currUserGuideScript.pveUserGuideInput == null)
            {
                return false;
            }
            // Null when the source actor is not a card, which fails any card check below.
            var src = GetFightActorByActorId(cmd.SrcActor) as CardFightActor;

            //是否是单独针对当前交换过来的卡片做引导
            if (m_currUserGuideScript.type ==
                UserGuidePveBattleScriptItem.Type.ExchangeLocationUserGuide
                && src != null
                && src.CardInfo.CardId == m_currUserGuideScript.pveUserGuideDestCardId
                && m_currUserGuideScript.pveUserGuideDestCardInput != null
                )
            {
                // When the source is the swapped-in card, the command is matched against the
                // destination-card input instead, and the card and monster checks below are
                // skipped.
                if (cmd.CmdType != m_currUserGuideScript.pveUserGuideDestCardInput.CmdType)
                {
                    return false;
                }

                if (cmd.DestGridIndex != m_currUserGuideScript.pveUserGuideDestCardInput.DestGridIndex)
                {
                    return false;
                }

                // The DistancePow value must not exceed 200; a value of exactly 200 still passes.
                if (Vector2D.DistancePow(
                    cmd.DestLocation,
                    m_currUserGuideScript.pveUserGuideDestCardInput.DestLocation) > 200)
                {
                    return false;
                }
                return base.PushPlayerInputCmd(cmd);
            }

            if (cmd.CmdType != m_currUserGuideScript.pveUserGuideInput.CmdType)
            {
                return false;
            }

            if (cmd.DestGridIndex != m_currUserGuideScript.pveUserGuideInput.DestGridIndex)
            {
                return false;
            }

            if (Vector2D.DistancePow(
                cmd.DestLocation,
                m_currUserGuideScript.pveUserGuideInput.DestLocation) > 200)
            {
                return false;
            }

             //如果是自动点击按钮不需要指定卡牌

            if (m_currUserGuideScript.pveUserGuideInput.CmdType
                != PlayerInputCmdType.ChangeAutoFightState)
            {
                if (src == null
                    || src.CardInfo.CardId != m_currUserGuideScript.pveUserGuideCardId)
                {
                    return false;
                }
            }

            // A monster id of 0 means any target is allowed; otherwise cmd.Param is looked up as
            // the target actor id.
            if (m_currUserGuideScript.pveUserGuideDestMonsterId != 0)
            {
                var dest = GetFightActorByActorId(cmd.Param) as MonsterFightActor;

                if (dest == null
                    || dest.ConfMonsterInfo.MonsterId != m_currUserGuideScript.pveUserGuideDestMonsterId)
                {
                    return false;
                }
            }

            return base.PushPlayerInputCmd(cmd);
        }

        /// <summary>
        /// Returns false on every call, whatever the monster positions are.
        /// </summary>
        protected override bool OnMonsterReachPlayerLostZoneX()
        {
            //引导中怪物达到终点不影响界面
            return false;
        }
    }
}
