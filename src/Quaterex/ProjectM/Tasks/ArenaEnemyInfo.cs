/*
 * Wraps one arena opponent's ranking record from the server and derives display data from it on
 * demand. Name, rank, level and id are read straight from the record. Icon and picture paths come
 * from a two-step config lookup on the team's card ids. Fight power is built once by converting
 * the team slots into client card data and summing card power, then cached.
 */
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// 对战的玩家信息
    /// </summary>
    public class ArenaEnemyInfo
    {
        /// <summary>
        /// Stays null until FightPower is first read, so the team conversion and summation run at
        /// most once per instance.
        /// </summary>
        private int? _fightPower;
        private ProArenaPlayerRankInfo _protoInfo;

        public ArenaEnemyInfo(ProArenaPlayerRankInfo protoInfo)
        {
            _protoInfo = protoInfo;
        }

        public string EnemyId { get { return _protoInfo.PlayerUserId; } }
        public int EnemyRank { get { return _protoInfo.Rank; } }
        public uint EnemyLevel { get { return _protoInfo.PlayerLevel; } }
        public string EnemyName { get { return _protoInfo.PlayerName; } }

        public string EnemyIconPath
        {
            get
            {
                // Slot 0 is the first entry in BattleTeam, not the slot whose Index is 0.
                return GetCardPictureInfo(0).IconRes;
            }
        }

        public string EnemyMainPicturePath
        {
            get
            {
                return GetCardPictureInfo(0).BattleCutInRes;
            }
        }
        public int FightPower
        {
            get
            {
                // Later reads skip the team rebuild and return the cached total.
                if (_fightPower == null)
                {
                    var playerBattleTeamInfo = new PlayerBattleTeamInfo();

                    // Fills the fresh team object's CardInfoList from the server slot list.
                    PlayerContext.InitTeamInfoFromSlotInfo(playerBattleTeamInfo, _protoInfo.BattleTeam);

                    _fightPower = 0;

                    foreach(var card in playerBattleTeamInfo.CardInfoList)
                    {
                        // Each card is cast to ClientCardInfo to read Power; for example, powers
                        // 100, 250 and 300 give 650.
                        _fightPower += (card as ClientLogicData.ClientCardInfo).Power;
                    }
                }

                return _fightPower.Value;
            }
        }

        public List<string> EnemyTeamIconsPath
        {
            get
            {
                var ret = new List<string>();

                for(int i = 0; i < _protoInfo.BattleTeam.Count; i++)
                {
                    // Keeps only slots whose Index is below the fighting count, but looks up the
                    // picture by list position i.
                    if (_protoInfo.BattleTeam[i].Index < ConstDefine.BattleTeamFightingCount)
                    {
                        ret.Add(GetCardPictureInfo(i).IconRes);
                    }
                }

                return ret;
            }
        }

        public List<ProBattleSlotInfo> EnemyBattleTeamInfo
        {
            get
            {
                return _protoInfo.BattleTeam;
            }
        }

        /// <summary>
        /// Maps a list position to a card id, then the card's CardPictureId to picture config;
        /// returns null with a warning when the position is past the list or either config entry is
        /// missing.
        /// </summary>
        private ConfCardPictureInfo GetCardPictureInfo(int slot)
        {
            if (slot >= _protoInfo.BattleTeam.Count)
            {
                return null;
            }

            var confCardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(_protoInfo.BattleTeam[slot].Card.Card.CardId);

            if (confCardInfo == null)
            {
                Debug.LogWarning(string.Format("GetCardPictureInfo when cardId={0}, ConfCardInfo is null", _protoInfo.BattleTeam[slot].Card.Card.CardId.ToString()));
                return null;   // fail safe
            }

            var cardPictureInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(confCardInfo.CardPictureId);

            if (cardPictureInfo == null)
            {
                Debug.LogWarning(string.Format("GetCardPictureInfo when cardId={0}, cardPicId={1}, ConfCardInfo is null", _protoInfo.BattleTeam[slot].Card.Card.CardId.ToString(), confCardInfo.CardPictureId));
                return null;   // fail safe
            }

            return cardPictureInfo;
        }
    }
}
