/*
 * Describes one gacha configuration row for protobuf-net: a type code, a display name, the item
 * and gold costs of a draw, and two integers that govern free draws, bound to tags 1 through 7 in
 * order. Every member is marked required, so serialization writes it even when it holds zero or
 * its default.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfGachaInfo")]
	public class ConfGachaInfo : global::ProtoBuf.IExtensible
	{

		private int _PrimaryKey;

		private int _Type;

		private string _Name;

		private int _NeedItemId;

		private int _NeedGold;

		private int _FreeDrawInterval;

		private int _FreeDrawMax;

		private global::ProtoBuf.IExtension extensionObject;

		/// <summary>
		/// TwosComplement encodes ints as plain varints. A negative value such as -1 therefore
		/// takes ten bytes on the wire rather than one.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey
		{
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Type
		{
			get { return _Type; }
			set { _Type = value; }
		}

		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"NeedItemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int NeedItemId
		{
			get { return _NeedItemId; }
			set { _NeedItemId = value; }
		}

		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"NeedGold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int NeedGold
		{
			get { return _NeedGold; }
			set { _NeedGold = value; }
		}

		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"FreeDrawInterval", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int FreeDrawInterval
		{
			get { return _FreeDrawInterval; }
			set { _FreeDrawInterval = value; }
		}

		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"FreeDrawMax", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int FreeDrawMax
		{
			get { return _FreeDrawMax; }
			set { _FreeDrawMax = value; }
		}

		/// <summary>
		/// Tags read from the stream that match no property are kept in extensionObject through
		/// this call, and that object is created lazily.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
