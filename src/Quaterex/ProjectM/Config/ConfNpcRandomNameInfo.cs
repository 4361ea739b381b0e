/*
 * Keeps one ConfNpcRandomNameInfo row for protobuf-net: two required ints at fields 1 and 2 and a
 * required FirstName string at field 3. Unknown fields are kept in the extension store so they
 * survive a round trip.
 */
namespace Quaterex.ProjectM.Config
{
  using global::System;
  using global::ProtoBuf;
  using global::System.Collections.Generic;
  
  [global::ProtoBuf.ProtoContract(Name=@"ConfNpcRandomNameInfo")]
  [global::System.Serializable]
  public partial class ConfNpcRandomNameInfo : global::ProtoBuf.IExtensible
  {
    public ConfNpcRandomNameInfo() {}
    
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
    private string _FirstName;
    /// <summary>
    /// FirstName goes on the wire as a length-prefixed UTF-8 string; it stays null until set, and
    /// the class accepts any text, including an empty string.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"FirstName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string FirstName
    {
      get { return _FirstName; }
      set { _FirstName = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
