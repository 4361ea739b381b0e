/*
 * Defines a protobuf-net contract for an Adventrue level: a primary key and ID at tags 1 and 2, a
 * repeated AdventrueLevelInfoContent list at tag 9, and a required name at tag 10.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Quaterex.ProjectM.Config
{
	[System.Serializable, ProtoContract(Name="ConfAdventrueLevelInfo")]
	public  class ConfAdventrueLevelInfo : IExtensible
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
		/// Getter-only and never null, so deserialization appends each tag-9 message in order, and
		/// an empty list writes nothing. Tags 3 to 8 are unclaimed, so any such fields go to the
		/// extension store.
		/// </summary>
		private readonly List<AdventrueLevelInfoContent> _Content = new List<AdventrueLevelInfoContent>();
		[ProtoMember(9, Name="Content", DataFormat = DataFormat.Default)]
		public List<AdventrueLevelInfoContent> Content
		{
			get { return _Content;}
		}

		private string _Name;
		[ProtoMember(10, IsRequired = true, Name="Name", DataFormat = DataFormat.Default)]
		public string Name
		{
			get { return _Name;}
			set { _Name = value; }
		}

		private ProtoBuf.IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) 
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

	}

}
