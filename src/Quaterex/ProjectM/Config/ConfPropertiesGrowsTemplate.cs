/*
 * Describes a property-growth template as a protobuf-net row: an id and name plus three signed
 * growth values for attack, HP and defend. All members are required and sit under tags 1 to 6. The
 * class only carries data, and unknown tags are kept in the extension object.
 */
using System;

namespace Quaterex.ProjectM.Config
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfPropertiesGrowsTemplate")]
    public class ConfPropertiesGrowsTemplate : global::ProtoBuf.IExtensible
    {

        private int _PrimaryKey;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        /// <summary>
        /// TemplateId is separate from PrimaryKey. The two are written under different tags and can
        /// differ.
        /// </summary>
        private int _TemplateId;

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"TemplateId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int TemplateId
        {
            get { return _TemplateId; }
            set { _TemplateId = value; }
        }
        private string _TemplateName;

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"TemplateName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string TemplateName
        {
            get { return _TemplateName; }
            set { _TemplateName = value; }
        }
        /// <summary>
        /// Growth values are signed ints, so a negative growth is allowed. A small value like 5
        /// fits in one byte, while -5 takes ten.
        /// </summary>
        private int _PropertiesAttackGrows;

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"PropertiesAttackGrows", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PropertiesAttackGrows
        {
            get { return _PropertiesAttackGrows; }
            set { _PropertiesAttackGrows = value; }
        }
        private int _PropertiesHPGrows;

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"PropertiesHPGrows", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PropertiesHPGrows
        {
            get { return _PropertiesHPGrows; }
            set { _PropertiesHPGrows = value; }
        }
        /// <summary>
        /// Tag 6 is the last declared member. A higher tag in stored data is not dropped but held
        /// by the extension object below.
        /// </summary>
        private int _PropertiesDefendGrows;

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"PropertiesDefendGrows", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PropertiesDefendGrows
        {
            get { return _PropertiesDefendGrows; }
            set { _PropertiesDefendGrows = value; }
        }

        /// <summary>
        /// Lazily created store for unknown tags, reached only through the explicit interface
        /// method.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
