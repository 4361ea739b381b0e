/*
 * Holds one initial-card row: a card id with an int Location and SlotIndex, all int32 varints on
 * protobuf tags 1 to 5. An extension store holds any fields this class does not declare.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfInitCard")]
	public class ConfInitCard : global::ProtoBuf.IExtensible
	{

		private int _PrimaryKey;

		private int _ID;

		private int _CardId;

		private int _Location;

		private int _SlotIndex;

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

		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"CardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int CardId
		{
			get { return _CardId; }
			set { _CardId = value; }
		}

		/// <summary>
		/// Location and SlotIndex are plain ints with no bounds enforced here, so a slot index
		/// beyond any real slot count is stored as given.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"Location", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Location
		{
			get { return _Location; }
			set { _Location = value; }
		}

		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"SlotIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int SlotIndex
		{
			get { return _SlotIndex; }
			set { _SlotIndex = value; }
		}

		/// <summary>
		/// The method is implemented explicitly, so it is reachable only through an IExtensible
		/// reference, which is how protobuf-net calls it.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
