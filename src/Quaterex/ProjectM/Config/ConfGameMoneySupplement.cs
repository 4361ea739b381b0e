/*
 * Carries one game-money supplement row through protobuf-net: a key on tag 1, then the supplement
 * count, its cost, the money gained and a range value, all int32 varints on tags 2 to 5.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfGameMoneySupplement")]
	public class ConfGameMoneySupplement : global::ProtoBuf.IExtensible
	{

		private int _PrimaryKey;

		private int _SupplementCount;

		private int _SupplementCost;

		private int _GameMoneyGet;

		private int _GameMoneyRange;

		private global::ProtoBuf.IExtension extensionObject;

		/// <summary>
		/// IsRequired forces the key to be written even when it is zero, so a row keyed 0 still
		/// carries tag 1 on the wire.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey
		{
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"SupplementCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int SupplementCount
		{
			get { return _SupplementCount; }
			set { _SupplementCount = value; }
		}

		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"SupplementCost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int SupplementCost
		{
			get { return _SupplementCost; }
			set { _SupplementCost = value; }
		}

		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"GameMoneyGet", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int GameMoneyGet
		{
			get { return _GameMoneyGet; }
			set { _GameMoneyGet = value; }
		}

		/// <summary>
		/// The class does no validation of its own. Values such as a negative cost or range are
		/// stored and serialized exactly as given.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"GameMoneyRange", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int GameMoneyRange
		{
			get { return _GameMoneyRange; }
			set { _GameMoneyRange = value; }
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
