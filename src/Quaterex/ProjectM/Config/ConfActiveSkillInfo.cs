/*
 * Defines a protobuf-net contract for one active skill's config, under tags 1 to 34 with no gaps.
 * It holds identifiers, name and description text, a cost, targeting rules, skill powers for
 * normal and PVP use, buff and knockback numbers, a casting mode and a set of effect resource
 * strings. Every member except ParamList is required, so each is written even at its default
 * value. Enum members are written as varints of their integer values, bools as a varint 0 or 1,
 * and strings as length-prefixed UTF-8.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Quaterex.ProjectM.Config
{
	[System.Serializable, ProtoContract(Name="ConfActiveSkillInfo")]
	public  class ConfActiveSkillInfo : IExtensible
	{
		/// <summary>
		/// Tags 1 to 15 fit in a single key byte: PrimaryKey's key is (1 &lt;&lt; 3) | 0 = 0x08,
		/// followed by the varint value.
		/// </summary>
		private int _PrimaryKey;
		[ProtoMember(1, IsRequired = true, Name="PrimaryKey", DataFormat = DataFormat.TwosComplement)]
		public int PrimaryKey
		{
			get { return _PrimaryKey;}
			set { _PrimaryKey = value; }
		}

		private int _ActiveSkillId;
		[ProtoMember(2, IsRequired = true, Name="ActiveSkillId", DataFormat = DataFormat.TwosComplement)]
		public int ActiveSkillId
		{
			get { return _ActiveSkillId;}
			set { _ActiveSkillId = value; }
		}

		/// <summary>
		/// A string key uses wire type 2, so SkillName's key is (3 &lt;&lt; 3) | 2 = 0x1A, followed
		/// by a length and the UTF-8 bytes; a four-letter ASCII name takes six bytes in all.
		/// </summary>
		private string _SkillName;
		[ProtoMember(3, IsRequired = true, Name="SkillName", DataFormat = DataFormat.Default)]
		public string SkillName
		{
			get { return _SkillName;}
			set { _SkillName = value; }
		}

		private string _SkillDesc;
		[ProtoMember(4, IsRequired = true, Name="SkillDesc", DataFormat = DataFormat.Default)]
		public string SkillDesc
		{
			get { return _SkillDesc;}
			set { _SkillDesc = value; }
		}

		/// <summary>
		/// TwosComplement sign-extends negative ints to 64 bits, so a Cost of -1 takes ten varint
		/// bytes while 100 takes one.
		/// </summary>
		private int _Cost;
		[ProtoMember(5, IsRequired = true, Name="Cost", DataFormat = DataFormat.TwosComplement)]
		public int Cost
		{
			get { return _Cost;}
			set { _Cost = value; }
		}

		/// <summary>
		/// Written as the enum's integer value under tag 6; being required, the zero value is
		/// written as well.
		/// </summary>
		private ActiveSkillType _SkillType;
		[ProtoMember(6, IsRequired = true, Name="SkillType", DataFormat = DataFormat.TwosComplement)]
		public ActiveSkillType SkillType
		{
			get { return _SkillType;}
			set { _SkillType = value; }
		}

		/// <summary>
		/// Not packed: each entry is written with its own tag-7 key and varint, so a list of 3
		/// values costs 3 keys. Getter-only, so deserialization appends to this list rather than
		/// replacing it, and an empty list writes nothing.
		/// </summary>
		private readonly List<int> _ParamList = new List<int>();
		[ProtoMember(7, Name="ParamList", DataFormat = DataFormat.TwosComplement)]
		public List<int> ParamList
		{
			get { return _ParamList;}
		}

		private ActiveSkillTargetType _TargetType;
		[ProtoMember(8, IsRequired = true, Name="TargetType", DataFormat = DataFormat.TwosComplement)]
		public ActiveSkillTargetType TargetType
		{
			get { return _TargetType;}
			set { _TargetType = value; }
		}

		/// <summary>
		/// Three separate required ints at tags 9 to 11 rather than a list, so each one appears in
		/// the output even when zero.
		/// </summary>
		private int _TargetParam1;
		[ProtoMember(9, IsRequired = true, Name="TargetParam1", DataFormat = DataFormat.TwosComplement)]
		public int TargetParam1
		{
			get { return _TargetParam1;}
			set { _TargetParam1 = value; }
		}

		private int _TargetParam2;
		[ProtoMember(10, IsRequired = true, Name="TargetParam2", DataFormat = DataFormat.TwosComplement)]
		public int TargetParam2
		{
			get { return _TargetParam2;}
			set { _TargetParam2 = value; }
		}

		private int _TargetParam3;
		[ProtoMember(11, IsRequired = true, Name="TargetParam3", DataFormat = DataFormat.TwosComplement)]
		public int TargetParam3
		{
			get { return _TargetParam3;}
			set { _TargetParam3 = value; }
		}

		/// <summary>
		/// A bool is a varint 0 or 1; because it is required, false still costs two bytes: key
		/// 0x60, then 0x00.
		/// </summary>
		private bool _Target2Friend;
		[ProtoMember(12, IsRequired = true, Name="Target2Friend", DataFormat = DataFormat.Default)]
		public bool Target2Friend
		{
			get { return _Target2Friend;}
			set { _Target2Friend = value; }
		}

		private ActiveSkillTargetSortType _TargetSortType;
		[ProtoMember(13, IsRequired = true, Name="TargetSortType", DataFormat = DataFormat.TwosComplement)]
		public ActiveSkillTargetSortType TargetSortType
		{
			get { return _TargetSortType;}
			set { _TargetSortType = value; }
		}

		private int _TargetCountMax;
		[ProtoMember(14, IsRequired = true, Name="TargetCountMax", DataFormat = DataFormat.TwosComplement)]
		public int TargetCountMax
		{
			get { return _TargetCountMax;}
			set { _TargetCountMax = value; }
		}

		private int _SkillPower;
		[ProtoMember(15, IsRequired = true, Name="SkillPower", DataFormat = DataFormat.TwosComplement)]
		public int SkillPower
		{
			get { return _SkillPower;}
			set { _SkillPower = value; }
		}

		/// <summary>
		/// From tag 16 on, keys need two bytes: (16 &lt;&lt; 3) | 0 = 128, encoded as 0x80 0x01.
		/// </summary>
		private int _PVPSkillPower;
		[ProtoMember(16, IsRequired = true, Name="PVPSkillPower", DataFormat = DataFormat.TwosComplement)]
		public int PVPSkillPower
		{
			get { return _PVPSkillPower;}
			set { _PVPSkillPower = value; }
		}

		private bool _IsInvincibleInCasting;
		[ProtoMember(17, IsRequired = true, Name="IsInvincibleInCasting", DataFormat = DataFormat.Default)]
		public bool IsInvincibleInCasting
		{
			get { return _IsInvincibleInCasting;}
			set { _IsInvincibleInCasting = value; }
		}

		private int _BufId;
		[ProtoMember(18, IsRequired = true, Name="BufId", DataFormat = DataFormat.TwosComplement)]
		public int BufId
		{
			get { return _BufId;}
			set { _BufId = value; }
		}

		private int _BufAttachChance;
		[ProtoMember(19, IsRequired = true, Name="BufAttachChance", DataFormat = DataFormat.TwosComplement)]
		public int BufAttachChance
		{
			get { return _BufAttachChance;}
			set { _BufAttachChance = value; }
		}

		private int _KnockbackDistance;
		[ProtoMember(20, IsRequired = true, Name="KnockbackDistance", DataFormat = DataFormat.TwosComplement)]
		public int KnockbackDistance
		{
			get { return _KnockbackDistance;}
			set { _KnockbackDistance = value; }
		}

		private int _KnockbackLayDownTime;
		[ProtoMember(21, IsRequired = true, Name="KnockbackLayDownTime", DataFormat = DataFormat.TwosComplement)]
		public int KnockbackLayDownTime
		{
			get { return _KnockbackLayDownTime;}
			set { _KnockbackLayDownTime = value; }
		}

		/// <summary>
		/// Stored like the other enum members as a varint of its integer value; a negative
		/// underlying value would take ten bytes.
		/// </summary>
		private FightProcessType _CastingProcessType;
		[ProtoMember(22, IsRequired = true, Name="CastingProcessType", DataFormat = DataFormat.TwosComplement)]
		public FightProcessType CastingProcessType
		{
			get { return _CastingProcessType;}
			set { _CastingProcessType = value; }
		}

		private string _CastingStartEffect;
		[ProtoMember(23, IsRequired = true, Name="CastingStartEffect", DataFormat = DataFormat.Default)]
		public string CastingStartEffect
		{
			get { return _CastingStartEffect;}
			set { _CastingStartEffect = value; }
		}

		private string _CastingStartEffectSlave;
		[ProtoMember(24, IsRequired = true, Name="CastingStartEffectSlave", DataFormat = DataFormat.Default)]
		public string CastingStartEffectSlave
		{
			get { return _CastingStartEffectSlave;}
			set { _CastingStartEffectSlave = value; }
		}

		private int _CastingStartEffectSlaveDelay;
		[ProtoMember(25, IsRequired = true, Name="CastingStartEffectSlaveDelay", DataFormat = DataFormat.TwosComplement)]
		public int CastingStartEffectSlaveDelay
		{
			get { return _CastingStartEffectSlaveDelay;}
			set { _CastingStartEffectSlaveDelay = value; }
		}

		private string _CastingEffect;
		[ProtoMember(26, IsRequired = true, Name="CastingEffect", DataFormat = DataFormat.Default)]
		public string CastingEffect
		{
			get { return _CastingEffect;}
			set { _CastingEffect = value; }
		}

		private bool _IsCastingEffectGlobal;
		[ProtoMember(27, IsRequired = true, Name="IsCastingEffectGlobal", DataFormat = DataFormat.Default)]
		public bool IsCastingEffectGlobal
		{
			get { return _IsCastingEffectGlobal;}
			set { _IsCastingEffectGlobal = value; }
		}

		private string _FallingObjectEffect;
		[ProtoMember(28, IsRequired = true, Name="FallingObjectEffect", DataFormat = DataFormat.Default)]
		public string FallingObjectEffect
		{
			get { return _FallingObjectEffect;}
			set { _FallingObjectEffect = value; }
		}

		private string _OnHitEffect;
		[ProtoMember(29, IsRequired = true, Name="OnHitEffect", DataFormat = DataFormat.Default)]
		public string OnHitEffect
		{
			get { return _OnHitEffect;}
			set { _OnHitEffect = value; }
		}

		private int _FlyObjectId;
		[ProtoMember(30, IsRequired = true, Name="FlyObjectId", DataFormat = DataFormat.TwosComplement)]
		public int FlyObjectId
		{
			get { return _FlyObjectId;}
			set { _FlyObjectId = value; }
		}

		private bool _IsActiveSkill;
		[ProtoMember(31, IsRequired = true, Name="IsActiveSkill", DataFormat = DataFormat.Default)]
		public bool IsActiveSkill
		{
			get { return _IsActiveSkill;}
			set { _IsActiveSkill = value; }
		}

		private bool _IsRangeSkill;
		[ProtoMember(32, IsRequired = true, Name="IsRangeSkill", DataFormat = DataFormat.Default)]
		public bool IsRangeSkill
		{
			get { return _IsRangeSkill;}
			set { _IsRangeSkill = value; }
		}

		/// <summary>
		/// Tags 33 and 34 also need two-byte keys: (33 &lt;&lt; 3) | 2 = 266, written as 0x8A 0x02.
		/// </summary>
		private string _CriticalCastingStartEffect;
		[ProtoMember(33, IsRequired = true, Name="CriticalCastingStartEffect", DataFormat = DataFormat.Default)]
		public string CriticalCastingStartEffect
		{
			get { return _CriticalCastingStartEffect;}
			set { _CriticalCastingStartEffect = value; }
		}

		private string _CriticalCastingOnHitEffect;
		[ProtoMember(34, IsRequired = true, Name="CriticalCastingOnHitEffect", DataFormat = DataFormat.Default)]
		public string CriticalCastingOnHitEffect
		{
			get { return _CriticalCastingOnHitEffect;}
			set { _CriticalCastingOnHitEffect = value; }
		}

		/// <summary>
		/// Keeps fields read during deserialization whose tags no member here claims, so they are
		/// written back on serialization. GetExtensionObject creates the store on first use when
		/// createIfMissing is true.
		/// </summary>
		private ProtoBuf.IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) 
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

	}

}
