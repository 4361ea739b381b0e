/*
 * Holds one row of flying-object configuration as a protobuf-net contract: a key, an id, a
 * resource string, a speed and a collision radius on wire tags 1, 2, 4, 5 and 6. Fields with tags
 * the class does not declare are kept in an extension object, so a read followed by a write does
 * not drop them.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfFlyObjectInfo")]
	public class ConfFlyObjectInfo : global::ProtoBuf.IExtensible
	{

		private int _PrimaryKey;

		private int _FlyObjectId;

		private string _FlyObjectResource;

		private int _Speed;

		private int _CollisionRadius;

		private global::ProtoBuf.IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey
		{
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"FlyObjectId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int FlyObjectId
		{
			get { return _FlyObjectId; }
			set { _FlyObjectId = value; }
		}

		/// <summary>
		/// Tag 3 is not declared here. A field 3 in incoming data is therefore not bound to any
		/// property and goes into the extension object instead.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"FlyObjectResource", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string FlyObjectResource
		{
			get { return _FlyObjectResource; }
			set { _FlyObjectResource = value; }
		}

		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"Speed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Speed
		{
			get { return _Speed; }
			set { _Speed = value; }
		}

		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"CollisionRadius", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int CollisionRadius
		{
			get { return _CollisionRadius; }
			set { _CollisionRadius = value; }
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			// Passing the field by ref lets the library create the store on first demand when
			// createIfMissing is true. With false it returns null if nothing has been stored yet.
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
