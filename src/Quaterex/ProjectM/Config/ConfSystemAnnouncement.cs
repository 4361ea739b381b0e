/*
 * Defines a protobuf-net message with two integer keys, a text string and an AnnouncementType enum
 * as required fields 1 to 4, plus an extension store for fields the class does not declare.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    [Serializable, ProtoContract(Name = @"ConfSystemAnnouncement")]
    public class ConfSystemAnnouncement
        : IExtensible
    {
        private int _PrimaryKey;

        [ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }

        private int _ID;

        [ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = DataFormat.TwosComplement)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private string _Content;

        /// <summary>
        /// DataFormat.Default writes the string under tag 3 as a length-prefixed UTF-8 value.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"Content", DataFormat = DataFormat.Default)]
        public string Content
        {
            get { return _Content; }
            set { _Content = value; }
        }

        private AnnouncementType _Type;

        /// <summary>
        /// The enum goes on the wire as a varint of its underlying number, so renumbering
        /// AnnouncementType members changes what already stored data decodes to.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
        public AnnouncementType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
