/*
 * Holds one PVE instance row for protobuf-net: identity and sort order, display text, a list of
 * difficulty values, unlock rules and picture paths. Every scalar member is required, so it is
 * written even at its default. The difficulty list writes one entry per element and nothing when
 * empty. Tags the class does not declare are kept in the extension object, so a read and write
 * round trip keeps them.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfPveInstanceInfo")]
    public class ConfPveInstanceInfo : global::ProtoBuf.IExtensible
    {

        private int _PrimaryKey;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _InstanceId;

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"InstanceId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int InstanceId
        {
            get { return _InstanceId; }
            set { _InstanceId = value; }
        }
        /// <summary>
        /// SortId is unsigned, so it ranges from 0 to 4294967295 and cannot hold a negative.
        /// </summary>
        private uint _SortId;

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"SortId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint SortId
        {
            get { return _SortId; }
            set { _SortId = value; }
        }
        private string _Name;

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private string _Describe;

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"Describe", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Describe
        {
            get { return _Describe; }
            set { _Describe = value; }
        }
        /// <summary>
        /// The list is created with the object and readonly, so it is never null, and
        /// deserialization adds to this same list. Values are ints here, even though
        /// ConfPveLevelListInfo types its difficulty as InstanceDifficultType.
        /// </summary>
        private readonly List<int> _InstanceDifficultList = new List<int>();

        /// <summary>
        /// Not packed: each element is written with its own tag 6 header, so three difficulties
        /// take three tag-value pairs.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, Name = @"InstanceDifficultList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> InstanceDifficultList
        {
            get
            {
                return _InstanceDifficultList;
            }
        }

        private string _UnlockDescribe;

        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"UnlockDescribe", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string UnlockDescribe
        {
            get { return _UnlockDescribe; }
            set { _UnlockDescribe = value; }
        }
        /// <summary>
        /// UnlockLevel and UnlockInstanceId are both uint. 0 is a valid stored value, and this
        /// class gives it no special meaning.
        /// </summary>
        private uint _UnlockLevel;

        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"UnlockLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint UnlockLevel
        {
            get { return _UnlockLevel; }
            set { _UnlockLevel = value; }
        }
        /// <summary>
        /// Unsigned while InstanceId is a signed int, so comparing the two needs a cast on the
        /// caller's side.
        /// </summary>
        private uint _UnlockInstanceId;

        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"UnlockInstanceId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint UnlockInstanceId
        {
            get { return _UnlockInstanceId; }
            set { _UnlockInstanceId = value; }
        }
        /// <summary>
        /// Picture, LockPicture and LevelsUIBackGround are stored as strings only; nothing here
        /// resolves or checks them.
        /// </summary>
        private string _Picture;

        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"Picture", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Picture
        {
            get { return _Picture; }
            set { _Picture = value; }
        }
        private string _LockPicture;

        [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name = @"LockPicture", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string LockPicture
        {
            get { return _LockPicture; }
            set { _LockPicture = value; }
        }
        private string _LevelsUIBackGround;

        [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name = @"LevelsUIBackGround", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string LevelsUIBackGround
        {
            get { return _LevelsUIBackGround; }
            set { _LevelsUIBackGround = value; }
        }

        /// <summary>
        /// Null until unknown tags arrive or a caller requests creation.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
