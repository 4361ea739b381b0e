/*
 * Keeps one ConfMonthVIPDailyBonus row as a protobuf-net contract that holds only two required
 * ints, at field numbers 1 and 2; any other field numbers found while reading are kept in the
 * extension store and written back out.
 */
namespace Quaterex.ProjectM.Config
{
  using global::System;
  using global::ProtoBuf;
  using global::System.Collections.Generic;
  
  [global::ProtoBuf.ProtoContract(Name=@"ConfMonthVIPDailyBonus")]
  [global::System.Serializable]
  public partial class ConfMonthVIPDailyBonus : global::ProtoBuf.IExtensible
  {
    public ConfMonthVIPDailyBonus() {}
    
    private int _PrimaryKey;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PrimaryKey
    {
      get { return _PrimaryKey; }
      set { _PrimaryKey = value; }
    }
    private int _ID;
    /// <summary>
    /// ID is required, so 0 is still written; a negative ID takes ten bytes as a TwosComplement
    /// varint.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
