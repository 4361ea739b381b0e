/*
 * Defines one protobuf-net message contract for a ranking entry: an id and a name as strings,
 * three int counters and a repeated int list, identified on the wire by tags 1 to 6. An extension
 * store keeps any fields this side does not declare, so they survive being read and written back.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// The contract Name only affects schema naming. On the wire, fields are identified solely by
    /// their tag numbers, so the tags, not the property names, must stay stable.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProDaoChangPlayerRankInfo")]
    public class ProDaoChangPlayerRankInfo : IExtensible
    {
        /// <summary>
        /// protobuf-net creates instances through this parameterless constructor before it fills
        /// members while reading.
        /// </summary>
        public ProDaoChangPlayerRankInfo() { }

        private string _UserId;
        [ProtoMember(1, IsRequired = true, Name = @"UserId", DataFormat = DataFormat.Default)]
        public string UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        private string _Name;
        [ProtoMember(2, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private int _Score;
        /// <summary>
        /// IsRequired forces Score to be written even at 0. TwosComplement uses plain varints: 300
        /// encodes as key byte 0x18 followed by 0xAC 0x02, while any negative value is
        /// sign-extended and takes ten bytes.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"Score", DataFormat = DataFormat.TwosComplement)]
        public int Score
        {
            get { return _Score; }
            set { _Score = value; }
        }

        private int _WinCount;
        [ProtoMember(4, IsRequired = true, Name = @"WinCount", DataFormat = DataFormat.TwosComplement)]
        public int WinCount
        {
            get { return _WinCount; }
            set { _WinCount = value; }
        }

        private int _FailCount;
        [ProtoMember(5, IsRequired = true, Name = @"FailCount", DataFormat = DataFormat.TwosComplement)]
        public int FailCount
        {
            get { return _FailCount; }
            set { _FailCount = value; }
        }

        /// <summary>
        /// This list has a getter only. Reading appends into this instance's list, and an absent
        /// field leaves it empty rather than null.
        /// </summary>
        private readonly List<int> _CardIdList = new List<int>();
        [ProtoMember(6, Name = @"CardIdList", DataFormat = DataFormat.TwosComplement)]
        public List<int> CardIdList { get { return _CardIdList; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
