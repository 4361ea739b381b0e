/*
 * Carries one ConfMaskWordInfo row as a protobuf-net contract: two required ints at field numbers
 * 1 and 2 and a required string Name at field 3, plus a store for unknown fields that the library
 * fills while reading and writes back out.
 */
namespace Quaterex.ProjectM.Config
{
  using global::System;
  using global::ProtoBuf;
  using global::System.Collections.Generic;
  
  [global::ProtoBuf.ProtoContract(Name=@"ConfMaskWordInfo")]
  [global::System.Serializable]
  public partial class ConfMaskWordInfo : global::ProtoBuf.IExtensible
  {
    public ConfMaskWordInfo() {}
    
    private int _PrimaryKey;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PrimaryKey
    {
      get { return _PrimaryKey; }
      set { _PrimaryKey = value; }
    }
    private int _ID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
    private string _Name;
    /// <summary>
    /// Name travels as a length-prefixed UTF-8 string and stays null until the serializer or a
    /// caller sets it.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Name
    {
      get { return _Name; }
      set { _Name = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
