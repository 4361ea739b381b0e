/*
 * Holds one ConfMallRecharge row as a protobuf-net contract: eleven scalar members, each tied to a
 * fixed wire field number from 1 to 11, plus a store for fields the contract does not declare. The
 * serializer creates the object through the parameterless constructor and then sets each field it
 * reads through that property's setter. Nothing here validates the values or links them to each
 * other.
 */
namespace Quaterex.ProjectM.Config
{
  using global::System;
  using global::ProtoBuf;
  using global::System.Collections.Generic;
  
  [global::ProtoBuf.ProtoContract(Name=@"ConfMallRecharge")]
  [global::System.Serializable]
  public partial class ConfMallRecharge : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The serializer needs this parameterless constructor to create an instance before it reads
    /// fields into it; the ints start at 0, IsMonthVIP at false and the strings at null.
    /// </summary>
    public ConfMallRecharge() {}
    
    private int _PrimaryKey;
    /// <summary>
    /// IsRequired = true makes the serializer write this value even when it is 0; TwosComplement
    /// writes it as a plain varint, so a negative value takes ten bytes on the wire.
    /// </summary>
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
    private int _RechargeGoldNum;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"RechargeGoldNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int RechargeGoldNum
    {
      get { return _RechargeGoldNum; }
      set { _RechargeGoldNum = value; }
    }
    private int _BonusGoldNum;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"BonusGoldNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int BonusGoldNum
    {
      get { return _BonusGoldNum; }
      set { _BonusGoldNum = value; }
    }
    private int _RMBCostNum;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"RMBCostNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int RMBCostNum
    {
      get { return _RMBCostNum; }
      set { _RMBCostNum = value; }
    }
    private int _FirstRechargeBonusGlodNum;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"FirstRechargeBonusGlodNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int FirstRechargeBonusGlodNum
    {
      get { return _FirstRechargeBonusGlodNum; }
      set { _FirstRechargeBonusGlodNum = value; }
    }
    private bool _IsMonthVIP;
    /// <summary>
    /// Default format writes the bool as a varint 0 or 1; because the member is required, false is
    /// still written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"IsMonthVIP", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsMonthVIP
    {
      get { return _IsMonthVIP; }
      set { _IsMonthVIP = value; }
    }
    private string _Desc;
    /// <summary>
    /// Desc is written as a length-prefixed UTF-8 string, and field number 8, not the property
    /// name, identifies it on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"Desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Desc
    {
      get { return _Desc; }
      set { _Desc = value; }
    }
    private int _SortId;
    [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"SortId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int SortId
    {
      get { return _SortId; }
      set { _SortId = value; }
    }
    private string _Tag;
    [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"Tag", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Tag
    {
      get { return _Tag; }
      set { _Tag = value; }
    }
    private string _IOS_IAPID;
    [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"IOS_IAPID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string IOS_IAPID
    {
      get { return _IOS_IAPID; }
      set { _IOS_IAPID = value; }
    }
    /// <summary>
    /// Holds fields read from a stream whose numbers this contract does not declare, so they are
    /// written back out instead of lost; it stays null until the library asks for it with
    /// createIfMissing true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
