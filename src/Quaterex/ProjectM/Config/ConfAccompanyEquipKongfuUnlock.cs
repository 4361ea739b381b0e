/*
 * Defines a protobuf-net contract for a record of four numbers: a primary key, an ID, and two
 * unsigned player levels for equip and Kongfu unlocking, under tags 1 to 4. Every member is
 * required, so each is written even when it holds zero.
 */
using System;
using ProtoBuf;
namespace Quaterex.ProjectM.Config
{
	[System.Serializable, ProtoContract(Name="ConfAccompanyEquipKongfuUnlock")]
	public  class ConfAccompanyEquipKongfuUnlock : IExtensible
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
		/// As a uint with TwosComplement this is a plain varint, so level 30 takes one byte and
		/// level 200 takes two (0xC8 0x01).
		/// </summary>
		private uint _EquipUnlockPlayerLevel;
		[ProtoMember(3, IsRequired = true, Name="EquipUnlockPlayerLevel", DataFormat = DataFormat.TwosComplement)]
		public uint EquipUnlockPlayerLevel
		{
			get { return _EquipUnlockPlayerLevel;}
			set { _EquipUnlockPlayerLevel = value; }
		}

		private uint _KongfuUnlockPlayerLevel;
		[ProtoMember(4, IsRequired = true, Name="KongfuUnlockPlayerLevel", DataFormat = DataFormat.TwosComplement)]
		public uint KongfuUnlockPlayerLevel
		{
			get { return _KongfuUnlockPlayerLevel;}
			set { _KongfuUnlockPlayerLevel = value; }
		}

		/// <summary>
		/// Keeps fields with tags no member claims, read during deserialization, so they are
		/// written back out instead of lost.
		/// </summary>
		private ProtoBuf.IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) 
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

	}

}
