/*
 * Maps one ConfNormalEquipReformPropertyInfo row to protobuf-net with two required ints,
 * PrimaryKey at field 1 and PropertyID at field 2; fields with any other number go to the
 * extension store and are written back out.
 */
namespace Quaterex.ProjectM.Config
{
  using global::System;
  using global::ProtoBuf;
  using global::System.Collections.Generic;
  
  [global::ProtoBuf.ProtoContract(Name=@"ConfNormalEquipReformPropertyInfo")]
  [global::System.Serializable]
  public partial class ConfNormalEquipReformPropertyInfo : global::ProtoBuf.IExtensible
  {
    public ConfNormalEquipReformPropertyInfo() {}
    
    private int _PrimaryKey;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PrimaryKey
    {
      get { return _PrimaryKey; }
      set { _PrimaryKey = value; }
    }
    private int _PropertyID;
    /// <summary>
    /// PropertyID is only an int id; this class does not check that it refers to anything.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"PropertyID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PropertyID
    {
      get { return _PropertyID; }
      set { _PropertyID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
