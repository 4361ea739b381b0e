/*
 * Defines a protobuf-net contract holding only two required integers, a primary key at tag 1 and
 * an ID at tag 2. Both are written as varints even when zero, and any other tags in incoming data
 * go to the extension store.
 */
using System;
using ProtoBuf;
namespace Quaterex.ProjectM.Config
{
	[System.Serializable, ProtoContract(Name="ConfActiveInstanceBonus")]
	public  class ConfActiveInstanceBonus : IExtensible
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

		private ProtoBuf.IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) 
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

	}

}
