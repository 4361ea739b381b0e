/*
 * Describes one monster record for protobuf-net: ids, a name, a ProfessionType enum, the starting
 * level and stat values as ints, skill ids and cooldowns, and a list of passive skill ids. Each
 * scalar is a required member bound to a fixed field number. The numbers run from 1 to 8 and then
 * from 10 to 25, so no member reads or writes field 9. The serializer builds the object with the
 * empty constructor, sets scalars through their setters and adds list items to the existing
 * PassiveSkillIds list. Fields with undeclared numbers are kept in the extension store and written
 * back on output.
 */
namespace Quaterex.ProjectM.Config
{
  using global::System;
  using global::ProtoBuf;
  using global::System.Collections.Generic;
  
  [global::ProtoBuf.ProtoContract(Name=@"ConfMonsterInfo")]
  [global::System.Serializable]
  public partial class ConfMonsterInfo : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The serializer uses this constructor to create an empty instance; the passive skill list is
    /// already allocated by its field initializer, so it is never null after construction.
    /// </summary>
    public ConfMonsterInfo() {}
    
    private int _PrimaryKey;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PrimaryKey
    {
      get { return _PrimaryKey; }
      set { _PrimaryKey = value; }
    }
    private int _MonsterId;
    /// <summary>
    /// Field number 2, not the property name, identifies MonsterId on the wire: renaming the
    /// property leaves existing data readable, but changing the number does not.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"MonsterId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int MonsterId
    {
      get { return _MonsterId; }
      set { _MonsterId = value; }
    }
    private string _MonsterName;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"MonsterName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string MonsterName
    {
      get { return _MonsterName; }
      set { _MonsterName = value; }
    }
    private int _AvatarInfoId;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"AvatarInfoId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int AvatarInfoId
    {
      get { return _AvatarInfoId; }
      set { _AvatarInfoId = value; }
    }
    private ProfessionType _ProfessionType;
    /// <summary>
    /// The ProfessionType value is written as an integer varint; which number each enum member uses
    /// is set by the enum's own declaration.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"ProfessionType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ProfessionType ProfessionType
    {
      get { return _ProfessionType; }
      set { _ProfessionType = value; }
    }
    private int _DefaultAIId;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"DefaultAIId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int DefaultAIId
    {
      get { return _DefaultAIId; }
      set { _DefaultAIId = value; }
    }
    private int _MonsterSex;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"MonsterSex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int MonsterSex
    {
      get { return _MonsterSex; }
      set { _MonsterSex = value; }
    }
    private int _InitLevel;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"InitLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int InitLevel
    {
      get { return _InitLevel; }
      set { _InitLevel = value; }
    }
    private int _InitPropertiesAttack;
    /// <summary>
    /// Numbering resumes at 10 because no member is bound to field 9; data that carries field 9
    /// goes to the extension store rather than to a property.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"InitPropertiesAttack", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int InitPropertiesAttack
    {
      get { return _InitPropertiesAttack; }
      set { _InitPropertiesAttack = value; }
    }
    private int _InitPropertiesHP;
    [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"InitPropertiesHP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int InitPropertiesHP
    {
      get { return _InitPropertiesHP; }
      set { _InitPropertiesHP = value; }
    }
    private int _InitPropertiesDefend;
    [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name=@"InitPropertiesDefend", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int InitPropertiesDefend
    {
      get { return _InitPropertiesDefend; }
      set { _InitPropertiesDefend = value; }
    }
    private int _InitPropertiesCriticalRate;
    /// <summary>
    /// Like the speed multipliers below, this rate is an int, so no fractional value can be stored
    /// in it.
    /// </summary>
    [global::ProtoBuf.ProtoMember(13, IsRequired = true, Name=@"InitPropertiesCriticalRate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int InitPropertiesCriticalRate
    {
      get { return _InitPropertiesCriticalRate; }
      set { _InitPropertiesCriticalRate = value; }
    }
    private int _InitPropertiesRangeDamageReduce;
    [global::ProtoBuf.ProtoMember(14, IsRequired = true, Name=@"InitPropertiesRangeDamageReduce", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int InitPropertiesRangeDamageReduce
    {
      get { return _InitPropertiesRangeDamageReduce; }
      set { _InitPropertiesRangeDamageReduce = value; }
    }
    private int _InitPropertiesMoveSpeedMulti;
    [global::ProtoBuf.ProtoMember(15, IsRequired = true, Name=@"InitPropertiesMoveSpeedMulti", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int InitPropertiesMoveSpeedMulti
    {
      get { return _InitPropertiesMoveSpeedMulti; }
      set { _InitPropertiesMoveSpeedMulti = value; }
    }
    private int _InitPropertiesMoveAnimationSpeed;
    [global::ProtoBuf.ProtoMember(16, IsRequired = true, Name=@"InitPropertiesMoveAnimationSpeed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int InitPropertiesMoveAnimationSpeed
    {
      get { return _InitPropertiesMoveAnimationSpeed; }
      set { _InitPropertiesMoveAnimationSpeed = value; }
    }
    private int _InitAttackSpeedMulti;
    [global::ProtoBuf.ProtoMember(17, IsRequired = true, Name=@"InitAttackSpeedMulti", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int InitAttackSpeedMulti
    {
      get { return _InitAttackSpeedMulti; }
      set { _InitAttackSpeedMulti = value; }
    }
    private int _InitHealSpeedMulti;
    [global::ProtoBuf.ProtoMember(18, IsRequired = true, Name=@"InitHealSpeedMulti", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int InitHealSpeedMulti
    {
      get { return _InitHealSpeedMulti; }
      set { _InitHealSpeedMulti = value; }
    }
    private int _PropertiesGrowsTemplateId;
    /// <summary>
    /// This member holds only an id; this class does not look up or check the template it names.
    /// </summary>
    [global::ProtoBuf.ProtoMember(19, IsRequired = true, Name=@"PropertiesGrowsTemplateId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PropertiesGrowsTemplateId
    {
      get { return _PropertiesGrowsTemplateId; }
      set { _PropertiesGrowsTemplateId = value; }
    }
    private int _NormalActiveSkillId;
    [global::ProtoBuf.ProtoMember(20, IsRequired = true, Name=@"NormalActiveSkillId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int NormalActiveSkillId
    {
      get { return _NormalActiveSkillId; }
      set { _NormalActiveSkillId = value; }
    }
    private int _MeleeActiveSkillId4Shooter;
    [global::ProtoBuf.ProtoMember(21, IsRequired = true, Name=@"MeleeActiveSkillId4Shooter", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int MeleeActiveSkillId4Shooter
    {
      get { return _MeleeActiveSkillId4Shooter; }
      set { _MeleeActiveSkillId4Shooter = value; }
    }
    private int _ActiveSkillId;
    [global::ProtoBuf.ProtoMember(22, IsRequired = true, Name=@"ActiveSkillId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ActiveSkillId
    {
      get { return _ActiveSkillId; }
      set { _ActiveSkillId = value; }
    }
    private int _FirstActiveSkillCD;
    /// <summary>
    /// FirstActiveSkillCD and ActiveSkillCD are separate ints; nothing here relates one to the
    /// other or limits their range.
    /// </summary>
    [global::ProtoBuf.ProtoMember(23, IsRequired = true, Name=@"FirstActiveSkillCD", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int FirstActiveSkillCD
    {
      get { return _FirstActiveSkillCD; }
      set { _FirstActiveSkillCD = value; }
    }
    private int _ActiveSkillCD;
    [global::ProtoBuf.ProtoMember(24, IsRequired = true, Name=@"ActiveSkillCD", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ActiveSkillCD
    {
      get { return _ActiveSkillCD; }
      set { _ActiveSkillCD = value; }
    }
    /// <summary>
    /// The list is created once and the field is readonly, so the serializer and callers add to or
    /// clear this same instance; there is no setter that could replace it.
    /// </summary>
    private readonly List<int> _PassiveSkillIds = new List<int>();
    /// <summary>
    /// This member has no IsRequired and no IsPacked: an empty list writes nothing, and each id is
    /// written as its own field-25 entry. Reading into an object that already holds ids appends to
    /// them, so a reused instance ends up with both sets.
    /// </summary>
    [global::ProtoBuf.ProtoMember(25, Name=@"PassiveSkillIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public List<int> PassiveSkillIds
    {
      get { return _PassiveSkillIds; }
    }
    /// <summary>
    /// Collects fields with undeclared numbers, such as field 9, while reading, so that writing the
    /// object back keeps them; it is created only when the library asks with createIfMissing true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
