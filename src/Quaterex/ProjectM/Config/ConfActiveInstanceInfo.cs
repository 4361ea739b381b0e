/*
 * Defines a protobuf-net contract for an instance record: two required integers, two required
 * strings and a repeated list of ActiveInstanceInfoSortLevelList messages. Scalars are assigned
 * through their setters during deserialization. The list has no setter, so protobuf-net appends
 * each incoming element to the list created with the object.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Quaterex.ProjectM.Config
{
	[System.Serializable, ProtoContract(Name="ConfActiveInstanceInfo")]
	public  class ConfActiveInstanceInfo : IExtensible
	{
		private int _PrimaryKey;
		[ProtoMember(1, IsRequired = true, Name="PrimaryKey", DataFormat = DataFormat.TwosComplement)]
		public int PrimaryKey
		{
			get { return _PrimaryKey;}
			set { _PrimaryKey = value; }
		}

		private int _InstanceId;
		[ProtoMember(2, IsRequired = true, Name="InstanceId", DataFormat = DataFormat.TwosComplement)]
		public int InstanceId
		{
			get { return _InstanceId;}
			set { _InstanceId = value; }
		}

		/// <summary>
		/// Written as a length-prefixed UTF-8 string under key (3 &lt;&lt; 3) | 2 = 0x1A.
		/// </summary>
		private string _Name;
		[ProtoMember(3, IsRequired = true, Name="Name", DataFormat = DataFormat.Default)]
		public string Name
		{
			get { return _Name;}
			set { _Name = value; }
		}

		private string _UnlockDescription;
		[ProtoMember(4, IsRequired = true, Name="UnlockDescription", DataFormat = DataFormat.Default)]
		public string UnlockDescription
		{
			get { return _UnlockDescription;}
			set { _UnlockDescription = value; }
		}

		/// <summary>
		/// Readonly and created up front, so the list is never null. An empty list writes nothing,
		/// and each element is written as its own length-prefixed message under tag 5.
		/// </summary>
		private readonly List<ActiveInstanceInfoSortLevelList> _SortLevelList = new List<ActiveInstanceInfoSortLevelList>();
		[ProtoMember(5, Name="SortLevelList", DataFormat = DataFormat.Default)]
		public List<ActiveInstanceInfoSortLevelList> SortLevelList
		{
			get { return _SortLevelList;}
		}

		private ProtoBuf.IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) 
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

	}

}
