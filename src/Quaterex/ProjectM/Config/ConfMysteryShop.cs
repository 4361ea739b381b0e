/*
 * Holds one ConfMysteryShop entry for protobuf-net, with the same eight members and field numbers
 * as ConfMysteryBussinessman: ids, a CurrencyType and CurrencyPrice, a GlodPrice, and the
 * ItemType, ItemId and ItemNum of the item. Each member is required, so it is written even when it
 * holds its default value. Field numbers other than 1 to 8 are kept in the extension store while
 * reading and written back out.
 */
namespace Quaterex.ProjectM.Config
{
  using global::System;
  using global::ProtoBuf;
  using global::System.Collections.Generic;
  
  [global::ProtoBuf.ProtoContract(Name=@"ConfMysteryShop")]
  [global::System.Serializable]
  public partial class ConfMysteryShop : global::ProtoBuf.IExtensible
  {
    public ConfMysteryShop() {}
    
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
    /// The enum is written as its integer value in a varint; the amount that goes with it is the
    /// separate CurrencyPrice int.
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
    /// This member is unsigned: a plain varint holds counts up to uint.MaxValue, and a negative
    /// count cannot be stored.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"ItemNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint ItemNum
    {
      get { return _ItemNum; }
      set { _ItemNum = value; }
    }
    /// <summary>
    /// Null until the library requests it with createIfMissing true; it then holds unknown fields
    /// so that they survive a round trip.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
