/*
 * Holds one row keyed by PrimaryKey with a PlayerLevel value, serialized by protobuf-net on tags 1
 * and 2. Unknown fields are kept so they survive a read followed by a write.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfJuxianzhuangInstanceMonsterLevelInfo")]
	public class ConfJuxianzhuangInstanceMonsterLevelInfo : global::ProtoBuf.IExtensible
	{

		private int _PrimaryKey;

		private int _PlayerLevel;

		private global::ProtoBuf.IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey
		{
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}

		/// <summary>
		/// PlayerLevel is a signed int with no range check. A level of 1 costs one byte on the
		/// wire, and 200 costs two.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"PlayerLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PlayerLevel
		{
			get { return _PlayerLevel; }
			set { _PlayerLevel = value; }
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
