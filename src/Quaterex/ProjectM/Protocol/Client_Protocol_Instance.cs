/*
 * Defines protobuf-net messages for instance play. They cover a sweep ack with drops and a daily
 * completion count, chest reward claims selected by instance, difficulty and star bonus index, and
 * challenge-count refreshes. The file also holds a list of active instances and request/ack pairs
 * for the Juxianzhuang activity, which choose between a default and a dynamic activity with a bool
 * flag. Required fields are always written. Optional fields carry a DefaultValue that matches
 * their field initializer, so a value equal to the default is left off the wire, and a reader that
 * sees no tag keeps that default. Each class keeps unknown tags in its extension object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
namespace Quaterex.ProjectM.Protocol
{
    [Serializable, ProtoContract(Name = @"InstanceSeepAck")]
    public class InstanceSeepAck : IExtensible
    {
        public InstanceSeepAck() { }
        /// <summary>
        /// Backs optional tag 3; its initializer equals the DefaultValue on the property, so a
        /// count of 0 is not sent and an absent tag 3 decodes as 0.
        /// </summary>
        private uint _CompletedCountToday = default(uint);

        /// <summary>
        /// Required int result code: always written, so a value of 0 still appears on the wire as
        /// tag 1.
        /// </summary>
        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        /// <summary>
        /// Get-only and pre-created: decoding appends each ProFightDropInfo, so a merge into an
        /// existing instance adds to the drops already there.
        /// </summary>
        private readonly List<ProFightDropInfo> _DropInfo = new List<ProFightDropInfo>();
        [ProtoMember(2, Name = @"DropInfo", DataFormat = DataFormat.Default)]
        public List<ProFightDropInfo> DropInfo { get { return _DropInfo; } }

        /// <summary>
        /// Example: with CompletedCountToday = 0, tag 3 is omitted; with 3, the value takes one
        /// varint byte after the tag.
        /// </summary>
        [DefaultValue(default(uint))]
        [ProtoMember(3, IsRequired = false, Name = @"CompletedCountToday", DataFormat = DataFormat.TwosComplement)]
        public uint CompletedCountToday
        {
            get { return _CompletedCountToday; }
            set { _CompletedCountToday = value; }
        }
        private long _MysteryBussinessmanLeaveTime = default(long);

        /// <summary>
        /// Same omit-at-default rule as tag 3: a leave time of 0 is not sent, and a reader cannot
        /// tell it apart from an absent field.
        /// </summary>
        [DefaultValue(default(long))]
        [ProtoMember(4, IsRequired = false, Name = @"MysteryBussinessmanLeaveTime", DataFormat = DataFormat.TwosComplement)]
        public long MysteryBussinessmanLeaveTime
        {
            get { return _MysteryBussinessmanLeaveTime; }
            set { _MysteryBussinessmanLeaveTime = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"InstanceChestRewardReq")]
    public class InstanceChestRewardReq : IExtensible
    {
        public InstanceChestRewardReq() { }

        /// <summary>
        /// A negative id takes ten bytes, because TwosComplement writes a plain varint without
        /// zigzag encoding.
        /// </summary>
        private int _InstanceId;
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public int InstanceId
        {
            get { return _InstanceId; }
            set { _InstanceId = value; }
        }
        /// <summary>
        /// A uint under TwosComplement is a plain unsigned varint, so difficulty values below 128
        /// take one byte.
        /// </summary>
        private uint _InstanceDifficulty;
        [ProtoMember(2, IsRequired = true, Name = @"InstanceDifficulty", DataFormat = DataFormat.TwosComplement)]
        public uint InstanceDifficulty
        {
            get { return _InstanceDifficulty; }
            set { _InstanceDifficulty = value; }
        }
        /// <summary>
        /// Required, so an index of 0 is still sent and arrives as a real 0 rather than as an
        /// absent field.
        /// </summary>
        private uint _StarBonusIndex;
        [ProtoMember(3, IsRequired = true, Name = @"StarBonusIndex", DataFormat = DataFormat.TwosComplement)]
        public uint StarBonusIndex
        {
            get { return _StarBonusIndex; }
            set { _StarBonusIndex = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"InstanceChestRewardAck")]
    public class InstanceChestRewardAck : IExtensible
    {
        public InstanceChestRewardAck() { }

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        /// <summary>
        /// Decoded entries are appended in wire order; an empty list means nothing was sent under
        /// tag 2.
        /// </summary>
        private readonly List<ProDropItemInfo> _ItemList = new List<ProDropItemInfo>();
        [ProtoMember(2, Name = @"ItemList", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> ItemList { get { return _ItemList; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"InstanceChallengeRefreshReq")]
    public class InstanceChallengeRefreshReq : IExtensible
    {
        public InstanceChallengeRefreshReq() { }

        private int _InstanceId;
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public int InstanceId
        {
            get { return _InstanceId; }
            set { _InstanceId = value; }
        }
        /// <summary>
        /// Same difficulty encoding as in the chest request; together with InstanceId and LevelId
        /// it is always sent.
        /// </summary>
        private uint _InstanceDifficulty;
        [ProtoMember(2, IsRequired = true, Name = @"InstanceDifficulty", DataFormat = DataFormat.TwosComplement)]
        public uint InstanceDifficulty
        {
            get { return _InstanceDifficulty; }
            set { _InstanceDifficulty = value; }
        }
        private int _LevelId;
        [ProtoMember(3, IsRequired = true, Name = @"LevelId", DataFormat = DataFormat.TwosComplement)]
        public int LevelId
        {
            get { return _LevelId; }
            set { _LevelId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"InstanceChallengeRefreshAck")]
    public class InstanceChallengeRefreshAck : IExtensible
    {
        public InstanceChallengeRefreshAck() { }
        /// <summary>
        /// Defaults to 0, matching the DefaultValue below, so a supply of 0 is omitted and reads
        /// back as 0.
        /// </summary>
        private uint _ChallengeNumSupply = default(uint);

        private int _Result;
        /// <summary>
        /// Required result code; it is the only field sure to be present, since the supply count
        /// below is optional.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        [DefaultValue(default(uint))]
        [ProtoMember(2, IsRequired = false, Name = @"ChallengeNumSupply", DataFormat = DataFormat.TwosComplement)]
        public uint ChallengeNumSupply
        {
            get { return _ChallengeNumSupply; }
            set { _ChallengeNumSupply = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"ActiveInstanceInfoReq")]
    public class ActiveInstanceInfoReq : IExtensible
    {
        public ActiveInstanceInfoReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"ActiveInstanceInfoAck")]
    public class ActiveInstanceInfoAck : IExtensible
    {
        public ActiveInstanceInfoAck() { }
        /// <summary>
        /// Repeated tag 1: each ProPVEActiveInstanceInfo is its own length-delimited sub-message,
        /// and the list is never null.
        /// </summary>
        private readonly List<ProPVEActiveInstanceInfo> _InstanceInfo = new List<ProPVEActiveInstanceInfo>();
        [ProtoMember(1, Name = @"InstanceInfo", DataFormat = DataFormat.Default)]
        public List<ProPVEActiveInstanceInfo> InstanceInfo { get { return _InstanceInfo; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Field-less request; its ack answers with a default activity and, optionally, a dynamic one.
    /// </summary>
    [Serializable, ProtoContract(Name = @"JuxianzhuangActiveInfoReq")]
    public class JuxianzhuangActiveInfoReq : IExtensible
    {
        public JuxianzhuangActiveInfoReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"JuxianzhuangActiveInfoAck")]
    public class JuxianzhuangActiveInfoAck : IExtensible
    {
        public JuxianzhuangActiveInfoAck() { }
        /// <summary>
        /// Bound to required tag 1 but initialized to null; when set, the record is nested as a
        /// sub-message.
        /// </summary>
        private ProJuxianzhuangActiveInfo _DefaultActive = null;

        [ProtoMember(1, IsRequired = true, Name = @"DefaultActive", DataFormat = DataFormat.Default)]
        public ProJuxianzhuangActiveInfo DefaultActive
        {
            get { return _DefaultActive; }
            set { _DefaultActive = value; }
        }
        private ProJuxianzhuangActiveInfo _DynamicActive = null;

        /// <summary>
        /// Optional sub-message: when it is null nothing is written for tag 2, and a reader that
        /// sees no tag 2 keeps it null, so consumers test for null before use.
        /// </summary>
        [DefaultValue((string)null)]
        [ProtoMember(2, IsRequired = false, Name = @"DynamicActive", DataFormat = DataFormat.Default)]
        public ProJuxianzhuangActiveInfo DynamicActive
        {
            get { return _DynamicActive; }
            set { _DynamicActive = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [Serializable, ProtoContract(Name = @"JuxianzhuangChallengeNumRefreshReq")]
    public class JuxianzhuangChallengeNumRefreshReq : IExtensible
    {
        public JuxianzhuangChallengeNumRefreshReq() { }

        /// <summary>
        /// Required bool, written as varint 0 or 1 even when false.
        /// </summary>
        private bool _IsDefaultActive;
        [ProtoMember(1, IsRequired = true, Name = @"IsDefaultActive", DataFormat = DataFormat.Default)]
        public bool IsDefaultActive
        {
            get { return _IsDefaultActive; }
            set { _IsDefaultActive = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"JuxianzhuangChallengeNumRefreshAck")]
    public class JuxianzhuangChallengeNumRefreshAck : IExtensible
    {
        public JuxianzhuangChallengeNumRefreshAck() { }
        /// <summary>
        /// These three fields start at their defaults and back optional tags 2 to 4, so false and 0
        /// values are dropped on write.
        /// </summary>
        private bool _IsDefaultActive = default(bool);
        private int _ChallengeNumLeft = default(int);
        private int _ChallengeNumSupply = default(int);

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        /// <summary>
        /// Unlike the request's required flag, here false is omitted, so an ack with
        /// IsDefaultActive false carries no tag 2 and reads back as false.
        /// </summary>
        [DefaultValue(default(bool))]
        [ProtoMember(2, IsRequired = false, Name = @"IsDefaultActive", DataFormat = DataFormat.Default)]
        public bool IsDefaultActive
        {
            get { return _IsDefaultActive; }
            set { _IsDefaultActive = value; }
        }

        /// <summary>
        /// Signed int under TwosComplement: a negative count takes ten bytes, and 0 is not sent.
        /// </summary>
        [DefaultValue(default(int))]
        [ProtoMember(3, IsRequired = false, Name = @"ChallengeNumLeft", DataFormat = DataFormat.TwosComplement)]
        public int ChallengeNumLeft
        {
            get { return _ChallengeNumLeft; }
            set { _ChallengeNumLeft = value; }
        }

        /// <summary>
        /// Optional tag 4: a supply of 0 is omitted, so such an ack carries only the other tags.
        /// </summary>
        [DefaultValue(default(int))]
        [ProtoMember(4, IsRequired = false, Name = @"ChallengeNumSupply", DataFormat = DataFormat.TwosComplement)]
        public int ChallengeNumSupply
        {
            get { return _ChallengeNumSupply; }
            set { _ChallengeNumSupply = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Three required fields: the flag is tag 1, then InstanceId and LevelId, each written even
    /// when false or 0.
    /// </summary>
    [Serializable, ProtoContract(Name = @"JuxianzhuangSweepReq")]
    public class JuxianzhuangSweepReq : IExtensible
    {
        public JuxianzhuangSweepReq() { }

        private bool _IsDefaultActive;
        [ProtoMember(1, IsRequired = true, Name = @"IsDefaultActive", DataFormat = DataFormat.Default)]
        public bool IsDefaultActive
        {
            get { return _IsDefaultActive; }
            set { _IsDefaultActive = value; }
        }
        private int _InstanceId;
        [ProtoMember(2, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public int InstanceId
        {
            get { return _InstanceId; }
            set { _InstanceId = value; }
        }
        private int _LevelId;
        [ProtoMember(3, IsRequired = true, Name = @"LevelId", DataFormat = DataFormat.TwosComplement)]
        public int LevelId
        {
            get { return _LevelId; }
            set { _LevelId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"JuxianzhuangSweepAck")]
    public class JuxianzhuangSweepAck : IExtensible
    {
        public JuxianzhuangSweepAck() { }
        /// <summary>
        /// Backs optional tag 3; a value of 0 is omitted and decodes back to 0.
        /// </summary>
        private int _ChallengeNumLeft = default(int);

        private int _Result;
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        /// <summary>
        /// Same shape as the drops in InstanceSeepAck: repeated tag 2, appended into a list that is
        /// never null.
        /// </summary>
        private readonly List<ProFightDropInfo> _DropInfo = new List<ProFightDropInfo>();
        [ProtoMember(2, Name = @"DropInfo", DataFormat = DataFormat.Default)]
        public List<ProFightDropInfo> DropInfo { get { return _DropInfo; } }

        /// <summary>
        /// As with ChallengeNumLeft in the refresh ack, 0 is dropped on write and restored on read
        /// by the initializer.
        /// </summary>
        [DefaultValue(default(int))]
        [ProtoMember(3, IsRequired = false, Name = @"ChallengeNumLeft", DataFormat = DataFormat.TwosComplement)]
        public int ChallengeNumLeft
        {
            get { return _ChallengeNumLeft; }
            set { _ChallengeNumLeft = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
