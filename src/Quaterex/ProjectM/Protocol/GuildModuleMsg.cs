/*
 * Declares protobuf-net contracts for guild info, search, apply and create messages, each as a
 * Req/Ack pair by name. Requests carry at most one string. Replies carry a required Result or
 * GuildId, a repeated ProGuildBriefInfo list, or an optional ProGuildDetailInfo submessage that
 * defaults to null and is left off the wire while null. Lists are getter-only and allocated with
 * the object, so they are filled with Add and a merge appends. Each class keeps an extension
 * object so tags it does not declare survive a round trip.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
#pragma warning disable CS1591, CS0612, CS3021, IDE1006, CA1707
namespace Quaterex.ProjectM.Protocol {
    [ProtoContract(Name = @"GuildInfoReq")]
    [global::System.Serializable]
    public partial class GuildInfoReq : IExtensible
    {
        /// <summary>
        /// No declared fields, so a default instance serializes to an empty payload.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract(Name = @"GuildInfoAck")]
    [global::System.Serializable]
    public partial class GuildInfoAck : IExtensible
    {
        /// <summary>
        /// Required string field 1 under key 0x0A, UTF-8 with a length prefix; an id of "g7"
        /// becomes 0A 02 67 37.
        /// </summary>
        private string _GuildId;
        /// <summary>
        /// Repeated field 2: each ProGuildBriefInfo is a separate length-delimited submessage, and
        /// an empty list adds nothing to the payload.
        /// </summary>
        private readonly List<global::Quaterex.ProjectM.Protocol.ProGuildBriefInfo> _BriefList = new List<global::Quaterex.ProjectM.Protocol.ProGuildBriefInfo>();
        /// <summary>
        /// Optional field 3 starting as null; while null it is not written, so a reader finds it
        /// null unless the sender set it.
        /// </summary>
        private global::Quaterex.ProjectM.Protocol.ProGuildDetailInfo _DetailInfo = null;

        [ProtoMember(1, IsRequired = true, Name = @"GuildId", DataFormat = DataFormat.Default)]
        public string GuildId
        {
            get => _GuildId;
            set => _GuildId = value;
        }
        [ProtoMember(2, Name = @"BriefList", DataFormat = DataFormat.Default)]
        public List<global::Quaterex.ProjectM.Protocol.ProGuildBriefInfo> BriefList
        {
            get => _BriefList;
        }

        [global::System.ComponentModel.DefaultValue(null)]
        [ProtoMember(3, IsRequired = false, Name = @"DetailInfo", DataFormat = DataFormat.Default)]
        public global::Quaterex.ProjectM.Protocol.ProGuildDetailInfo DetailInfo
        {
            get => _DetailInfo;
            set => _DetailInfo = value;
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract(Name = @"GuildSearchReq")]
    [global::System.Serializable]
    public partial class GuildSearchReq : IExtensible
    {
        /// <summary>
        /// Starts as string.Empty to match DefaultValue(""), so unset search text is not written,
        /// and a reader that finds field 1 absent still sees an empty string, not null.
        /// </summary>
        private string _StrSearch = string.Empty;

        [global::System.ComponentModel.DefaultValue("")]
        [ProtoMember(1, IsRequired = false, Name = @"StrSearch", DataFormat = DataFormat.Default)]
        public string StrSearch
        {
            get => _StrSearch;
            set => _StrSearch = value;
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract(Name = @"GuildSearchAck")]
    [global::System.Serializable]
    public partial class GuildSearchAck : IExtensible
    {
        /// <summary>
        /// The list is the only member, so an ack with no entries serializes to zero bytes and
        /// reads back as an empty, non-null list.
        /// </summary>
        private readonly List<global::Quaterex.ProjectM.Protocol.ProGuildBriefInfo> _BriefList = new List<global::Quaterex.ProjectM.Protocol.ProGuildBriefInfo>();

        [ProtoMember(1, Name = @"BriefList", DataFormat = DataFormat.Default)]
        public List<global::Quaterex.ProjectM.Protocol.ProGuildBriefInfo> BriefList
        {
            get => _BriefList;
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract(Name = @"GuildApplyReq")]
    [global::System.Serializable]
    public partial class GuildApplyReq : IExtensible
    {
        /// <summary>
        /// Required string field 1, laid out like GuildInfoAck's GuildId: key 0A, length, then
        /// UTF-8 bytes.
        /// </summary>
        private string _GuildId;

        [ProtoMember(1, IsRequired = true, Name = @"GuildId", DataFormat = DataFormat.Default)]
        public string GuildId
        {
            get => _GuildId;
            set => _GuildId = value;
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract(Name = @"GuildApplyAck")]
    [global::System.Serializable]
    public partial class GuildApplyAck : IExtensible
    {
        private int _Result;
        /// <summary>
        /// Null unless set; with DefaultValue(null) it is omitted while null, so receivers get null
        /// whenever the sender left it unset.
        /// </summary>
        private global::Quaterex.ProjectM.Protocol.ProGuildDetailInfo _DetailInfo = null;

        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get => _Result;
            set => _Result = value;
        }
        [global::System.ComponentModel.DefaultValue(null)]
        [ProtoMember(2, IsRequired = false, Name = @"DetailInfo", DataFormat = DataFormat.Default)]
        public global::Quaterex.ProjectM.Protocol.ProGuildDetailInfo DetailInfo
        {
            get => _DetailInfo;
            set => _DetailInfo = value;
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract(Name = @"GuildCreateReq")]
    [global::System.Serializable]
    public partial class GuildCreateReq : IExtensible
    {
        /// <summary>
        /// Required string field 1; the length prefix counts UTF-8 bytes, so a name with multi-byte
        /// characters has a length larger than its character count.
        /// </summary>
        private string _GuildName;

        [ProtoMember(1, IsRequired = true, Name = @"GuildName", DataFormat = DataFormat.Default)]
        public string GuildName
        {
            get => _GuildName;
            set => _GuildName = value;
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract(Name = @"GuildCreateAck")]
    [global::System.Serializable]
    public partial class GuildCreateAck : IExtensible
    {
        private int _Result;
        /// <summary>
        /// Same optional, null-by-default layout as GuildApplyAck's DetailInfo, under tag 2.
        /// </summary>
        private global::Quaterex.ProjectM.Protocol.ProGuildDetailInfo _DetailInfo = null;

        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get => _Result;
            set => _Result = value;
        }
        [global::System.ComponentModel.DefaultValue(null)]
        [ProtoMember(2, IsRequired = false, Name = @"DetailInfo", DataFormat = DataFormat.Default)]
        public global::Quaterex.ProjectM.Protocol.ProGuildDetailInfo DetailInfo
        {
            get => _DetailInfo;
            set => _DetailInfo = value;
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006, CA1707
