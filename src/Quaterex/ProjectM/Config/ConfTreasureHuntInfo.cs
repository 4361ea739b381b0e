using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Treasure hunt row with only a key and an ID; tags must stay stable.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ConfTreasureHuntInfo")]
    public class ConfTreasureHuntInfo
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
        /// Keeps unrecognised fields through a round trip.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
