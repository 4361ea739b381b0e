/*
 * Defines a protobuf-net contract of two required integers, a primary key at tag 1 and a property
 * ID at tag 2. Each is written as a varint even when zero.
 */
using System;
using ProtoBuf;
namespace Quaterex.ProjectM.Config
{
	[System.Serializable, ProtoContract(Name="ConfAdvancedEquipReformPropertyInfo")]
	public  class ConfAdvancedEquipReformPropertyInfo : IExtensible
	{
		private int _PrimaryKey;
		[ProtoMember(1, IsRequired = true, Name="PrimaryKey", DataFormat = DataFormat.TwosComplement)]
		public int PrimaryKey
		{
			get { return _PrimaryKey;}
			set { _PrimaryKey = value; }
		}

		private int _PropertyID;
		[ProtoMember(2, IsRequired = true, Name="PropertyID", DataFormat = DataFormat.TwosComplement)]
		public int PropertyID
		{
			get { return _PropertyID;}
			set { _PropertyID = value; }
		}

		/// <summary>
		/// Keeps unknown tags from incoming data so they survive a read and a rewrite.
		/// </summary>
		private ProtoBuf.IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) 
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

	}

}
