/*
 * Holds one protobuf row of equipment reform settings: a key, a TemplateId, and for each of HP,
 * attack, received-damage add and damage add, an initial maximum and a growth amount, plus a
 * GrowupInterval. All members are required ints set through their setters after the empty
 * constructor. The class itself combines none of these values.
 */
namespace Quaterex.ProjectM.Config
{
    using System;

    using ProtoBuf;

    [Serializable, ProtoContract(Name=@"ConfEquipReformTemplate")]
    public class ConfEquipReformTemplate : ProtoBuf.IExtensible
    {
        public ConfEquipReformTemplate() { }
        
        private int _PrimaryKey;
        [ProtoMember(1, IsRequired = true, Name=@"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }
        private int _TemplateId;
        [ProtoMember(2, IsRequired = true, Name=@"TemplateId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int TemplateId
        {
            get { return _TemplateId; }
            set { _TemplateId = value; }
        }
        /// <summary>
        /// Tag 3 is skipped between TemplateId and HPMaxInit. Members are matched by tag number, so
        /// the gap is harmless, but the later tags must keep their numbers.
        /// </summary>
        private int _HPMaxInit;
        [ProtoMember(4, IsRequired = true, Name=@"HPMaxInit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int HPMaxInit
        {
            get { return _HPMaxInit; }
            set { _HPMaxInit = value; }
        }
        /// <summary>
        /// Each Init member is paired with a Grows member for the same stat. All of them are plain
        /// ints, so negative values are allowed and round-trip unchanged.
        /// </summary>
        private int _HPMaxGrows;
        [ProtoMember(5, IsRequired = true, Name=@"HPMaxGrows", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int HPMaxGrows
        {
            get { return _HPMaxGrows; }
            set { _HPMaxGrows = value; }
        }
        private int _AttackMaxInit;
        [ProtoMember(6, IsRequired = true, Name=@"AttackMaxInit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int AttackMaxInit
        {
            get { return _AttackMaxInit; }
            set { _AttackMaxInit = value; }
        }
        private int _AttackMaxGrows;
        [ProtoMember(7, IsRequired = true, Name=@"AttackMaxGrows", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int AttackMaxGrows
        {
            get { return _AttackMaxGrows; }
            set { _AttackMaxGrows = value; }
        }
        /// <summary>
        /// The received-damage pair (tags 8 and 9) and the damage-add pair (tags 10 and 11) are
        /// distinct. Swapping their tags would swap the values read from existing data.
        /// </summary>
        private int _DamageRecvAddMaxInit;
        [ProtoMember(8, IsRequired = true, Name=@"DamageRecvAddMaxInit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int DamageRecvAddMaxInit
        {
            get { return _DamageRecvAddMaxInit; }
            set { _DamageRecvAddMaxInit = value; }
        }
        private int _DamageRecvAddMaxGrows;
        [ProtoMember(9, IsRequired = true, Name=@"DamageRecvAddMaxGrows", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int DamageRecvAddMaxGrows
        {
            get { return _DamageRecvAddMaxGrows; }
            set { _DamageRecvAddMaxGrows = value; }
        }
        private int _DamageAddMaxInit;
        [ProtoMember(10, IsRequired = true, Name=@"DamageAddMaxInit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int DamageAddMaxInit
        {
            get { return _DamageAddMaxInit; }
            set { _DamageAddMaxInit = value; }
        }
        private int _DamageAddMaxGrows;
        [ProtoMember(11, IsRequired = true, Name=@"DamageAddMaxGrows", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int DamageAddMaxGrows
        {
            get { return _DamageAddMaxGrows; }
            set { _DamageAddMaxGrows = value; }
        }
        /// <summary>
        /// GrowupInterval has no range check here. A zero or negative value is stored and read back
        /// exactly as given.
        /// </summary>
        private int _GrowupInterval;
        [ProtoMember(12, IsRequired = true, Name=@"GrowupInterval", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int GrowupInterval
        {
            get { return _GrowupInterval; }
            set { _GrowupInterval = value; }
        }
        /// <summary>
        /// Stores undeclared tags so they round-trip.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
