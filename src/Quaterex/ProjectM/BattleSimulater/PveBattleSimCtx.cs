/*
 * Protobuf-serialized battle context for PvE runs. It adds to BattleSimCtx the battle id, a
 * fallen-friend count, the recorded player input commands and a list of dropped item-type and int
 * pairs.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.BattleSimulater.Skill;
using ProtoBuf;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater
{
    [ServerClientAllSame, ProtoContract]
    public class PveBattleSimCtx : BattleSimCtx
    {
        /// <summary>
        /// ProtoMember numbers identify fields in the serialized data, so they must stay unique and
        /// unchanged for stored or sent contexts to read back.
        /// </summary>
        [ProtoMember(10)]
        public int PveBattleId;

        [ProtoMember(11)]
        public ushort FallenFriendCount;

        [ProtoMember(12)]
        public List<PlayerInputCmd> PlayerInputCmdList = new List<PlayerInputCmd>();

        /// <summary>
        /// 掉落的道具表
        /// </summary>
        [ProtoMember(13)]
        public List<KeyValuePair<ItemType, int>> DropItemList = new List<KeyValuePair<ItemType, int>>();
    }
}
