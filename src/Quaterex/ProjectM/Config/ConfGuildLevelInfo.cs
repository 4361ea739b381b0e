/*
 * Describes one guild level for protobuf-net: the experience to the next level, the member cap,
 * the shop item count and a pray-point multiplier, on tags 1 to 6. Two fields are unsigned and the
 * rest are signed int32.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfGuildLevelInfo")]
	public class ConfGuildLevelInfo : global::ProtoBuf.IExtensible
	{

		private int _PrimaryKey;

		private int _Level;

		/// <summary>
		/// LevelUpExp is a uint, so values up to 4,294,967,295 fit. On the wire it is a plain
		/// varint, so 300, for example, takes two bytes.
		/// </summary>
		private uint _LevelUpExp;

		/// <summary>
		/// MemberMax is also unsigned and cannot hold a negative cap. In C#, comparing it with an
		/// int count promotes both sides to long.
		/// </summary>
		private uint _MemberMax;

		private int _GuildShopItemCount;

		private int _GuildPrayPointMulti;

		private global::ProtoBuf.IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey
		{
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Level
		{
			get { return _Level; }
			set { _Level = value; }
		}

		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"LevelUpExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint LevelUpExp
		{
			get { return _LevelUpExp; }
			set { _LevelUpExp = value; }
		}

		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"MemberMax", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint MemberMax
		{
			get { return _MemberMax; }
			set { _MemberMax = value; }
		}

		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"GuildShopItemCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int GuildShopItemCount
		{
			get { return _GuildShopItemCount; }
			set { _GuildShopItemCount = value; }
		}

		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"GuildPrayPointMulti", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int GuildPrayPointMulti
		{
			get { return _GuildPrayPointMulti; }
			set { _GuildPrayPointMulti = value; }
		}

		/// <summary>
		/// The explicit interface implementation keeps extension access off the public surface, so
		/// callers reach it only through IExtensible.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
