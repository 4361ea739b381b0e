/*
 * Describes one ConfMysteryBussinessman entry as a protobuf-net contract. It holds an id pair, a
 * CurrencyType with a CurrencyPrice, a separate GlodPrice, the ItemType, ItemId and ItemNum of the
 * goods, and a PreviewSortId. Each member is required and tied to field number 1 to 8 or 10. No
 * member has field 9, so a field 9 found while reading ends up in the extension store.
 */
namespace Quaterex.ProjectM.Config
{
  using global::System;
  using global::ProtoBuf;
  using global::System.Collections.Generic;
  
  [global::ProtoBuf.ProtoContract(Name=@"ConfMysteryBussinessman")]
  [global::System.Serializable]
  public partial class ConfMysteryBussinessman : global::ProtoBuf.IExtensible
  {
    public ConfMysteryBussinessman() {}
    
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
    private CurrencyType _CurrencyType;
    /// <summary>
    /// CurrencyType and ItemType are enums written as integer varints. CurrencyPrice and GlodPrice
    /// are independent ints, and nothing here checks which of them applies.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"CurrencyType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public CurrencyType CurrencyType
    {
      get { return _CurrencyType; }
      set { _CurrencyType = value; }
    }
    private int _CurrencyPrice;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"CurrencyPrice", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int CurrencyPrice
    {
      get { return _CurrencyPrice; }
      set { _CurrencyPrice = value; }
    }
    private int _GlodPrice;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"GlodPrice", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int GlodPrice
    {
      get { return _GlodPrice; }
      set { _GlodPrice = value; }
    }
    private ItemType _ItemType;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"ItemType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ItemType ItemType
    {
      get { return _ItemType; }
      set { _ItemType = value; }
    }
    private int _ItemId;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"ItemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ItemId
    {
      get { return _ItemId; }
      set { _ItemId = value; }
    }
    private uint _ItemNum;
    /// <summary>
    /// ItemNum is the only unsigned member: TwosComplement on a uint writes a plain varint, so
    /// values above int.MaxValue fit and no negative count can be stored.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"ItemNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint ItemNum
    {
      get { return _ItemNum; }
      set { _ItemNum = value; }
    }
    private int _PreviewSortId;
    /// <summary>
    /// Numbering jumps from 8 to 10; data written under number 10 reaches PreviewSortId only while
    /// this number stays the same.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"PreviewSortId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PreviewSortId
    {
      get { return _PreviewSortId; }
      set { _PreviewSortId = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
