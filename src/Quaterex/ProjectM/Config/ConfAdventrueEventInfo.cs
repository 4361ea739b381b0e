/*
 * Defines a protobuf-net contract for an Adventrue event record. It holds two required integers,
 * an AdventrueEventType enum, and required strings for a reward Buf description, name,
 * description, icon and five battle and final result resource names. Tags run 1 to 3, 6 and 8 to
 * 15. No member claims tags 4, 5 or 7, so fields under those numbers in incoming data are kept in
 * the extension store rather than dropped.
 */
using System;
using ProtoBuf;
namespace Quaterex.ProjectM.Config
{
	[System.Serializable, ProtoContract(Name="ConfAdventrueEventInfo")]
	public  class ConfAdventrueEventInfo : IExtensible
	{
		private int _PrimaryKey;
		[ProtoMember(1, IsRequired = true, Name="PrimaryKey", DataFormat = DataFormat.TwosComplement)]
		public int PrimaryKey
		{
			get { return _PrimaryKey;}
			set { _PrimaryKey = value; }
		}

		private int _ID;
		[ProtoMember(2, IsRequired = true, Name="ID", DataFormat = DataFormat.TwosComplement)]
		public int ID
		{
			get { return _ID;}
			set { _ID = value; }
		}

		/// <summary>
		/// Stored as a varint of the enum's integer value; because it is required, the zero value
		/// is written too.
		/// </summary>
		private AdventrueEventType _EventType;
		[ProtoMember(3, IsRequired = true, Name="EventType", DataFormat = DataFormat.TwosComplement)]
		public AdventrueEventType EventType
		{
			get { return _EventType;}
			set { _EventType = value; }
		}

		/// <summary>
		/// Tag 6 follows tag 3 here. Tags are matched by number, not by member order, so the gap
		/// does not change how the remaining members decode.
		/// </summary>
		private string _RewardBufDesc;
		[ProtoMember(6, IsRequired = true, Name="RewardBufDesc", DataFormat = DataFormat.Default)]
		public string RewardBufDesc
		{
			get { return _RewardBufDesc;}
			set { _RewardBufDesc = value; }
		}

		private string _Name;
		[ProtoMember(8, IsRequired = true, Name="Name", DataFormat = DataFormat.Default)]
		public string Name
		{
			get { return _Name;}
			set { _Name = value; }
		}

		private string _Desc;
		[ProtoMember(9, IsRequired = true, Name="Desc", DataFormat = DataFormat.Default)]
		public string Desc
		{
			get { return _Desc;}
			set { _Desc = value; }
		}

		private string _Icon;
		[ProtoMember(10, IsRequired = true, Name="Icon", DataFormat = DataFormat.Default)]
		public string Icon
		{
			get { return _Icon;}
			set { _Icon = value; }
		}

		/// <summary>
		/// The five resources at tags 11 to 15 are independent strings, each written with its own
		/// key; BattleStandByRes's key is (11 &lt;&lt; 3) | 2 = 0x5A.
		/// </summary>
		private string _BattleStandByRes;
		[ProtoMember(11, IsRequired = true, Name="BattleStandByRes", DataFormat = DataFormat.Default)]
		public string BattleStandByRes
		{
			get { return _BattleStandByRes;}
			set { _BattleStandByRes = value; }
		}

		private string _BattleVictoryRes;
		[ProtoMember(12, IsRequired = true, Name="BattleVictoryRes", DataFormat = DataFormat.Default)]
		public string BattleVictoryRes
		{
			get { return _BattleVictoryRes;}
			set { _BattleVictoryRes = value; }
		}

		private string _BattleFailRes;
		[ProtoMember(13, IsRequired = true, Name="BattleFailRes", DataFormat = DataFormat.Default)]
		public string BattleFailRes
		{
			get { return _BattleFailRes;}
			set { _BattleFailRes = value; }
		}

		private string _FinalVictoryRes;
		[ProtoMember(14, IsRequired = true, Name="FinalVictoryRes", DataFormat = DataFormat.Default)]
		public string FinalVictoryRes
		{
			get { return _FinalVictoryRes;}
			set { _FinalVictoryRes = value; }
		}

		private string _FinalFailRes;
		[ProtoMember(15, IsRequired = true, Name="FinalFailRes", DataFormat = DataFormat.Default)]
		public string FinalFailRes
		{
			get { return _FinalFailRes;}
			set { _FinalFailRes = value; }
		}

		/// <summary>
		/// Receives any fields at unclaimed tags, including 4, 5 and 7, and writes them back when
		/// the object is serialized again.
		/// </summary>
		private ProtoBuf.IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) 
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

	}

}
