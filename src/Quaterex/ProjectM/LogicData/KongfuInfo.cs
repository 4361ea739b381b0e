/*
 * Models one owned kongfu instance whose property bonus is the sum of two parts. The enhance part
 * comes from the enhance template named by its config and scales with EnhanceLevel, while the
 * reform part comes from growth values in the kongfu config itself and scales with ReformLevel.
 * Only a missing kongfu config makes the constructor throw; a missing enhance template leaves the
 * enhance part at 0.
 */
using UnityEngine;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Config;
using Quaterex.LibClient;

namespace Quaterex.ProjectM.LogicData
{
    public class KongfuInfo
    {
        private ConfKongfuEnhanceTemplate GrowsTemplateConf;
        /// <summary>
        /// Stored as passed; defaults to null.
        /// </summary>
        public object ServerKongfu;

        public KongfuInfo(ulong insId, int kongfuId, uint enhanceLevel, uint reformLevel, object kongfuInfo = null)
        {
            ConfKongfuInfo = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(kongfuId);
            if (ConfKongfuInfo == null)
            {
                throw new InvalidConfIdException("Invalid Kongfu", kongfuId);
            }
            GrowsTemplateConf = LogicDataHelper.ConfigDataLoader.GetKongfuEnhanceTemplate(ConfKongfuInfo.EnhanceTemplateId);

            InstanceId = insId;
            KongfuId = kongfuId;
            EnhanceLevel = enhanceLevel;
            ReformLevel = reformLevel;
            ServerKongfu = kongfuInfo;
        }

        /// <summary>
        /// Every slot whose id matches adds its initial value plus growth times level, so an id
        /// listed in two slots is summed. For example, init 50, grow 5 and EnhanceLevel 4 give 70.
        /// </summary>
        public int GetEnhancePropertiesById(PropertiesId propertiesId)
        {
            int nRet = 0;
            if (GrowsTemplateConf != null)
            {
                if (GrowsTemplateConf.PropertiesId1 == propertiesId)
                {
                    nRet += (int)(GrowsTemplateConf.PropertiesValueInit1 + GrowsTemplateConf.PropertiesValueGrow1 * EnhanceLevel);
                }
                if (GrowsTemplateConf.PropertiesId2 == propertiesId)
                {
                    nRet += (int)(GrowsTemplateConf.PropertiesValueInit2 + GrowsTemplateConf.PropertiesValueGrow2 * EnhanceLevel);
                }
                if (GrowsTemplateConf.PropertiesId3 == propertiesId)
                {
                    nRet += (int)(GrowsTemplateConf.PropertiesValueInit3 + GrowsTemplateConf.PropertiesValueGrow3 * EnhanceLevel);
                }
            }
            return nRet;
        }

        public int GetReformPropertiesById(PropertiesId propertiesId)
        {
            int nRet = 0;

            // Only HP, attack and defence have reform growth. For example, attack growth 8 at
            // ReformLevel 3 adds 24, and ReformLevel 0 adds nothing.
            if (propertiesId == PropertiesId.PropertiesId_HPAdd && ReformLevel > 0)
            {
                nRet += ConfKongfuInfo.ReformPropertiesGrowHP * (int)ReformLevel;
            }
            if (propertiesId == PropertiesId.PropertiesId_AttackAdd && ReformLevel > 0)
            {
                nRet += ConfKongfuInfo.ReformPropertiesGrowAttack * (int)ReformLevel;
            }
            if (propertiesId == PropertiesId.PropertiesId_DefendAdd && ReformLevel > 0)
            {
                nRet += ConfKongfuInfo.ReformPropertiesGrowDefence * (int)ReformLevel;
            }

            return nRet;
        }

        /// <summary>
        /// Total bonus for a property. DamageAdd only gets an enhance part, because the reform part
        /// covers just HP, attack and defence.
        /// </summary>
        public int GetPropertiesById(PropertiesId propertiesId)
        {
            int nRet = 0;
            nRet += GetEnhancePropertiesById(propertiesId);
            nRet += GetReformPropertiesById(propertiesId);
            return nRet;
        }

        /// <summary>
        /// Recomputed on each read, so changes to EnhanceLevel or ReformLevel take effect at once.
        /// </summary>
        public int AttackAdd { get { return GetPropertiesById(PropertiesId.PropertiesId_AttackAdd); } }
        public int HPAdd { get { return GetPropertiesById(PropertiesId.PropertiesId_HPAdd); } }
        public int DefendAdd { get { return GetPropertiesById(PropertiesId.PropertiesId_DefendAdd); } }
        public int DamageAdd { get { return GetPropertiesById(PropertiesId.PropertiesId_DamageAdd); } }

        public int KongfuId { get; private set; }
        public ulong InstanceId { get; private set; }
        public uint EnhanceLevel { get; set; }
        public uint ReformLevel { get; set; }
        public ConfKongfu ConfKongfuInfo { get; private set; }
    }
}
