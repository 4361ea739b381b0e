/*
 * Maps a profession type to a skill-ball path in one protobuf-net row. The three required members
 * use tags 1 to 3, and unknown tags go to the extension object.
 */
using System;

namespace Quaterex.ProjectM.Config
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfProfessionSkillBall")]
    public class ConfProfessionSkillBall : global::ProtoBuf.IExtensible
    {

        private int _PrimaryKey;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        /// <summary>
        /// ProfessionType is a plain int, not an enum, so any number is accepted on read and
        /// written as a varint.
        /// </summary>
        private int _ProfessionType;

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ProfessionType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ProfessionType
        {
            get { return _ProfessionType; }
            set { _ProfessionType = value; }
        }
        /// <summary>
        /// Held as a string only; this class does not load or check the path it names.
        /// </summary>
        private string _SkillBallPath;

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"SkillBallPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string SkillBallPath
        {
            get { return _SkillBallPath; }
            set { _SkillBallPath = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
