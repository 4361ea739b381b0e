/*
 * Declares protobuf-net message contracts for adventure honour exchange, refresh and bonus box
 * messages. Each class maps tagged members to protobuf fields, and the serializer does the reading
 * and writing. Scalars marked IsRequired are written on every serialize, even when they hold zero.
 * Every integer uses plain varint encoding, so a negative int costs ten bytes. Repeated members
 * are getter-only lists created with the object, so callers fill them with Add, and deserializing
 * into an existing instance appends rather than replaces.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
#pragma warning disable CS1591, CS0612, CS3021, IDE1006, CA1707
namespace Quaterex.ProjectM.Protocol {
    [ProtoContract(Name = @"AdventureHonourExchangeReq")]
    [global::System.Serializable]
    public partial class AdventureHonourExchangeReq : IExtensible
    {
        /// <summary>
        /// Field 1 is written as a varint after key byte 0x08; for example, Index = 300 goes on the
        /// wire as 08 AC 02.
        /// </summary>
        private int _Index;

        [ProtoMember(1, IsRequired = true, Name = @"Index", DataFormat = DataFormat.TwosComplement)]
        public int Index
        {
            get => _Index;
            set => _Index = value;
        }
        /// <summary>
        /// Stays null until protobuf-net meets a field tag this class does not declare, or a caller
        /// asks with createIfMissing true. Passing it by ref lets the lazily created store stay on
        /// this instance, so unknown fields are written back on the next serialize.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract(Name = @"AdventureHonourExchangeAck")]
    [global::System.Serializable]
    public partial class AdventureHonourExchangeAck : IExtensible
    {
        private int _Result;
        private int _State;
        private int _Honour;
        /// <summary>
        /// Repeated field 2 is not packed, so each element gets its own key: a list of 5 and 7
        /// serializes as 10 05 10 07. Being readonly, the list is only added to or cleared, never
        /// swapped.
        /// </summary>
        private readonly List<int> _honourBufList = new List<int>();
        private readonly List<int> _RoadTypeList = new List<int>();
        private readonly List<int> _EventTypeList = new List<int>();

        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get => _Result;
            set => _Result = value;
        }
        [ProtoMember(2, Name = @"honourBufList", DataFormat = DataFormat.TwosComplement)]
        public List<int> HonourBufList
        {
            get => _honourBufList;
        }
        [ProtoMember(3, Name = @"RoadTypeList", DataFormat = DataFormat.TwosComplement)]
        public List<int> RoadTypeList
        {
            get => _RoadTypeList;
        }
        [ProtoMember(4, Name = @"EventTypeList", DataFormat = DataFormat.TwosComplement)]
        public List<int> EventTypeList
        {
            get => _EventTypeList;
        }
        /// <summary>
        /// Tag numbers, not declaration order, identify fields on the wire, so State is field 5
        /// even though it is declared after the three lists.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
        public int State
        {
            get => _State;
            set => _State = value;
        }
        [ProtoMember(6, IsRequired = true, Name = @"Honour", DataFormat = DataFormat.TwosComplement)]
        public int Honour
        {
            get => _Honour;
            set => _Honour = value;
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract(Name = @"AdventureRefreshReq")]
    [global::System.Serializable]
    public partial class AdventureRefreshReq : IExtensible
    {
        /// <summary>
        /// Declares no fields, so a default instance serializes to an empty payload; only captured
        /// unknown fields would add bytes.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract(Name = @"AdventureRefreshAck")]
    [global::System.Serializable]
    public partial class AdventureRefreshAck : IExtensible
    {
        private int _Result;
        private int _RefreshCountLeftNum;

        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get => _Result;
            set => _Result = value;
        }
        [ProtoMember(2, IsRequired = true, Name = @"RefreshCountLeftNum", DataFormat = DataFormat.TwosComplement)]
        public int RefreshCountLeftNum
        {
            get => _RefreshCountLeftNum;
            set => _RefreshCountLeftNum = value;
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract(Name = @"AdventureBonusBoxReq")]
    [global::System.Serializable]
    public partial class AdventureBonusBoxReq : IExtensible
    {
        private int _LevelId;

        [ProtoMember(1, IsRequired = true, Name = @"LevelId", DataFormat = DataFormat.TwosComplement)]
        public int LevelId
        {
            get => _LevelId;
            set => _LevelId = value;
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract(Name = @"AdventureBonusBoxAck")]
    [global::System.Serializable]
    public partial class AdventureBonusBoxAck : IExtensible
    {
        private int _Result;
        /// <summary>
        /// Each ProDropItemInfo is written as its own length-delimited submessage under tag 2; an
        /// empty list writes nothing.
        /// </summary>
        private readonly List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo> _RewardItemList = new List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo>();
        /// <summary>
        /// Field 3 is a 64-bit varint under key 0x18; because it is required, a zero value is still
        /// written as 18 00.
        /// </summary>
        private long _BonusTaken;

        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get => _Result;
            set => _Result = value;
        }
        [ProtoMember(2, Name = @"RewardItemList", DataFormat = DataFormat.Default)]
        public List<global::Quaterex.ProjectM.Protocol.ProDropItemInfo> RewardItemList
        {
            get => _RewardItemList;
        }
        [ProtoMember(3, IsRequired = true, Name = @"BonusTaken", DataFormat = DataFormat.TwosComplement)]
        public long BonusTaken
        {
            get => _BonusTaken;
            set => _BonusTaken = value;
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006, CA1707
