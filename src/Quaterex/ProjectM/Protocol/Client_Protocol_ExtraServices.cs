/*
 * Defines the request and ack used to fetch activity reminder entries: the request has no fields,
 * and the ack returns a repeated list of nested RemindItem records. RemindItem is declared inside
 * the ack class, so code outside it names the type as ActivityRemindInfoAck.RemindItem. Fields
 * travel by tag number, and unknown tags are kept per object.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Quaterex.ProjectM.Protocol
{
    [Serializable, ProtoContract(Name = @"ActivityRemindInfoReq")]
    public class ActivityRemindInfoReq : IExtensible
    {
        public ActivityRemindInfoReq() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"ActivityRemindInfoAck")]
    public class ActivityRemindInfoAck : IExtensible
    {
        public ActivityRemindInfoAck() { }
        /// <summary>
        /// Never null; each decoded RemindItem is appended in wire order, and an empty list sends
        /// no tag 1 at all.
        /// </summary>
        private readonly List<RemindItem> _ActiveList = new List<RemindItem>();
        [ProtoMember(1, Name = @"ActiveList", DataFormat = DataFormat.Default)]
        public List<RemindItem> ActiveList { get { return _ActiveList; } }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Each entry has four required fields, so all four are written even when they hold default
        /// values.
        /// </summary>
        [Serializable, ProtoContract(Name = @"RemindItem")]
        public class RemindItem : IExtensible
        {
            public RemindItem() { }
        
            private int _FunctionType;
            [ProtoMember(1, IsRequired = true, Name = @"FunctionType", DataFormat = DataFormat.TwosComplement)]
            public int FunctionType
            {
                get { return _FunctionType; }
                set { _FunctionType = value; }
            }
            /// <summary>
            /// Encoded as a 64-bit varint, and under TwosComplement a negative time takes ten
            /// bytes.
            /// </summary>
            private long _StartTime;
            [ProtoMember(2, IsRequired = true, Name = @"StartTime", DataFormat = DataFormat.TwosComplement)]
            public long StartTime
            {
                get { return _StartTime; }
                set { _StartTime = value; }
            }
            private long _EndTime;
            [ProtoMember(3, IsRequired = true, Name = @"EndTime", DataFormat = DataFormat.TwosComplement)]
            public long EndTime
            {
                get { return _EndTime; }
                set { _EndTime = value; }
            }
            /// <summary>
            /// Written under tag 4 as length-prefixed UTF-8 text.
            /// </summary>
            private string _Content;
            [ProtoMember(4, IsRequired = true, Name = @"Content", DataFormat = DataFormat.Default)]
            public string Content
            {
                get { return _Content; }
                set { _Content = value; }
            }
            /// <summary>
            /// Keeps unknown fields for each reminder entry, separate from the ack's own extension
            /// object.
            /// </summary>
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
