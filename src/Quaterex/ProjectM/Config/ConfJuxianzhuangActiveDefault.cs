/*
 * Holds a single ActiveId under a primary key, serialized by protobuf-net on tags 1 and 2. Fields
 * with other tags are kept in the extension object.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfJuxianzhuangActiveDefault")]
	public class ConfJuxianzhuangActiveDefault : global::ProtoBuf.IExtensible
	{

		private int _PrimaryKey;

		private int _ActiveId;

		private global::ProtoBuf.IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey
		{
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}

		/// <summary>
		/// This class matches ConfJuxianzhuangActiveDynamic field for field with different contract
		/// names. They are distinct types in C#, though their wire layout is the same.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ActiveId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ActiveId
		{
			get { return _ActiveId; }
			set { _ActiveId = value; }
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
