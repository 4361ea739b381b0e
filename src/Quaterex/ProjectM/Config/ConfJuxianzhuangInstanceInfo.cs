/*
 * Maps one instance row, an InstanceId with a display name, onto protobuf tags 1 to 3 for
 * protobuf-net. Any extra fields are kept in the extension object.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfJuxianzhuangInstanceInfo")]
	public class ConfJuxianzhuangInstanceInfo : global::ProtoBuf.IExtensible
	{

		private int _PrimaryKey;

		private int _InstanceId;

		private string _Name;

		private global::ProtoBuf.IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey
		{
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"InstanceId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int InstanceId
		{
			get { return _InstanceId; }
			set { _InstanceId = value; }
		}

		/// <summary>
		/// Name is written as length-prefixed UTF-8, so its prefix counts bytes rather than
		/// characters. Three CJK characters, for example, take nine bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
