/*
 * Defines protobuf-net data contracts for configuration table rows, so that protobuf bytes can be
 * read into plain objects and written back. Each class pairs private backing fields with public
 * properties. The ProtoMember attribute on each property fixes its wire tag, name and encoding, so
 * tag numbers, not property names, decide which stored bytes land in which member. Every class has
 * an integer PrimaryKey at tag 1 and implements IExtensible, so wire fields it does not declare
 * are kept in its own extension store instead of being dropped. Repeated fields are getter-only
 * lists created with the object, which the serializer fills in place.
 */
namespace Quaterex.ProjectM.Config
{

	[System.Serializable]
	[global::ProtoBuf.ProtoContract(Name = @"ConfPVPRandomDropInfo")]
	public partial class ConfPVPRandomDropInfo : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Backing field for tag 1. Every class in this file declares an int PrimaryKey under this
		/// same tag.
		/// </summary>
		private int _PrimaryKey;
		private int _ID;
		/// <summary>
		/// Store for wire fields whose tags this class does not declare. It stays null until
		/// GetExtensionObject is asked to create it.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// A parameterless constructor lets protobuf-net create the instance before it assigns
		/// members from the stream.
		/// </summary>
		public ConfPVPRandomDropInfo() {}

		/// <summary>
		/// IsRequired makes protobuf-net write this value even when it is 0. TwosComplement uses a
		/// plain varint, so a negative key costs ten bytes on the wire, while small positive keys
		/// cost one or two.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey {
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}
		/// <summary>
		/// Tag 2 is the row's second key. Changing either tag number would make existing data bytes
		/// land in the wrong member or be routed to the extension store.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ID {
			get { return _ID; }
			set { _ID = value; }
		}
		/// <summary>
		/// Explicit IExtensible member. Extensible.GetExtensionObject allocates a store into
		/// extensionObject only when createIfMissing is true and the field is still null; otherwise
		/// it returns whatever is already there, which can be null.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	
	/**
	 * @brief 高级掉落活动掉落极品
	 */
	[System.Serializable]
	[global::ProtoBuf.ProtoContract(Name = @"ConfPVPRandomDropLevelAdvanced")]
	public partial class ConfPVPRandomDropLevelAdvanced : global::ProtoBuf.IExtensible
	{
		private int _PrimaryKey;
		private int _ID;
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// This class has the same two required int members under the same tags as the Base and
		/// Middle variants below. Bytes from one of these tables parse into any of them, so only
		/// the table they are loaded into tells the rows apart.
		/// </summary>
		public ConfPVPRandomDropLevelAdvanced() {}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey {
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}
		/// <summary>
		/// A required ID at tag 2 is written even when it is 0, so a row with ID 0 still carries
		/// both fields on the wire.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ID {
			get { return _ID; }
			set { _ID = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	
	/**
	 * @brief 基本掉落活动掉落极品
	 */
	[System.Serializable]
	[global::ProtoBuf.ProtoContract(Name = @"ConfPVPRandomDropLevelBase")]
	public partial class ConfPVPRandomDropLevelBase : global::ProtoBuf.IExtensible
	{
		private int _PrimaryKey;
		private int _ID;
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Members added to one of the three drop-level classes are not shared with the others;
		/// each class keeps its own tags.
		/// </summary>
		public ConfPVPRandomDropLevelBase() {}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey {
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ID {
			get { return _ID; }
			set { _ID = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	
	/**
	 * @brief 中级掉落活动掉落极品
	 */
	[System.Serializable]
	[global::ProtoBuf.ProtoContract(Name = @"ConfPVPRandomDropLevelMiddle")]
	public partial class ConfPVPRandomDropLevelMiddle : global::ProtoBuf.IExtensible
	{
		private int _PrimaryKey;
		private int _ID;
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Like its two siblings, this class declares no behaviour beyond storage. Being partial,
		/// other declarations of the class can add members, but they must not reuse tags 1 or 2.
		/// </summary>
		public ConfPVPRandomDropLevelMiddle() {}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey {
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ID {
			get { return _ID; }
			set { _ID = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	
	/**
	 * @brief 抽卡礼盒范围
	 */
	[System.Serializable]
	[global::ProtoBuf.ProtoContract(Name = @"ConfRandomBox")]
	public partial class ConfRandomBox : global::ProtoBuf.IExtensible
	{
		private int _PrimaryKey;
		private int _ID;
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Same two-int layout as the drop tables above. The pairing is fixed by tag number, so
		/// renaming ID would not change the stored format.
		/// </summary>
		public ConfRandomBox() {}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey {
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ID {
			get { return _ID; }
			set { _ID = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	
	/**
	 * @brief 稀有抽卡卡池数
	 */
	[System.Serializable]
	[global::ProtoBuf.ProtoContract(Name = @"ConfRareGachaPool")]
	public partial class ConfRareGachaPool : global::ProtoBuf.IExtensible
	{
		private int _PrimaryKey;
		private int _ID;
		/// <summary>
		/// CardId takes the next free tag, 3, after the shared key pair. Any later member needs a
		/// number that this class does not already use.
		/// </summary>
		private int _CardId;
		private global::ProtoBuf.IExtension extensionObject;
		public ConfRareGachaPool() {}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey {
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ID {
			get { return _ID; }
			set { _ID = value; }
		}
		/// <summary>
		/// Each required int here, including CardId, is written as a varint tagged 3 even when it
		/// is 0.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"CardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int CardId {
			get { return _CardId; }
			set { _CardId = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	
	/**
	 * @brief 充值活动活动信息表
	 */
	[System.Serializable]
	[global::ProtoBuf.ProtoContract(Name = @"ConfRechargeActiveInfo")]
	public partial class ConfRechargeActiveInfo : global::ProtoBuf.IExtensible
	{
		private int _PrimaryKey;
		/// <summary>
		/// Tag 2 is named ActiveId here instead of ID. The wire layout is the same as the two-int
		/// classes, so only the property name differs.
		/// </summary>
		private int _ActiveId;
		private global::ProtoBuf.IExtension extensionObject;
		public ConfRechargeActiveInfo() {}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey {
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ActiveId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ActiveId {
			get { return _ActiveId; }
			set { _ActiveId = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	
	/**
	 * @brief 充值活动任务自动生成
	 */
	[System.Serializable]
	[global::ProtoBuf.ProtoContract(Name = @"ConfRechargeActiveRewardInfo")]
	public partial class ConfRechargeActiveRewardInfo : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Another two-int row, structurally the same as ConfRandomBox and the drop-level classes.
		/// </summary>
		private int _PrimaryKey;
		private int _ID;
		private global::ProtoBuf.IExtension extensionObject;
		public ConfRechargeActiveRewardInfo() {}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey {
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ID {
			get { return _ID; }
			set { _ID = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	
	/**
	 * @brief 充值活动活动奖励模板
	 */
	[System.Serializable]
	[global::ProtoBuf.ProtoContract(Name = @"ConfRechargeActiveRewardTemplate")]
	public partial class ConfRechargeActiveRewardTemplate : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Shares the layout of ConfRechargeActiveRewardInfo. The two are kept apart only by class
		/// and contract name.
		/// </summary>
		private int _PrimaryKey;
		private int _ID;
		private global::ProtoBuf.IExtension extensionObject;
		public ConfRechargeActiveRewardTemplate() {}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey {
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ID {
			get { return _ID; }
			set { _ID = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	
	/**
	 * @brief 服务端功能系统杂项表
	 */
	[System.Serializable]
	[global::ProtoBuf.ProtoContract(Name = @"ConfServerFunctionMiscInfo")]
	public partial class ConfServerFunctionMiscInfo : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Same two-int layout under its own contract name; further members would take tag 3
		/// onward.
		/// </summary>
		private int _PrimaryKey;
		private int _ID;
		private global::ProtoBuf.IExtension extensionObject;
		public ConfServerFunctionMiscInfo() {}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey {
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ID {
			get { return _ID; }
			set { _ID = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	
	/**
	 * @brief SF急速送达任务信息表
	 */
	[System.Serializable]
	[global::ProtoBuf.ProtoContract(Name = @"ConfSFExpressTaskInfo")]
	public partial class ConfSFExpressTaskInfo : global::ProtoBuf.IExtensible
	{
		private int _PrimaryKey;
		private int _ID;
		/// <summary>
		/// Enum fields are written as the integer value of the enum member. The numbers assigned in
		/// SFExpressTaskType therefore form part of the stored format, and renumbering them changes
		/// how existing data reads.
		/// </summary>
		private SFExpressTaskType _TaskType;
		private int _TaskParam;
		private SFExpressTimeType _TimeType;
		private int _Time;
		private int _SubStarNeed1;
		private int _SubStarNeed2;
		/// <summary>
		/// The list is readonly and created with the object, so Reward1 is never null. It has no
		/// setter, so protobuf-net appends each decoded element to this instance; deserializing
		/// into an existing object adds to what is already there.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _Reward1 = new global::System.Collections.Generic.List<int>();
		private readonly global::System.Collections.Generic.List<int> _Reward2 = new global::System.Collections.Generic.List<int>();
		private readonly global::System.Collections.Generic.List<int> _Reward3 = new global::System.Collections.Generic.List<int>();
		private string _Name;
		private string _Desc;
		private string _ConditionDesc;
		private string _ResultDesc1;
		private string _ResultDesc2;
		private string _ResultDesc3;
		private string _HeadIconPath;
		/// <summary>
		/// Each element of this list is a nested SFExpressTaskInfoRewardItemList message, written
		/// as its own length-delimited entry under tag 18.
		/// </summary>
		private readonly global::System.Collections.Generic.List<SFExpressTaskInfoRewardItemList> _RewardItemList = new global::System.Collections.Generic.List<SFExpressTaskInfoRewardItemList>();
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// The lists are built by the field initializers before this constructor body runs, so a
		/// freshly constructed row holds three empty reward lists and an empty item list.
		/// </summary>
		public ConfSFExpressTaskInfo() {}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey {
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ID {
			get { return _ID; }
			set { _ID = value; }
		}
		/// <summary>
		/// TaskType is required, so its enum value is written even when it is the member numbered
		/// 0.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"TaskType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public SFExpressTaskType TaskType {
			get { return _TaskType; }
			set { _TaskType = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"TaskParam", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int TaskParam {
			get { return _TaskParam; }
			set { _TaskParam = value; }
		}
		/// <summary>
		/// TimeType uses its own enum type, separate from TaskType, although both use the same
		/// varint encoding.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"TimeType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public SFExpressTimeType TimeType {
			get { return _TimeType; }
			set { _TimeType = value; }
		}
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"Time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Time {
			get { return _Time; }
			set { _Time = value; }
		}
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"SubStarNeed1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int SubStarNeed1 {
			get { return _SubStarNeed1; }
			set { _SubStarNeed1 = value; }
		}
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"SubStarNeed2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int SubStarNeed2 {
			get { return _SubStarNeed2; }
			set { _SubStarNeed2 = value; }
		}
		/// <summary>
		/// This repeated member has no IsRequired and no packing. Each int is written with its own
		/// tag-9 header, and an empty list writes nothing at all. For example, [5, 7] becomes two
		/// separate tag-9 entries.
		/// </summary>
		[global::ProtoBuf.ProtoMember(9, Name = @"Reward1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> Reward1
		{
			get { return _Reward1; }
		}

		/// <summary>
		/// Reward2 follows the same repeated, unpacked encoding as Reward1, under tag 10.
		/// </summary>
		[global::ProtoBuf.ProtoMember(10, Name = @"Reward2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> Reward2
		{
			get { return _Reward2; }
		}

		/// <summary>
		/// Reward3 uses tag 11. The next member jumps to tag 15, so new members must choose numbers
		/// that none of the existing members use.
		/// </summary>
		[global::ProtoBuf.ProtoMember(11, Name = @"Reward3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> Reward3
		{
			get { return _Reward3; }
		}

		/// <summary>
		/// Strings use DataFormat.Default, which writes them as length-prefixed UTF-8. Because this
		/// one is required, an empty name is still written as a zero-length entry.
		/// </summary>
		[global::ProtoBuf.ProtoMember(15, IsRequired = true, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Name {
			get { return _Name; }
			set { _Name = value; }
		}
		[global::ProtoBuf.ProtoMember(16, IsRequired = true, Name = @"Desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Desc {
			get { return _Desc; }
			set { _Desc = value; }
		}
		[global::ProtoBuf.ProtoMember(17, IsRequired = true, Name = @"ConditionDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string ConditionDesc {
			get { return _ConditionDesc; }
			set { _ConditionDesc = value; }
		}
		/// <summary>
		/// RewardItemList is declared between ConditionDesc and ResultDesc1 here, although its
		/// backing field comes last. protobuf-net writes members in tag order, so it appears on the
		/// wire between tags 17 and 19.
		/// </summary>
		[global::ProtoBuf.ProtoMember(18, Name = @"RewardItemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<SFExpressTaskInfoRewardItemList> RewardItemList
		{
			get { return _RewardItemList; }
		}

		/// <summary>
		/// ResultDesc1 to ResultDesc3 follow the three reward lists by index, but nothing in this
		/// class enforces that pairing.
		/// </summary>
		[global::ProtoBuf.ProtoMember(19, IsRequired = true, Name = @"ResultDesc1", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string ResultDesc1 {
			get { return _ResultDesc1; }
			set { _ResultDesc1 = value; }
		}
		[global::ProtoBuf.ProtoMember(20, IsRequired = true, Name = @"ResultDesc2", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string ResultDesc2 {
			get { return _ResultDesc2; }
			set { _ResultDesc2 = value; }
		}
		[global::ProtoBuf.ProtoMember(21, IsRequired = true, Name = @"ResultDesc3", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string ResultDesc3 {
			get { return _ResultDesc3; }
			set { _ResultDesc3 = value; }
		}
		/// <summary>
		/// HeadIconPath is stored as an ordinary string field; the class itself does not check its
		/// content.
		/// </summary>
		[global::ProtoBuf.ProtoMember(22, IsRequired = true, Name = @"HeadIconPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string HeadIconPath {
			get { return _HeadIconPath; }
			set { _HeadIconPath = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	
	/**
	 * @brief 短期充值活动活动信息表
	 */
	[System.Serializable]
	[global::ProtoBuf.ProtoContract(Name = @"ConfShortTermRechargeActiveInfo")]
	public partial class ConfShortTermRechargeActiveInfo : global::ProtoBuf.IExtensible
	{
		private int _PrimaryKey;
		/// <summary>
		/// Has the same tags and types as ConfRechargeActiveInfo, so bytes written for one parse as
		/// the other.
		/// </summary>
		private int _ActiveId;
		private global::ProtoBuf.IExtension extensionObject;
		public ConfShortTermRechargeActiveInfo() {}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey {
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ActiveId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ActiveId {
			get { return _ActiveId; }
			set { _ActiveId = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	
	/**
	 * @brief 签到信息表
	 */
	[System.Serializable]
	[global::ProtoBuf.ProtoContract(Name = @"ConfSignInInfo")]
	public partial class ConfSignInInfo : global::ProtoBuf.IExtensible
	{
		private int _PrimaryKey;
		private int _Day;
		/// <summary>
		/// Content is a getter-only list of SignInInfoContent messages. Like the lists above, it is
		/// filled in place and is empty, not null, when the data has no tag-3 entries.
		/// </summary>
		private readonly global::System.Collections.Generic.List<SignInInfoContent> _Content = new global::System.Collections.Generic.List<SignInInfoContent>();
		/// <summary>
		/// A bool backing field defaults to false, so an object built in code and never assigned
		/// still serializes as false.
		/// </summary>
		private bool _IsPreciousGift;
		private global::ProtoBuf.IExtension extensionObject;
		public ConfSignInInfo() {}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey {
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Day", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Day {
			get { return _Day; }
			set { _Day = value; }
		}
		[global::ProtoBuf.ProtoMember(3, Name = @"Content", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<SignInInfoContent> Content
		{
			get { return _Content; }
		}

		/// <summary>
		/// A bool with DataFormat.Default is written as a varint of 0 or 1. Because it is required,
		/// false is written explicitly rather than left out.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"IsPreciousGift", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool IsPreciousGift {
			get { return _IsPreciousGift; }
			set { _IsPreciousGift = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	
	[System.Serializable]
	[global::ProtoBuf.ProtoContract(Name = @"ConfSoundPathTable")]
	public partial class ConfSoundPathTable : global::ProtoBuf.IExtensible
	{
		private int _PrimaryKey;
		/// <summary>
		/// Holds an integer identifier at tag 2 alongside a string identifier at tag 3. Both are
		/// required, so each row carries both forms.
		/// </summary>
		private int _SoundIntId;
		private string _SoundId;
		private string _Value;
		private global::ProtoBuf.IExtension extensionObject;
		public ConfSoundPathTable() {}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey {
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"SoundIntId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int SoundIntId {
			get { return _SoundIntId; }
			set { _SoundIntId = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"SoundId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string SoundId {
			get { return _SoundId; }
			set { _SoundId = value; }
		}
		/// <summary>
		/// Value is a required string at tag 4. The layout of tags 1 to 4 here matches
		/// ConfStringTable exactly, so the two formats are interchangeable on the wire.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"Value", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Value {
			get { return _Value; }
			set { _Value = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	
	/**
	 * @brief 静态置顶邮件
	 */
	[System.Serializable]
	[global::ProtoBuf.ProtoContract(Name = @"ConfStaticBox")]
	public partial class ConfStaticBox : global::ProtoBuf.IExtensible
	{
		private int _PrimaryKey;
		private int _ID;
		/// <summary>
		/// Like the other collections, Content is a readonly list that deserialization fills in
		/// place. An entry with no content yields an empty list.
		/// </summary>
		private readonly global::System.Collections.Generic.List<StaticBoxContent> _Content = new global::System.Collections.Generic.List<StaticBoxContent>();
		private global::ProtoBuf.IExtension extensionObject;
		public ConfStaticBox() {}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey {
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ID {
			get { return _ID; }
			set { _ID = value; }
		}
		[global::ProtoBuf.ProtoMember(3, Name = @"Content", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<StaticBoxContent> Content
		{
			get { return _Content; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	
	/**
	 * @brief 固定故事
	 */
	[System.Serializable]
	[global::ProtoBuf.ProtoContract(Name = @"ConfStoryBoard")]
	public partial class ConfStoryBoard : global::ProtoBuf.IExtensible
	{
		private int _PrimaryKey;
		/// <summary>
		/// StoryBoardId is kept separately from PrimaryKey, so several rows can share one
		/// StoryBoardId while keeping distinct primary keys.
		/// </summary>
		private int _StoryBoardId;
		private string _IconSpriteInfo;
		private string _Name;
		/// <summary>
		/// Side is a plain bool flag at tag 5, encoded as 0 or 1 and always written because it is
		/// required.
		/// </summary>
		private bool _Side;
		private string _Line;
		/// <summary>
		/// StoryEndFlag is the last member, at tag 7. New members would need tag 8 or above.
		/// </summary>
		private bool _StoryEndFlag;
		private global::ProtoBuf.IExtension extensionObject;
		public ConfStoryBoard() {}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey {
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"StoryBoardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int StoryBoardId {
			get { return _StoryBoardId; }
			set { _StoryBoardId = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"IconSpriteInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string IconSpriteInfo {
			get { return _IconSpriteInfo; }
			set { _IconSpriteInfo = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Name {
			get { return _Name; }
			set { _Name = value; }
		}
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"Side", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool Side {
			get { return _Side; }
			set { _Side = value; }
		}
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"Line", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Line {
			get { return _Line; }
			set { _Line = value; }
		}
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"StoryEndFlag", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool StoryEndFlag {
			get { return _StoryEndFlag; }
			set { _StoryEndFlag = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	
	/**
	 * @brief 活力精力补充花费价格表
	 */
	[System.Serializable]
	[global::ProtoBuf.ProtoContract(Name = @"ConfStrengthEnergySupplement")]
	public partial class ConfStrengthEnergySupplement : global::ProtoBuf.IExtensible
	{
		private int _PrimaryKey;
		/// <summary>
		/// SupplementCount, StrengthSupplementCost and EnergySupplementCost are three required ints
		/// at tags 2 to 4. Zero costs are still written, so a zero value in the data is explicit
		/// and not an absent field.
		/// </summary>
		private int _SupplementCount;
		private int _StrengthSupplementCost;
		private int _EnergySupplementCost;
		private global::ProtoBuf.IExtension extensionObject;
		public ConfStrengthEnergySupplement() {}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey {
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"SupplementCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int SupplementCount {
			get { return _SupplementCount; }
			set { _SupplementCount = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"StrengthSupplementCost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int StrengthSupplementCost {
			get { return _StrengthSupplementCost; }
			set { _StrengthSupplementCost = value; }
		}
		/// <summary>
		/// A negative cost would still encode and decode correctly, but as a ten-byte varint, since
		/// TwosComplement does not zigzag.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"EnergySupplementCost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int EnergySupplementCost {
			get { return _EnergySupplementCost; }
			set { _EnergySupplementCost = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
  
	
	/**
	 * @brief 客户端全局长字符串table表
	 */
	[System.Serializable]
	[global::ProtoBuf.ProtoContract(Name = @"ConfStringTable")]
	public partial class ConfStringTable : global::ProtoBuf.IExtensible
	{
		private int _PrimaryKey;
		/// <summary>
		/// StringIntId at tag 2 and StringId at tag 3 give two keys for one row, in the same order
		/// and with the same types as ConfSoundPathTable.
		/// </summary>
		private int _StringIntId;
		private string _StringId;
		private string _Value;
		private global::ProtoBuf.IExtension extensionObject;
		public ConfStringTable() {}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey {
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"StringIntId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int StringIntId {
			get { return _StringIntId; }
			set { _StringIntId = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"StringId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string StringId {
			get { return _StringId; }
			set { _StringId = value; }
		}
		/// <summary>
		/// Value is a length-prefixed UTF-8 string. Its length is bounded only by what the
		/// serializer accepts, so long text needs no special handling here.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"Value", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Value {
			get { return _Value; }
			set { _Value = value; }
		}
		/// <summary>
		/// The same extension hook as every other class here: it keeps fields with unknown tags so
		/// they survive a read followed by a write.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
