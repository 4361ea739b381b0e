/*
 * Represents one pray-point multiplier row for protobuf-net, pairing an ID with a KongfuStar
 * value, a count named Num and the multiplier itself on tags 1 to 5.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfGuildPrayPointMultiInfo")]
	public class ConfGuildPrayPointMultiInfo : global::ProtoBuf.IExtensible
	{

		private int _PrimaryKey;

		private int _ID;

		private int _KongfuStar;

		private int _Num;

		private int _PrayPointMulti;

		/// <summary>
		/// extensionObject stays null until the library asks for it with createIfMissing set to
		/// true.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;

		/// <summary>
		/// PrimaryKey and ID are separate fields on tags 1 and 2, and the class enforces no
		/// relation between them.
		/// </summary>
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

		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"KongfuStar", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int KongfuStar
		{
			get { return _KongfuStar; }
			set { _KongfuStar = value; }
		}

		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"Num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Num
		{
			get { return _Num; }
			set { _Num = value; }
		}

		/// <summary>
		/// Each property passes straight through to its field, so setting a value has no side
		/// effect and no range check.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"PrayPointMulti", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrayPointMulti
		{
			get { return _PrayPointMulti; }
			set { _PrayPointMulti = value; }
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
