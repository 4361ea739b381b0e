/*
 * Defines protobuf-net data contracts for configuration table rows, one class per table. Each
 * class has an int PrimaryKey as member 1 and further int, string, enum or list columns under
 * fixed member numbers. The serializer fills an instance through the public setters, or, for list
 * members, by adding items to the list the getter returns, and writes the same members back out.
 * Each class implements IExtensible, so stream fields with numbers the class does not declare are
 * kept per instance rather than dropped, and are written again on serialization. The classes hold
 * no logic, and no instance shares state with another.
 */
namespace Quaterex.ProjectM.Config
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Collections.Generic;
    using ProtoBuf;

    /// <summary>
    /// Row contract with five int columns, all stored as varints. With TwosComplement a small
    /// non-negative value is cheap: 150 encodes as the two bytes 0x96 0x01. A negative value always
    /// takes ten bytes, because it is sign-extended to 64 bits before encoding.
    /// </summary>
    [ProtoContract(Name="ConfCardOverFlyLevelInfo"), Serializable]
    public class ConfCardOverFlyLevelInfo : ProtoBuf.IExtensible
    {
        /// <summary>
        /// The int backing fields start at 0. Because every member here is IsRequired, a 0 is still
        /// written to the stream rather than omitted.
        /// </summary>
        private int _PrimaryKey;
        private int _OverFlyLevel;
        private int _HPMaxRatio;
        private int _AttackRatio;
        private int _DefendRatio;
        /// <summary>
        /// Stays null until the serializer asks for it with createIfMissing set. It then holds any
        /// fields whose numbers this class does not map.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Explicit interface implementation, so it is reachable only through an IExtensible
        /// reference. The field goes by ref so the library helper can create the extension object
        /// and store it back on first use. When createIfMissing is false and nothing exists yet,
        /// the helper returns null.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Member number 1 is the key on the wire, not the property name. Renumbering a member
        /// would make existing data bind to the wrong property or fall into the extension object.
        /// </summary>
        [ProtoMember(1, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="PrimaryKey")]
        public int PrimaryKey
        {
            get
            {
                return this._PrimaryKey;
            }
            set
            {
                this._PrimaryKey = value;
            }
        }

        /// <summary>
        /// Member numbers 2 to 5 follow the field declaration order. Changing either a number or a
        /// DataFormat changes how stored bytes are read.
        /// </summary>
        [ProtoMember(2, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="OverFlyLevel")]
        public int OverFlyLevel
        {
            get
            {
                return this._OverFlyLevel;
            }
            set
            {
                this._OverFlyLevel = value;
            }
        }

        [ProtoMember(3, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="HPMaxRatio")]
        public int HPMaxRatio
        {
            get
            {
                return this._HPMaxRatio;
            }
            set
            {
                this._HPMaxRatio = value;
            }
        }

        [ProtoMember(4, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="AttackRatio")]
        public int AttackRatio
        {
            get
            {
                return this._AttackRatio;
            }
            set
            {
                this._AttackRatio = value;
            }
        }

        [ProtoMember(5, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="DefendRatio")]
        public int DefendRatio
        {
            get
            {
                return this._DefendRatio;
            }
            set
            {
                this._DefendRatio = value;
            }
        }
    }

    /// <summary>
    /// Row contract mixing two int columns with eight string columns. No member uses number 4, so a
    /// stream field numbered 4 is kept in the extension object instead of being bound.
    /// </summary>
    [ProtoContract(Name="ConfCardPictureInfo"), Serializable]
    public class ConfCardPictureInfo : ProtoBuf.IExtensible
    {
        private int _PrimaryKey;
        private int _CardPictureId;
        /// <summary>
        /// The string backing fields are null until assigned, whether by a setter or by the
        /// serializer.
        /// </summary>
        private string _CardPictureName;
        private string _BigPicRes;
        private string _NormalPicRes;
        private string _IconRes;
        private string _LongPicRes;
        private string _BattlePicRes;
        private string _BattleCutInRes;
        private string _BookIconRes;
        /// <summary>
        /// Holds unmapped fields, including one numbered 4 if a stream carries it.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Same lazy-creation pattern as every other contract here. The extension object is created
        /// only when createIfMissing is true.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="PrimaryKey")]
        public int PrimaryKey
        {
            get
            {
                return this._PrimaryKey;
            }
            set
            {
                this._PrimaryKey = value;
            }
        }

        [ProtoMember(2, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="CardPictureId")]
        public int CardPictureId
        {
            get
            {
                return this._CardPictureId;
            }
            set
            {
                this._CardPictureId = value;
            }
        }

        /// <summary>
        /// DataFormat.Default on a string means a length-prefixed UTF-8 field. For example, "abc"
        /// is written as a key byte, a length byte of 3 and three data bytes.
        /// </summary>
        [ProtoMember(3, IsRequired=true, Name="CardPictureName", DataFormat=DataFormat.Default)]
        public string CardPictureName
        {
            get
            {
                return this._CardPictureName;
            }
            set
            {
                this._CardPictureName = value;
            }
        }

        /// <summary>
        /// The numbering jumps from 3 to 5 here. Members 5 to 11 run consecutively from this point.
        /// </summary>
        [ProtoMember(5, IsRequired=true, Name="BigPicRes", DataFormat=DataFormat.Default)]
        public string BigPicRes
        {
            get
            {
                return this._BigPicRes;
            }
            set
            {
                this._BigPicRes = value;
            }
        }

        [ProtoMember(6, IsRequired=true, Name="NormalPicRes", DataFormat=DataFormat.Default)]
        public string NormalPicRes
        {
            get
            {
                return this._NormalPicRes;
            }
            set
            {
                this._NormalPicRes = value;
            }
        }

        [ProtoMember(7, IsRequired=true, Name="IconRes", DataFormat=DataFormat.Default)]
        public string IconRes
        {
            get
            {
                return this._IconRes;
            }
            set
            {
                this._IconRes = value;
            }
        }

        [ProtoMember(8, IsRequired=true, Name="LongPicRes", DataFormat=DataFormat.Default)]
        public string LongPicRes
        {
            get
            {
                return this._LongPicRes;
            }
            set
            {
                this._LongPicRes = value;
            }
        }

        [ProtoMember(9, IsRequired=true, Name="BattlePicRes", DataFormat=DataFormat.Default)]
        public string BattlePicRes
        {
            get
            {
                return this._BattlePicRes;
            }
            set
            {
                this._BattlePicRes = value;
            }
        }

        [ProtoMember(10, IsRequired=true, Name="BattleCutInRes", DataFormat=DataFormat.Default)]
        public string BattleCutInRes
        {
            get
            {
                return this._BattleCutInRes;
            }
            set
            {
                this._BattleCutInRes = value;
            }
        }

        [ProtoMember(11, IsRequired=true, Name="BookIconRes", DataFormat=DataFormat.Default)]
        public string BookIconRes
        {
            get
            {
                return this._BookIconRes;
            }
            set
            {
                this._BookIconRes = value;
            }
        }
    }

    /// <summary>
    /// Row contract with one string column and nine int columns for initial values. The two PVP
    /// members, 10 and 11, are separate columns from members 6 and 7, so each pair is read and
    /// written on its own.
    /// </summary>
    [ProtoContract(Name="ConfCardProfessionInfo"), Serializable]
    public class ConfCardProfessionInfo : ProtoBuf.IExtensible
    {
        private int _PrimaryKey;
        private int _ProfessionType;
        private string _ProfessionName;
        /// <summary>
        /// Stored as plain ints; this class applies no scaling or range check to them.
        /// </summary>
        private int _InitPropertiesCriticalRate;
        private int _InitPropertiesRangeDamageReduce;
        private int _InitPropertiesMoveSpeedMulti;
        private int _InitPropertiesMoveAnimationSpeedMulti;
        private int _InitAttackSpeedMulti;
        private int _InitHealSpeedMulti;
        /// <summary>
        /// Fields for members 10 and 11. Nothing here derives them from, or falls back to, the
        /// non-PVP fields.
        /// </summary>
        private int _PVPInitPropertiesMoveSpeedMulti;
        private int _PVPInitPropertiesMoveAnimationSpeedMulti;
        /// <summary>
        /// Extension storage for unmapped field numbers, created on demand.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Delegates to the library helper, passing the field by ref so a new extension object is
        /// stored on this instance.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="PrimaryKey")]
        public int PrimaryKey
        {
            get
            {
                return this._PrimaryKey;
            }
            set
            {
                this._PrimaryKey = value;
            }
        }

        [ProtoMember(2, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="ProfessionType")]
        public int ProfessionType
        {
            get
            {
                return this._ProfessionType;
            }
            set
            {
                this._ProfessionType = value;
            }
        }

        /// <summary>
        /// String member declared between two int members. Its wire form is length-delimited,
        /// unlike its varint neighbours.
        /// </summary>
        [ProtoMember(3, DataFormat=DataFormat.Default, IsRequired=true, Name="ProfessionName")]
        public string ProfessionName
        {
            get
            {
                return this._ProfessionName;
            }
            set
            {
                this._ProfessionName = value;
            }
        }

        /// <summary>
        /// Members 4 to 9 are contiguous int varints. A negative value in any of them costs ten
        /// bytes on the wire.
        /// </summary>
        [ProtoMember(4, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="InitPropertiesCriticalRate")]
        public int InitPropertiesCriticalRate
        {
            get
            {
                return this._InitPropertiesCriticalRate;
            }
            set
            {
                this._InitPropertiesCriticalRate = value;
            }
        }

        [ProtoMember(5, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="InitPropertiesRangeDamageReduce")]
        public int InitPropertiesRangeDamageReduce
        {
            get
            {
                return this._InitPropertiesRangeDamageReduce;
            }
            set
            {
                this._InitPropertiesRangeDamageReduce = value;
            }
        }

        [ProtoMember(6, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="InitPropertiesMoveSpeedMulti")]
        public int InitPropertiesMoveSpeedMulti
        {
            get
            {
                return this._InitPropertiesMoveSpeedMulti;
            }
            set
            {
                this._InitPropertiesMoveSpeedMulti = value;
            }
        }

        [ProtoMember(7, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="InitPropertiesMoveAnimationSpeedMulti")]
        public int InitPropertiesMoveAnimationSpeedMulti
        {
            get
            {
                return this._InitPropertiesMoveAnimationSpeedMulti;
            }
            set
            {
                this._InitPropertiesMoveAnimationSpeedMulti = value;
            }
        }

        [ProtoMember(8, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="InitAttackSpeedMulti")]
        public int InitAttackSpeedMulti
        {
            get
            {
                return this._InitAttackSpeedMulti;
            }
            set
            {
                this._InitAttackSpeedMulti = value;
            }
        }

        [ProtoMember(9, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="InitHealSpeedMulti")]
        public int InitHealSpeedMulti
        {
            get
            {
                return this._InitHealSpeedMulti;
            }
            set
            {
                this._InitHealSpeedMulti = value;
            }
        }

        /// <summary>
        /// First of the two PVP members. Numbers 10 and 11 must stay unique within this contract.
        /// </summary>
        [ProtoMember(10, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="PVPInitPropertiesMoveSpeedMulti")]
        public int PVPInitPropertiesMoveSpeedMulti
        {
            get
            {
                return this._PVPInitPropertiesMoveSpeedMulti;
            }
            set
            {
                this._PVPInitPropertiesMoveSpeedMulti = value;
            }
        }

        [ProtoMember(11, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="PVPInitPropertiesMoveAnimationSpeedMulti")]
        public int PVPInitPropertiesMoveAnimationSpeedMulti
        {
            get
            {
                return this._PVPInitPropertiesMoveAnimationSpeedMulti;
            }
            set
            {
                this._PVPInitPropertiesMoveAnimationSpeedMulti = value;
            }
        }
    }

    /// <summary>
    /// Row contract with four int columns, numbered 1 to 4 without gaps.
    /// </summary>
    [ProtoContract(Name="ConfCardSellBasicInfo"), Serializable]
    public class ConfCardSellBasicInfo : ProtoBuf.IExtensible
    {
        private int _PrimaryKey;
        /// <summary>
        /// Like every int field here, it defaults to 0 and is written even when 0.
        /// </summary>
        private int _CardStar;
        private int _BasicLegacyPoint;
        private int _BasicGameMoney;
        /// <summary>
        /// Extension storage for unmapped fields, created lazily.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Passes the field by ref so a new extension object created by the helper persists on this
        /// instance.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="PrimaryKey")]
        public int PrimaryKey
        {
            get
            {
                return this._PrimaryKey;
            }
            set
            {
                this._PrimaryKey = value;
            }
        }

        /// <summary>
        /// Stored as a TwosComplement varint, like the other int columns in this class.
        /// </summary>
        [ProtoMember(2, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="CardStar")]
        public int CardStar
        {
            get
            {
                return this._CardStar;
            }
            set
            {
                this._CardStar = value;
            }
        }

        [ProtoMember(3, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="BasicLegacyPoint")]
        public int BasicLegacyPoint
        {
            get
            {
                return this._BasicLegacyPoint;
            }
            set
            {
                this._BasicLegacyPoint = value;
            }
        }

        [ProtoMember(4, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="BasicGameMoney")]
        public int BasicGameMoney
        {
            get
            {
                return this._BasicGameMoney;
            }
            set
            {
                this._BasicGameMoney = value;
            }
        }
    }

    /// <summary>
    /// Row contract with three int columns, numbered 1 to 3.
    /// </summary>
    [ProtoContract(Name="ConfCardSubStartInfo"), Serializable]
    public class ConfCardSubStartInfo : ProtoBuf.IExtensible
    {
        private int _PrimaryKey;
        private int _CardSubStar;
        private int _SFExpressPoint;
        /// <summary>
        /// Null until the serializer needs somewhere to keep unmapped fields.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Returns the existing extension object, or creates one when createIfMissing is true.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="PrimaryKey")]
        public int PrimaryKey
        {
            get
            {
                return this._PrimaryKey;
            }
            set
            {
                this._PrimaryKey = value;
            }
        }

        [ProtoMember(2, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="CardSubStar")]
        public int CardSubStar
        {
            get
            {
                return this._CardSubStar;
            }
            set
            {
                this._CardSubStar = value;
            }
        }

        /// <summary>
        /// Member 3, the last declared number. Any higher number found in a stream goes to the
        /// extension object.
        /// </summary>
        [ProtoMember(3, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="SFExpressPoint")]
        public int SFExpressPoint
        {
            get
            {
                return this._SFExpressPoint;
            }
            set
            {
                this._SFExpressPoint = value;
            }
        }
    }

    /// <summary>
    /// Row contract with two int columns followed by two string columns.
    /// </summary>
    [ProtoContract(Name="ConfCommonAnimationInfo"), Serializable]
    public class ConfCommonAnimationInfo : ProtoBuf.IExtensible
    {
        private int _PrimaryKey;
        private int _CommonAnimationId;
        private string _CommonAnimationName;
        private string _AnimationRes;
        /// <summary>
        /// Lazily created holder for unmapped field numbers.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Explicit interface implementation shared in form by every contract here; the ref
        /// parameter lets the helper store a newly created object.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="PrimaryKey")]
        public int PrimaryKey
        {
            get
            {
                return this._PrimaryKey;
            }
            set
            {
                this._PrimaryKey = value;
            }
        }

        [ProtoMember(2, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="CommonAnimationId")]
        public int CommonAnimationId
        {
            get
            {
                return this._CommonAnimationId;
            }
            set
            {
                this._CommonAnimationId = value;
            }
        }

        /// <summary>
        /// The two string members, 3 and 4, are length-prefixed UTF-8 on the wire.
        /// </summary>
        [ProtoMember(3, IsRequired=true, Name="CommonAnimationName", DataFormat=DataFormat.Default)]
        public string CommonAnimationName
        {
            get
            {
                return this._CommonAnimationName;
            }
            set
            {
                this._CommonAnimationName = value;
            }
        }

        [ProtoMember(4, IsRequired=true, Name="AnimationRes", DataFormat=DataFormat.Default)]
        public string AnimationRes
        {
            get
            {
                return this._AnimationRes;
            }
            set
            {
                this._AnimationRes = value;
            }
        }
    }

    /// <summary>
    /// Row contract with an int id (member 2), an enum id (member 3) and an int value (member 5).
    /// No member uses number 4. Nothing in this class links member 2 to member 3; each is read and
    /// written independently.
    /// </summary>
    [ProtoContract(Name="ConfConfigableConst"), Serializable]
    public class ConfConfigableConst : ProtoBuf.IExtensible
    {
        private int _PrimaryKey;
        private int _ConfigableConstId;
        /// <summary>
        /// Enum-typed backing field. It defaults to the enum value whose number is 0, whether or
        /// not such a member is named.
        /// </summary>
        private Quaterex.ProjectM.Config.ConfigableConstId _ConfigableConstEnumValue;
        private int _Value;
        /// <summary>
        /// Extension storage; a stream field numbered 4 would land here.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Creates the extension object on demand through the ref parameter.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="PrimaryKey")]
        public int PrimaryKey
        {
            get
            {
                return this._PrimaryKey;
            }
            set
            {
                this._PrimaryKey = value;
            }
        }

        [ProtoMember(2, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="ConfigableConstId")]
        public int ConfigableConstId
        {
            get
            {
                return this._ConfigableConstId;
            }
            set
            {
                this._ConfigableConstId = value;
            }
        }

        /// <summary>
        /// The enum travels as its numeric value in a varint, so renumbering the enum's members
        /// changes what stored data means.
        /// </summary>
        [ProtoMember(3, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="ConfigableConstEnumValue")]
        public Quaterex.ProjectM.Config.ConfigableConstId ConfigableConstEnumValue
        {
            get
            {
                return this._ConfigableConstEnumValue;
            }
            set
            {
                this._ConfigableConstEnumValue = value;
            }
        }

        /// <summary>
        /// Declared as member 5 even though it follows member 3. Only the number matters on the
        /// wire.
        /// </summary>
        [ProtoMember(5, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="Value")]
        public int Value
        {
            get
            {
                return this._Value;
            }
            set
            {
                this._Value = value;
            }
        }
    }

    /// <summary>
    /// Two-column row contract with the same shape as the next class. The two stay separate
    /// contracts with separate names, so data for one does not bind to the other by name.
    /// </summary>
    [ProtoContract(Name="ConfConsumeActiveInfo"), Serializable]
    public class ConfConsumeActiveInfo : ProtoBuf.IExtensible
    {
        private int _PrimaryKey;
        private int _ActiveId;
        /// <summary>
        /// Extension holder, null until needed.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Lazily creates and stores the extension object when asked.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="PrimaryKey")]
        public int PrimaryKey
        {
            get
            {
                return this._PrimaryKey;
            }
            set
            {
                this._PrimaryKey = value;
            }
        }

        /// <summary>
        /// Member 2, written even when 0 because it is IsRequired.
        /// </summary>
        [ProtoMember(2, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="ActiveId")]
        public int ActiveId
        {
            get
            {
                return this._ActiveId;
            }
            set
            {
                this._ActiveId = value;
            }
        }
    }

    /// <summary>
    /// Two-column row contract, member for member identical in layout to the previous class.
    /// </summary>
    [ProtoContract(Name="ConfDailyRechargeActiveInfo"), Serializable]
    public class ConfDailyRechargeActiveInfo : ProtoBuf.IExtensible
    {
        private int _PrimaryKey;
        private int _ActiveId;
        /// <summary>
        /// Null until the serializer stores unmapped fields.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Same delegation as the other contracts; the ref parameter keeps a newly created object
        /// on this instance.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="PrimaryKey")]
        public int PrimaryKey
        {
            get
            {
                return this._PrimaryKey;
            }
            set
            {
                this._PrimaryKey = value;
            }
        }

        [ProtoMember(2, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="ActiveId")]
        public int ActiveId
        {
            get
            {
                return this._ActiveId;
            }
            set
            {
                this._ActiveId = value;
            }
        }
    }

    /// <summary>
    /// Row contract holding three int columns, a string and a repeated reward message. The list is
    /// created with the instance and has no setter. The serializer therefore adds decoded rewards
    /// to it instead of replacing it.
    /// </summary>
    [ProtoContract(Name="ConfDailyTaskBonusBox"), Serializable]
    public class ConfDailyTaskBonusBox : ProtoBuf.IExtensible
    {
        private int _PrimaryKey;
        private int _Index;
        private int _AchieveNum;
        private string _Desc;
        private ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Readonly, so the list reference never changes after construction. Deserializing into an
        /// instance that already holds rewards appends to them; a fresh instance starts empty.
        /// </summary>
        private readonly List<DailyTaskBonusBoxReward> _Reward = new List<DailyTaskBonusBoxReward>();

        /// <summary>
        /// Returns or lazily creates the extension object through the ref parameter.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="PrimaryKey")]
        public int PrimaryKey
        {
            get
            {
                return this._PrimaryKey;
            }
            set
            {
                this._PrimaryKey = value;
            }
        }

        [ProtoMember(2, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="Index")]
        public int Index
        {
            get
            {
                return this._Index;
            }
            set
            {
                this._Index = value;
            }
        }

        [ProtoMember(3, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="AchieveNum")]
        public int AchieveNum
        {
            get
            {
                return this._AchieveNum;
            }
            set
            {
                this._AchieveNum = value;
            }
        }

        /// <summary>
        /// Not IsRequired, so an empty list writes nothing. With DataFormat.Default each reward is
        /// written as its own length-delimited sub-message under number 4, one entry per item.
        /// </summary>
        [ProtoMember(4, DataFormat=DataFormat.Default, Name="Reward")]
        public List<DailyTaskBonusBoxReward> Reward
        {
            get
            {
                return this._Reward;
            }
        }

        /// <summary>
        /// Member 5 follows the list member in number order, although the field is declared before
        /// the list.
        /// </summary>
        [ProtoMember(5, IsRequired=true, Name="Desc", DataFormat=DataFormat.Default)]
        public string Desc
        {
            get
            {
                return this._Desc;
            }
            set
            {
                this._Desc = value;
            }
        }
    }

    /// <summary>
    /// Row contract with int, string and repeated reward columns. The reward list follows the same
    /// get-only, append-on-read pattern as the bonus box class.
    /// </summary>
    [ProtoContract(Name="ConfDailyTaskInfo"), Serializable]
    public class ConfDailyTaskInfo : ProtoBuf.IExtensible
    {
        private int _PrimaryKey;
        private int _Type;
        private int _AchieveNum;
        private string _Title;
        private string _Desc;
        private int _NeedLevel;
        private string _SpriteIcon;
        private ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Created once per instance and never reassigned. Callers modify its contents instead of
        /// swapping the list.
        /// </summary>
        private readonly List<DailyTaskInfoReward> _Reward = new List<DailyTaskInfoReward>();

        /// <summary>
        /// Creates the extension object on demand and stores it in the field passed by ref.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="PrimaryKey")]
        public int PrimaryKey
        {
            get
            {
                return this._PrimaryKey;
            }
            set
            {
                this._PrimaryKey = value;
            }
        }

        [ProtoMember(2, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="Type")]
        public int Type
        {
            get
            {
                return this._Type;
            }
            set
            {
                this._Type = value;
            }
        }

        [ProtoMember(3, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="AchieveNum")]
        public int AchieveNum
        {
            get
            {
                return this._AchieveNum;
            }
            set
            {
                this._AchieveNum = value;
            }
        }

        /// <summary>
        /// Repeated message member 4, placed between member 3 and the string members 5 and 6. An
        /// empty list is omitted from the output.
        /// </summary>
        [ProtoMember(4, DataFormat=DataFormat.Default, Name="Reward")]
        public List<DailyTaskInfoReward> Reward
        {
            get
            {
                return this._Reward;
            }
        }

        [ProtoMember(5, IsRequired=true, Name="Title", DataFormat=DataFormat.Default)]
        public string Title
        {
            get
            {
                return this._Title;
            }
            set
            {
                this._Title = value;
            }
        }

        [ProtoMember(6, IsRequired=true, Name="Desc", DataFormat=DataFormat.Default)]
        public string Desc
        {
            get
            {
                return this._Desc;
            }
            set
            {
                this._Desc = value;
            }
        }

        /// <summary>
        /// Int member 7, placed between the string members 6 and 8.
        /// </summary>
        [ProtoMember(7, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="NeedLevel")]
        public int NeedLevel
        {
            get
            {
                return this._NeedLevel;
            }
            set
            {
                this._NeedLevel = value;
            }
        }

        [ProtoMember(8, IsRequired=true, Name="SpriteIcon", DataFormat=DataFormat.Default)]
        public string SpriteIcon
        {
            get
            {
                return this._SpriteIcon;
            }
            set
            {
                this._SpriteIcon = value;
            }
        }
    }

    /// <summary>
    /// Row contract with an enum group type, string and int columns, and a repeated int list
    /// numbered 9.
    /// </summary>
    [ProtoContract(Name="ConfDaoChangActivityGroupInfo"), Serializable]
    public class ConfDaoChangActivityGroupInfo : ProtoBuf.IExtensible
    {
        private int _PrimaryKey;
        private int _ID;
        /// <summary>
        /// Enum-typed field; it defaults to the value 0 until set.
        /// </summary>
        private DaoChangActivityGroupType _GroupType;
        private string _GroupDesc;
        private string _IconRes;
        private int _IconNum;
        private int _RiseRankPlayerNum;
        private int _ReduceRankPlayerNum;
        private ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Readonly and get-only, so decoded ints are appended to this list. Reading into a reused
        /// instance accumulates values rather than replacing them.
        /// </summary>
        private readonly List<int> _RankRewardDataList = new List<int>();

        /// <summary>
        /// Lazily creates and stores the extension object when createIfMissing is true.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="PrimaryKey")]
        public int PrimaryKey
        {
            get
            {
                return this._PrimaryKey;
            }
            set
            {
                this._PrimaryKey = value;
            }
        }

        [ProtoMember(2, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="ID")]
        public int ID
        {
            get
            {
                return this._ID;
            }
            set
            {
                this._ID = value;
            }
        }

        /// <summary>
        /// The enum is written as its numeric value in a varint.
        /// </summary>
        [ProtoMember(3, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="GroupType")]
        public DaoChangActivityGroupType GroupType
        {
            get
            {
                return this._GroupType;
            }
            set
            {
                this._GroupType = value;
            }
        }

        [ProtoMember(4, IsRequired=true, Name="GroupDesc", DataFormat=DataFormat.Default)]
        public string GroupDesc
        {
            get
            {
                return this._GroupDesc;
            }
            set
            {
                this._GroupDesc = value;
            }
        }

        [ProtoMember(5, IsRequired=true, Name="IconRes", DataFormat=DataFormat.Default)]
        public string IconRes
        {
            get
            {
                return this._IconRes;
            }
            set
            {
                this._IconRes = value;
            }
        }

        [ProtoMember(6, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="IconNum")]
        public int IconNum
        {
            get
            {
                return this._IconNum;
            }
            set
            {
                this._IconNum = value;
            }
        }

        /// <summary>
        /// Members 7 and 8 are independent ints; this class does not relate them to each other or
        /// to the list.
        /// </summary>
        [ProtoMember(7, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="RiseRankPlayerNum")]
        public int RiseRankPlayerNum
        {
            get
            {
                return this._RiseRankPlayerNum;
            }
            set
            {
                this._RiseRankPlayerNum = value;
            }
        }

        [ProtoMember(8, DataFormat=DataFormat.TwosComplement, IsRequired=true, Name="ReduceRankPlayerNum")]
        public int ReduceRankPlayerNum
        {
            get
            {
                return this._ReduceRankPlayerNum;
            }
            set
            {
                this._ReduceRankPlayerNum = value;
            }
        }

        /// <summary>
        /// Not packed and not IsRequired, so each element is written as its own tagged varint. For
        /// example, [3, 7] becomes 0x48 0x03 0x48 0x07, since the key is (9 &lt;&lt; 3) | 0 = 72 =
        /// 0x48. An empty list writes nothing.
        /// </summary>
        [ProtoMember(9, DataFormat=DataFormat.TwosComplement, Name="RankRewardDataList")]
        public List<int> RankRewardDataList
        {
            get
            {
                return this._RankRewardDataList;
            }
        }
    }
}
