/*
 * Defines one guild shop entry for protobuf-net: the currency and price that buy it, and the item
 * type, id and count the buyer receives, on tags 1 to 7. The currency and item kinds use the
 * CurrencyType and ItemType enums.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfGuildShop")]
	public class ConfGuildShop : global::ProtoBuf.IExtensible
	{

		private int _PrimaryKey;

		private int _ID;

		private CurrencyType _CurrencyType;

		private int _CurrencyPrice;

		private ItemType _ItemType;

		private int _ItemId;

		/// <summary>
		/// ItemNum is unsigned, so a count cannot go negative. A count of 0 is allowed and is still
		/// written because the member is required.
		/// </summary>
		private uint _ItemNum;

		private global::ProtoBuf.IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey
		{
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ID
		{
			get { return _ID; }
			set { _ID = value; }
		}

		/// <summary>
		/// The enum is sent as its numeric value in a varint. Renumbering CurrencyType members
		/// therefore changes what stored data decodes to.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"CurrencyType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public CurrencyType CurrencyType
		{
			get { return _CurrencyType; }
			set { _CurrencyType = value; }
		}

		/// <summary>
		/// CurrencyPrice is a signed int and is not checked against zero or negative values here.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"CurrencyPrice", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int CurrencyPrice
		{
			get { return _CurrencyPrice; }
			set { _CurrencyPrice = value; }
		}

		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"ItemType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public ItemType ItemType
		{
			get { return _ItemType; }
			set { _ItemType = value; }
		}

		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"ItemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ItemId
		{
			get { return _ItemId; }
			set { _ItemId = value; }
		}

		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"ItemNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint ItemNum
		{
			get { return _ItemNum; }
			set { _ItemNum = value; }
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
