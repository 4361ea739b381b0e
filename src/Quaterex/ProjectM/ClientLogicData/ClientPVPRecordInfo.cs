/*
 * Wraps a brief PVP battle record from the server and answers questions about it from the viewer's
 * side: the result, the opponent's name, level and leader card, elapsed-time text, and
 * type-specific parameters. A SelfTeamId of 0 or 2 is treated as side 0, and 1 as side 1.
 * RecordParam fields mean different things for each PVPFightType, and the kongfu-rob accessors
 * throw for any other type.
 */
using UnityEngine;
using Quaterex.ProjectM.Protocol;
using System;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.ClientLogicData {
    /// <summary>
    /// 战报数据
    /// </summary>
    public class ClientPVPRecordInfo {
        private ProPVPRecordListBriefInfo _info;

        public ClientPVPRecordInfo (ProPVPRecordListBriefInfo info) {
            _info = info;
        }

        /// <summary>
        /// 获得战报id
        /// </summary>
        public ulong GetPVPRecordInstanceId () {
            return _info.InstanceId;
        }

        /// <summary>
        /// 获得战报时间
        /// </summary>
        public long GetFightTime () {
            return _info.FightTime;
        }

        /// <summary>
        /// 获取战报战斗结果（胜为true，负为false）
        /// </summary>
        public bool GetPVPRecordFightResult () {
            // A Result of 0 is a win for side 0, and any other Result is a win only for SelfTeamId
            // 1. For example, SelfTeamId 2 with Result 1 gives false.
            if (_info.Result == 0)
                return _info.SelfTeamId == 0 || _info.SelfTeamId == 2 ? true : false;
            else
                return _info.SelfTeamId == 1 ? true : false;
        }

        /// <summary>
        /// 获得战报对手玩家名称
        /// </summary>
        public string GetPVPRecordEnemyName () {
            // The opponent is the player on the other side: player 1 when the viewer is on side 0,
            // otherwise player 0.
            if (_info.SelfTeamId == 0 || _info.SelfTeamId == 2) {
                return _info.PlayerName1;
            } else {
                return _info.PlayerName0;
            }
        }

        /// <summary>
        /// 获得战报对手等级
        /// </summary>
        public uint GetPVPRecordEnemyLevel () {
            if (_info.SelfTeamId == 0 || _info.SelfTeamId == 2)
                return _info.PlayerLevel1;
            else
                return _info.PlayerLevel0;
        }

        /// <summary>
        /// 获得战报时间，服务器端是一个数字，需要转换成字符串显示
        /// </summary>
        public string GetPVPRecordFightTime () {
            // FightTime is read as DateTime ticks and compared with the local DateTime.Now. Only
            // non-zero units are shown, and seconds are dropped. For example, 1 day 3 hours 20
            // seconds gives "1天3小时前", under a minute gives "少于1分钟前", and 30 days or more is capped
            // at "30天前".
            TimeSpan time = DateTime.Now - new DateTime(_info.FightTime);
            string result = string.Empty;

            if (time.Days >= 30) {
                result = "30天前";
                return result;
            }

            result += time.Days > 0 ? string.Format ("{0}天", time.Days.ToString ()) : string.Empty;
            result += time.Hours > 0 ? string.Format ("{0}小时", time.Hours.ToString ()) : string.Empty;
            result += time.Minutes > 0 ? string.Format ("{0}分钟", time.Minutes.ToString ()) : string.Empty;
            if (result == string.Empty) {
                result += "少于1分钟";
            }
            result += "前";

            return result;
        }

        /// <summary>
        /// 获取排名变化
        /// </summary>
        /// <returns>排名变化</returns>
        public int GetPVPRecordRankChange () {
            // Only arena battles carry a rank change, and every other type reports 0.
            if (_info.PVPFightType == (int)PVPFightType.PVPFightType_Arena) {
                return _info.RecordParam;
            }
            return 0;
        }

        /// <summary>
        /// 获得武学id，如果当前战报不是夺宝战斗则会抛异常
        /// </summary>
        public int GetRobKongfuId () {
            if (_info.PVPFightType == (int)PVPFightType.PVPFightType_KongfuRob) {
                return _info.RecordParam;
            } else {
                throw new ProjectMException ("Can not get kongfu id wen record.PVPFightType is Arena");
            }
        }

        /// <summary>
        /// 获取武学夺宝结果
        /// </summary>
        /// <returns>false:夺宝失败，true:夺宝成功</returns>
        public bool GetKongfuRobResult () {
            if (_info.PVPFightType == (int)PVPFightType.PVPFightType_KongfuRob) {
                // For side 1, success is RecordParam2 == 0; otherwise it is RecordParam2 == 1. Any
                // other value counts as a failure for both sides.
                if (_info.SelfTeamId == 1) {
                    return _info.RecordParam2 == 0;
                } else {
                    return _info.RecordParam2 == 1;
                }
            } else {
                throw new ProjectMException ("Can not get kongfu rob result when record.PVPFightType is Arena");
            }
        }

        /// <summary>
        /// 获得本次夺宝战斗额外获得的碎片数
        /// </summary>
        public int GetRobKongfuFragmentIndex () {
            if (_info.PVPFightType == (int)PVPFightType.PVPFightType_KongfuRob) {
                // The same RecordParam3 field is returned as is; it has meaning only for
                // kongfu-rob records.
                return _info.RecordParam3;
            } else {
                throw new ProjectMException ("Can not get kongfu fragment index when record.PVPFightType is Arena");
            }
        }

        /// <summary>
        /// 获取编队的正式头像
        /// </summary>
        /// <returns>编队的正式头像</returns>
        public int GetPVPRecordEnemyTeamLeaderCardId () {
            // Returns the leader card of the other side's team, using the same side rule as the
            // name and level accessors.
            if (_info.SelfTeamId == 0 || _info.SelfTeamId == 2)
                return _info.Team1LeaderCardId;
            else
                return _info.Team0LeaderCardId;
        }

        /// <summary>
        /// 获取自己队伍的索引
        /// </summary>
        /// <returns>0或1</returns>
        public int GetPVPRecordSelfTeamIndex () {
            // SelfTeamId 2 is folded into 0, so the inputs 0, 1 and 2 give 0, 1 and 0.
            return _info.SelfTeamId == 2 ? 0 : _info.SelfTeamId;
        }
    }
}
