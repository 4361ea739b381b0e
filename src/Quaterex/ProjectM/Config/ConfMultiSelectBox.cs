/*
 * Stores one ConfMultiSelectBox row for protobuf-net: two required ints, and at field 3 a repeated
 * Content list of MultiSelectBoxContent items, each of which is written as a nested message.
 */
namespace Quaterex.ProjectM.Config
{
  using global::System;
  using global::ProtoBuf;
  using global::System.Collections.Generic;
  
  [global::ProtoBuf.ProtoContract(Name=@"ConfMultiSelectBox")]
  [global::System.Serializable]
  public partial class ConfMultiSelectBox : global::ProtoBuf.IExtensible
  {
    public ConfMultiSelectBox() {}
    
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
    /// <summary>
    /// The readonly list is never replaced. Deserializing adds each decoded item to it, so reading
    /// into a reused instance appends to the old entries, and an empty list writes nothing.
    /// </summary>
    private readonly List<MultiSelectBoxContent> _Content = new List<MultiSelectBoxContent>();
    [global::ProtoBuf.ProtoMember(3, Name=@"Content", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<MultiSelectBoxContent> Content
    {
      get { return _Content; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
