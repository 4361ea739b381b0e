/*
 * Groups PVE levels for one difficulty in a protobuf-net row: an id, the difficulty as
 * InstanceDifficultType, a list of level ids and a list of nested reward messages. Unknown tags
 * are kept in the extension object.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfPveLevelListInfo")]
    public class ConfPveLevelListInfo : global::ProtoBuf.IExtensible
    {

        private int _PrimaryKey;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _ID;

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// Typed as InstanceDifficultType, while ConfPveInstanceInfo holds difficulties as plain
        /// ints, so matching them needs a cast.
        /// </summary>
        private InstanceDifficultType _Difficulty;

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Difficulty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public InstanceDifficultType Difficulty
        {
            get { return _Difficulty; }
            set { _Difficulty = value; }
        }
        /// <summary>
        /// List order survives serialization, since elements are written and read back in sequence,
        /// each under its own tag 4.
        /// </summary>
        private readonly List<int> _SortLevelList = new List<int>();

        [global::ProtoBuf.ProtoMember(4, Name = @"SortLevelList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> SortLevelList
        {
            get
            {
                return _SortLevelList;
            }
        }

        /// <summary>
        /// Reward elements are nested messages under tag 5. Like the other lists, this one is never
        /// null and is appended to on read.
        /// </summary>
        private readonly List<PveLevelListInfoReward> _Reward = new List<PveLevelListInfoReward>();

        [global::ProtoBuf.ProtoMember(5, Name = @"Reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PveLevelListInfoReward> Reward
        {
            get
            {
                return _Reward;
            }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
