/*
 * Maps one gacha pool entry, which links an ID to a card id, onto protobuf tags 1 to 3. The
 * extension object keeps any other fields met while reading.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfGachaPool")]
	public class ConfGachaPool : global::ProtoBuf.IExtensible
	{

		private int _PrimaryKey;

		private int _ID;

		private int _CardId;

		private global::ProtoBuf.IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey
		{
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}

		/// <summary>
		/// The tag number, not the property name, identifies the field on the wire. Renaming ID is
		/// harmless, but changing 2 breaks existing data.
		/// </summary>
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

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
