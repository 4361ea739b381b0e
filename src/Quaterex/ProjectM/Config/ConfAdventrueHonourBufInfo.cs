/*
 * Defines a protobuf-net contract for an Adventrue honour Buf record under tags 1 to 7. It holds a
 * primary key and ID, a name, a Buf ID, limit and effect description strings, and a NeedHonour
 * integer. All members are required, so each is written even at its default value.
 */
using System;
using ProtoBuf;
namespace Quaterex.ProjectM.Config
{
	[System.Serializable, ProtoContract(Name="ConfAdventrueHonourBufInfo")]
	public  class ConfAdventrueHonourBufInfo : IExtensible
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

		private string _Name;
		[ProtoMember(3, IsRequired = true, Name="Name", DataFormat = DataFormat.Default)]
		public string Name
		{
			get { return _Name;}
			set { _Name = value; }
		}

		/// <summary>
		/// Stored as a number only; nothing in this class looks the ID up.
		/// </summary>
		private int _BufId;
		[ProtoMember(4, IsRequired = true, Name="BufId", DataFormat = DataFormat.TwosComplement)]
		public int BufId
		{
			get { return _BufId;}
			set { _BufId = value; }
		}

		private string _LimitDesc;
		[ProtoMember(5, IsRequired = true, Name="LimitDesc", DataFormat = DataFormat.Default)]
		public string LimitDesc
		{
			get { return _LimitDesc;}
			set { _LimitDesc = value; }
		}

		private string _EffectDesc;
		[ProtoMember(6, IsRequired = true, Name="EffectDesc", DataFormat = DataFormat.Default)]
		public string EffectDesc
		{
			get { return _EffectDesc;}
			set { _EffectDesc = value; }
		}

		/// <summary>
		/// Written as a varint under key (7 &lt;&lt; 3) | 0 = 0x38; a NeedHonour of 1000 takes two
		/// value bytes.
		/// </summary>
		private int _NeedHonour;
		[ProtoMember(7, IsRequired = true, Name="NeedHonour", DataFormat = DataFormat.TwosComplement)]
		public int NeedHonour
		{
			get { return _NeedHonour;}
			set { _NeedHonour = value; }
		}

		/// <summary>
		/// Holds fields at tags 8 and above, or any others unclaimed, so they are written back out.
		/// </summary>
		private ProtoBuf.IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) 
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

	}

}
