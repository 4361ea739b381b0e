/*
 * Describes one item definition for protobuf-net with fourteen required fields on tags 1 to 14.
 * They cover identity, name, star level, a use-function enum with its needed item and parameter, a
 * sell price, icon and text strings, a sort key and a boolean flag. Strings travel as
 * length-prefixed UTF-8 and the flag as a one-byte varint. The class only stores these values and
 * computes nothing from them.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfItem")]
	public class ConfItem : global::ProtoBuf.IExtensible
	{

		private int _PrimaryKey;

		private int _ID;

		private string _Name;

		private int _Star;

		/// <summary>
		/// UseFunId is typed as ItemUseFunctionType despite its name, and its numeric value is what
		/// goes to tag 5.
		/// </summary>
		private ItemUseFunctionType _UseFunId;

		private int _NeedItemId;

		private int _UseParam;

		private int _SellPrice;

		private string _Icon;

		private string _DetailDesc;

		private string _BriefDesc;

		private int _SortId;

		private string _UseSuccessDesc;

		private bool _DropDesc;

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

		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"Star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Star
		{
			get { return _Star; }
			set { _Star = value; }
		}

		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"UseFunId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public ItemUseFunctionType UseFunId
		{
			get { return _UseFunId; }
			set { _UseFunId = value; }
		}

		/// <summary>
		/// NeedItemId and UseParam are raw ints stored next to UseFunId, and nothing here links
		/// them together.
		/// </summary>
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"NeedItemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int NeedItemId
		{
			get { return _NeedItemId; }
			set { _NeedItemId = value; }
		}

		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"UseParam", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int UseParam
		{
			get { return _UseParam; }
			set { _UseParam = value; }
		}

		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"SellPrice", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int SellPrice
		{
			get { return _SellPrice; }
			set { _SellPrice = value; }
		}

		/// <summary>
		/// Icon, DetailDesc, BriefDesc and UseSuccessDesc hold strings of any length, including
		/// empty ones. The length prefix on the wire grows with the string, so a 200-byte string,
		/// for example, needs a two-byte prefix.
		/// </summary>
		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"Icon", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Icon
		{
			get { return _Icon; }
			set { _Icon = value; }
		}

		[global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"DetailDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string DetailDesc
		{
			get { return _DetailDesc; }
			set { _DetailDesc = value; }
		}

		[global::ProtoBuf.ProtoMember(11, IsRequired = true, Name = @"BriefDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string BriefDesc
		{
			get { return _BriefDesc; }
			set { _BriefDesc = value; }
		}

		/// <summary>
		/// SortId is only a number for ordering, and the class does not sort or compare items
		/// itself.
		/// </summary>
		[global::ProtoBuf.ProtoMember(12, IsRequired = true, Name = @"SortId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int SortId
		{
			get { return _SortId; }
			set { _SortId = value; }
		}

		[global::ProtoBuf.ProtoMember(13, IsRequired = true, Name = @"UseSuccessDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string UseSuccessDesc
		{
			get { return _UseSuccessDesc; }
			set { _UseSuccessDesc = value; }
		}

		/// <summary>
		/// DropDesc is a bool although its name reads like text. With DataFormat.Default it is
		/// written as varint 0 or 1, and because it is required, false is still written.
		/// </summary>
		[global::ProtoBuf.ProtoMember(14, IsRequired = true, Name = @"DropDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool DropDesc
		{
			get { return _DropDesc; }
			set { _DropDesc = value; }
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
