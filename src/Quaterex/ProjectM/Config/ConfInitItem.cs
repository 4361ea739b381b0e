/*
 * Holds one initial-item row for protobuf-net: after the key and ID, an ItemType enum, an item id
 * and an unsigned count on tags 3 to 5. Unknown fields are kept aside in the extension object.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfInitItem")]
	public class ConfInitItem : global::ProtoBuf.IExtensible
	{

		private int _PrimaryKey;

		private int _ID;

		private ItemType _ItemType;

		private int _ItemId;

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
		/// ItemType is carried as its numeric enum value, and the class does not check that the
		/// value matches a defined member.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"ItemType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public ItemType ItemType
		{
			get { return _ItemType; }
			set { _ItemType = value; }
		}

		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"ItemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ItemId
		{
			get { return _ItemId; }
			set { _ItemId = value; }
		}

		/// <summary>
		/// A uint count of 4,000,000,000 fits here, but it would wrap to a negative number if cast
		/// to int unchecked.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"ItemNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
