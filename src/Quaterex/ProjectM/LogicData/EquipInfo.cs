/*
 * Models one owned equipment instance. The constructor resolves the equipment config and the
 * growth template that config names, and property values are computed on demand from those
 * records, the current enhance level and optional reform bonuses. Enhance level and reform info
 * are settable, and the convenience properties call GetPropertiesById on every read, so they
 * reflect the latest values.
 */
using UnityEngine;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Config;
using Quaterex.LibClient;

namespace Quaterex.ProjectM.LogicData
{
    /// <summary>
    /// Flat bonuses that EquipInfo.GetPropertiesById adds on top of the config-derived values.
    /// </summary>
    public class EquipReformPropertyInfo
    {
        public EquipReformPropertyInfo()
        {
        }

        public int HP { get; set; }
        public int Attack { get; set; }
        public int DamageRecvAdd { get; set; }
        public int DamageAdd { get; set; }

    }
    public class EquipInfo
    {
        protected ConfPropertiesGrowsTemplate GrowsTemplateConf;
        /// <summary>
        /// Stored as passed; defaults to null.
        /// </summary>
        public object ServerEquip;

        public EquipInfo(ulong insId, int equipId, uint enhanceLevel, object equipInfo = null)
        {
            ConfEquipInfo = LogicDataHelper.ConfigDataLoader.GetEquipInfo(equipId);
            if (ConfEquipInfo == null)
            {
                // Both lookups throw before any property is assigned, so a constructed instance
                // always has a non-null ConfEquipInfo and GrowsTemplateConf.
                throw new InvalidConfIdException("Invalid EquipId", equipId);
            }
            GrowsTemplateConf = LogicDataHelper.ConfigDataLoader.GetPropertiesGrowsTemplate(ConfEquipInfo.PropertiesGrowsTemplateId);
            if (GrowsTemplateConf == null)
            {
                throw new InvalidConfIdException("Invalid PropertiesGrowsTemplateId",
                    ConfEquipInfo.PropertiesGrowsTemplateId);
            }

            EquipId = equipId;
            InstanceId = insId;
            EnhanceLevel = enhanceLevel;
            ServerEquip = equipInfo;
        }

        public int GetPropertiesById(PropertiesId propertiesId)
        {
            int nRet = 0;
            switch (propertiesId)
            {
                case PropertiesId.PropertiesId_HPAdd:
                    // Base value plus per-level growth. For example, InitPropertiesHP 100,
                    // PropertiesHPGrows 10 and EnhanceLevel 3 give 130, and a reform HP of 5 makes
                    // 135.
                    nRet = ConfEquipInfo.InitPropertiesHP + GrowsTemplateConf.PropertiesHPGrows * (int)EnhanceLevel;
                    if (ReformInfo != null)
                    {
                        nRet += ReformInfo.HP;
                    }
                    break;
                case PropertiesId.PropertiesId_AttackAdd:
                    nRet = ConfEquipInfo.InitPropertiesAttack + GrowsTemplateConf.PropertiesAttackGrows * (int)EnhanceLevel;
                    if (ReformInfo != null)
                    {
                        nRet += ReformInfo.Attack;
                    }
                    break;
                // The damage-received and damage bonuses have no config or level part; they come
                // only from ReformInfo and are 0 without it.
                case PropertiesId.PropertiesId_DamageRecvAdd:
                    nRet = 0;
                    if (ReformInfo != null)
                    {
                        nRet += ReformInfo.DamageRecvAdd;
                    }
                    break;
                case PropertiesId.PropertiesId_DamageAdd:
                    nRet = 0;
                    if (ReformInfo != null)
                    {
                        nRet += ReformInfo.DamageAdd;
                    }
                    break;
                // Any other property id yields 0.
                default:
                    break;
            }
            return nRet;
        }

        public int EquipId { get; private set; }
        public ulong InstanceId { get; private set; }
        public uint EnhanceLevel { get; set; }
        /// <summary>
        /// Null means no reform bonuses.
        /// </summary>
        public EquipReformPropertyInfo ReformInfo { get; set; }

        public ConfEquip ConfEquipInfo { get; private set; }
        public int AttackAdd { get { return GetPropertiesById(PropertiesId.PropertiesId_AttackAdd); } }
        public int HPAdd { get { return GetPropertiesById(PropertiesId.PropertiesId_HPAdd); } }
        public int DamageRecvAdd { get { return GetPropertiesById(PropertiesId.PropertiesId_DamageRecvAdd); } }
        public int DamageAdd { get { return GetPropertiesById(PropertiesId.PropertiesId_DamageAdd); } }
    }
}
