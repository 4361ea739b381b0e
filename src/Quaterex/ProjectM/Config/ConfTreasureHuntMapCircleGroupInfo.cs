using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Treasure-hunt map circle group row with only a key and an ID; tag numbers are fixed on the
    /// wire.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ConfTreasureHuntMapCircleGroupInfo")]
    public class ConfTreasureHuntMapCircleGroupInfo
        : IExtensible
    {
        private int _PrimaryKey;

        [ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }

        private int _ID;

        [ProtoMember(2, IsRequired = true, Name = @"ID", DataFormat = DataFormat.TwosComplement)]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private IExtension extensionObject;

        /// <summary>
        /// Unknown fields are held here, so data with extra columns still round-trips.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
