/*
 * Pairs a main-screen function with the level it needs, plus two texts for that function.
 * FunctionType is a raw int rather than an enum, so nothing here limits it to known functions.
 * Tags 4 and 6 are not used, and data under them is kept in the extension object. Each member is
 * required and written even at its default.
 */
namespace Quaterex.ProjectM.Config
{
    #region Enums
    #endregion

    #region Beans
    // 主界面功能等级需求
    [global::System.SerializableAttribute()]
    [global::ProtoBuf.ProtoContractAttribute(Name = "ConfMainSceneUIFunctionLevelRequirement")]
    public class ConfMainSceneUIFunctionLevelRequirement : global::ProtoBuf.IExtensible
    {
        private int _PrimaryKey;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = "PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value;  }
        }
        private int _FunctionType;
        /// <summary>
        /// This is a plain int, so a function code that no enum defines still loads without error.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name = "FunctionType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int FunctionType
        {
            get { return _FunctionType; }
            set { _FunctionType = value;  }
        }
        private int _NeedLevel;
        /// <summary>
        /// NeedLevel is not compared with anything in this class; it only carries the threshold. A
        /// value of 0 is written and read like any other.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name = "NeedLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int NeedLevel
        {
            get { return _NeedLevel; }
            set { _NeedLevel = value;  }
        }
        private string _LowerLevelInfo;
        /// <summary>
        /// LowerLevelInfo sits on tag 5 and FunctionName on tag 7. Both are UTF-8 strings, read
        /// exactly as stored.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = true, Name = "LowerLevelInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string LowerLevelInfo
        {
            get { return _LowerLevelInfo; }
            set { _LowerLevelInfo = value;  }
        }
        private string _FunctionName;
        [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = true, Name = "FunctionName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string FunctionName
        {
            get { return _FunctionName; }
            set { _FunctionName = value;  }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    #endregion
}
