/*
 * Wraps a kongfu record received as ProKongfuInfo in a client-side KongfuInfo subclass that adds
 * experience values, equip state, an owner card and per-step reform costs. The constructor passes
 * the protocol fields to the base, then can fill the three reform dictionaries from the reform
 * template and its cost entries. Most read-only properties forward to the inherited ConfKongfuInfo
 * config record. The next-level property lists raise EnhanceLevel or ReformLevel for a moment,
 * read values through the inherited calculators, then restore the level. Card links for a kongfu
 * id are built once and kept in a static map that every instance shares.
 */
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Quaterex.ProjectM.ClientLogicData
{
    /// <summary>
    /// 客户端通用武功信息
    /// 一个卡牌的所有武功，包括佣兵，应该对应一个此数据结构的列表
    /// </summary>
    public class ClientKongfuInfo : KongfuInfo
    {
        /// <summary>
        /// 是否被其他卡牌装备
        /// </summary>
        public bool IsEquip;

        /// <summary>
        /// 拥有者
        /// </summary>
        public ClientCardInfo OwnerCard;

        /// <summary>
        /// 武功连接武将的信息
        /// </summary>
        static Dictionary<int, List<ClientKongfuLinkInfo>> KongfuLinkMap = new Dictionary<int, List<ClientKongfuLinkInfo>>();

        /// <summary>
        /// 改造需要材料id-num
        /// </summary>
        public Dictionary<int, Dictionary<int, uint>> reformNeedItems = new Dictionary<int, Dictionary<int, uint>>();
        /// <summary>
        /// 改造需要武功id-num
        /// </summary>
        public Dictionary<int, Dictionary<int, uint>> reformNeedKongfus = new Dictionary<int, Dictionary<int, uint>>();
        /// <summary>
        /// 改造需要游戏币
        /// </summary>
        public Dictionary<int, uint> reformNeedMoney = new Dictionary<int, uint>();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="proInfo"></param>
        public ClientKongfuInfo(ProKongfuInfo proInfo, bool needFillReformInfo = true)
            :base(proInfo.InstanceId, proInfo.KongfuId, proInfo.EnhanceLevel, proInfo.ReformLevel, null)
        {
            // Experience is not passed to the base constructor, so it is copied from the protocol
            // record after base construction.
            CurrentExp = proInfo.CurrentExp;
            TotalExp = proInfo.TotalExp;
            // Points the inherited ServerKongfu reference at this same object.
            ServerKongfu = this;

            //改造所需需求信息
            if (needFillReformInfo)
            {
                // FillReformNeedThings looks up templates through ConfKongfuInfo; when
                // needFillReformInfo is false, the three reform dictionaries stay empty and
                // GetCurrentReformNeedMoney returns 0 for every level.
                FillReformNeedThings();
            }
        }

        /// <summary>
        /// 是否已经被其他卡牌装备
        /// </summary>
        /// <returns></returns>
        public bool IsEquiped()
        {
            return IsEquip;
        }

        /// <summary>
        /// 获取拥有者
        /// </summary>
        /// <returns></returns>
        public ClientCardInfo GetOwner()
        {
            return OwnerCard;
        }

        /// <summary>
        /// 还需要的经验
        /// </summary>
        public uint CurrentExp { get; set; }

        /// <summary>
        /// 总共的经验
        /// </summary>
        public uint TotalExp { get; set; }

        /// <summary>
        /// 副星级
        /// </summary>
        public int SubStar
        {
            get { return ConfKongfuInfo.SubStar; }
        }

        /// <summary>
        /// 星级
        /// </summary>
        public int Star
        {
            get { return ConfKongfuInfo.Star; }
        }

        /// <summary>
        /// 是否升级到顶级
        /// </summary>
        public bool IsEnhanceTop
        {
            // True only when EnhanceLevel equals the configured maximum exactly;
            // GetCurrentEnhanceNeedExp uses this to return null.
            get { return EnhanceLevel == ConfKongfuInfo.EnhanceLevelMax; }
        }

        /// <summary>
        /// 是否改造到顶级
        /// </summary>
        public bool IsReformTop
        {
            // Exact equality with the configured ReformLevelMax; the reform property lists below
            // do not consult it.
            get { return ReformLevel == ConfKongfuInfo.ReformLevelMax; }
        }

        /// <summary>
        /// 给予的吞噬经验
        /// </summary>
        public int EnhanceProvideExp
        {
            get { return ConfKongfuInfo.EnhanceExp; }
        }

        /// <summary>
        /// 最大进阶等级
        /// </summary>
        public int EnhanceLevelMax
        {
            get { return ConfKongfuInfo.EnhanceLevelMax; }
        }

        /// <summary>
        /// 获取武功链接
        /// </summary>
        /// <returns></returns>
        public List<ClientKongfuLinkInfo> GetLinkList()
        {
            // On a cache hit, the same list instance goes to every caller, so changing it changes
            // the cached result for this kongfu id.
            if (KongfuLinkMap.ContainsKey(KongfuId))
            {
                return KongfuLinkMap[KongfuId];
            }
            // On a miss, every card in the config card map is scanned for links to this KongfuId.
            Dictionary<int, ConfCardInfo> mercenaries = LogicDataHelper.ConfigDataLoader.GetCardInfoMap();
            List<ClientKongfuLinkInfo> kongfuList = new List<ClientKongfuLinkInfo>();

            foreach (KeyValuePair<int, ConfCardInfo> pair in mercenaries)
            {
                List<CardInfoKongfuLink> kongfus = pair.Value.KongfuLink;
                foreach (CardInfoKongfuLink kongfu in kongfus)
                {
                    if (kongfu.KongfuId == KongfuId)
                    {
                        ClientKongfuLinkInfo link = new ClientKongfuLinkInfo(pair.Value, kongfu);
                        kongfuList.Add(link);
                        // Stopping at the first matching link means a card adds at most one entry,
                        // even if its link list names this kongfu more than once.
                        break;
                    }
                }
            }

            // The result is cached even when it is empty, so a kongfu that no card links to is
            // also scanned only once; the static GetLinkList(int) shares this map.
            KongfuLinkMap.Add(KongfuId, kongfuList);
            return kongfuList;
        }

        /// <summary>
        /// 获取升级属性
        /// </summary>
        /// <returns></returns>
        public List<KeyValuePair<ConfPropertiesNameInfo, int>> GetEnhancePropertiesList()
        {
            //创建装备信息属性列表
            ConfKongfuEnhanceTemplate template = LogicDataHelper.ConfigDataLoader.GetKongfuEnhanceTemplate(ConfKongfuInfo.EnhanceTemplateId);

            //不为空的情况下
            if (template != null)
            {
                // Up to three property names come from the enhance template; any id the loader
                // resolves to null is dropped in the loop below.
                ConfPropertiesNameInfo[] targetpropertiesName = new ConfPropertiesNameInfo[3]{ 
                    LogicDataHelper.ConfigDataLoader.GetPropertiesNameInfo(template.PropertiesId1),
                    LogicDataHelper.ConfigDataLoader.GetPropertiesNameInfo(template.PropertiesId2),
                    LogicDataHelper.ConfigDataLoader.GetPropertiesNameInfo(template.PropertiesId3)
                };

                List<KeyValuePair<ConfPropertiesNameInfo, int>> result = new List<KeyValuePair<ConfPropertiesNameInfo, int>>();
                foreach (ConfPropertiesNameInfo property in targetpropertiesName)
                {
                    if (property != null)
                    {
                        // The value is for the current EnhanceLevel and is computed by the
                        // inherited GetEnhancePropertiesById.
                        int propertiesValue = GetEnhancePropertiesById((PropertiesId)property.PropertiesId);
                        result.Add(new KeyValuePair<ConfPropertiesNameInfo, int>(property, propertiesValue));
                    }
                }

                return result;
            }

            // A missing template gives null, while a template whose three names all fail to
            // resolve gives an empty list.
            return null;
        }

        /// <summary>
        /// 获取下一阶升级属性
        /// </summary>
        /// <returns></returns>
        public List<KeyValuePair<ConfPropertiesNameInfo, int>> GetNextEnhancePropertiesList()
        {
            // At the configured maximum there is no next level, so null is returned before any
            // template lookup.
            if (ConfKongfuInfo.EnhanceLevelMax == EnhanceLevel)
            {
                return null;
            }

            //创建装备信息属性列表
            ConfKongfuEnhanceTemplate template = LogicDataHelper.ConfigDataLoader.GetKongfuEnhanceTemplate(ConfKongfuInfo.EnhanceTemplateId);

            //不为空的情况下
            if (template != null)
            {
                ConfPropertiesNameInfo[] targetpropertiesName = new ConfPropertiesNameInfo[3]{ 
                    LogicDataHelper.ConfigDataLoader.GetPropertiesNameInfo(template.PropertiesId1),
                    LogicDataHelper.ConfigDataLoader.GetPropertiesNameInfo(template.PropertiesId2),
                    LogicDataHelper.ConfigDataLoader.GetPropertiesNameInfo(template.PropertiesId3)
                };

                List<KeyValuePair<ConfPropertiesNameInfo, int>> result = new List<KeyValuePair<ConfPropertiesNameInfo, int>>();

                // EnhanceLevel is raised by one so that GetEnhancePropertiesById computes
                // next-level values; for example, at level 4 the list holds level 5 values. The
                // decrement after the loop must stay paired with this, or the object would keep
                // the wrong level.
                ++EnhanceLevel;

                foreach (ConfPropertiesNameInfo property in targetpropertiesName)
                {
                    if (property != null)
                    {
                        int propertiesValue = GetEnhancePropertiesById((PropertiesId)property.PropertiesId);
                        result.Add(new KeyValuePair<ConfPropertiesNameInfo, int>(property, propertiesValue));
                    }
                }

                --EnhanceLevel;

                return result;
            }

            return null;
        }

        /// <summary>
        /// 获取改造属性
        /// </summary>
        /// <returns></returns>
        public List<KeyValuePair<ConfPropertiesNameInfo, int>> GetReformPropertiesList()
        {
            // Reform always works on the fixed HP, attack and defence add properties rather than
            // on a template list.
            ConfPropertiesNameInfo[] targetpropertiesName = new ConfPropertiesNameInfo[3]{ 
                    LogicDataHelper.ConfigDataLoader.GetPropertiesNameInfo(PropertiesId.PropertiesId_HPAdd),
                    LogicDataHelper.ConfigDataLoader.GetPropertiesNameInfo(PropertiesId.PropertiesId_AttackAdd),
                    LogicDataHelper.ConfigDataLoader.GetPropertiesNameInfo(PropertiesId.PropertiesId_DefendAdd)
                };

            List<KeyValuePair<ConfPropertiesNameInfo, int>> result = new List<KeyValuePair<ConfPropertiesNameInfo, int>>();
            foreach (ConfPropertiesNameInfo property in targetpropertiesName)
            {
                if (property != null)
                {
                    //跳过没有加成的属性大类
                    if (property.PropertiesId == (int)(PropertiesId.PropertiesId_HPAdd) && ConfKongfuInfo.ReformPropertiesGrowHP == 0)
                    {
                        continue;
                    }
                    if (property.PropertiesId == (int)(PropertiesId.PropertiesId_AttackAdd) && ConfKongfuInfo.ReformPropertiesGrowAttack == 0)
                    {
                        continue;
                    }
                    if (property.PropertiesId == (int)(PropertiesId.PropertiesId_DefendAdd) && ConfKongfuInfo.ReformPropertiesGrowDefence == 0)
                    {
                        continue;
                    }
                    // The value is for the current ReformLevel, computed by the inherited
                    // GetReformPropertiesById. For example, with config growth HP 0, attack 5 and
                    // defence 3, only the attack and defence entries reach this line, so the list
                    // has two pairs.
                    int propertiesValue = GetReformPropertiesById((PropertiesId)property.PropertiesId);
                    result.Add(new KeyValuePair<ConfPropertiesNameInfo, int>(property, propertiesValue));
                }
            }

            // The list is empty when all three growth values are zero or no name resolves.
            return result;
        }

        /// <summary>
        /// 获取下一级改造属性
        /// </summary>
        /// <returns></returns>
        public List<KeyValuePair<ConfPropertiesNameInfo, int>> GetNextReformPropertiesList()
        {
            ConfPropertiesNameInfo[] targetpropertiesName = new ConfPropertiesNameInfo[3]{ 
                    LogicDataHelper.ConfigDataLoader.GetPropertiesNameInfo(PropertiesId.PropertiesId_HPAdd),
                    LogicDataHelper.ConfigDataLoader.GetPropertiesNameInfo(PropertiesId.PropertiesId_AttackAdd),
                    LogicDataHelper.ConfigDataLoader.GetPropertiesNameInfo(PropertiesId.PropertiesId_DefendAdd)
                };

            List<KeyValuePair<ConfPropertiesNameInfo, int>> result = new List<KeyValuePair<ConfPropertiesNameInfo, int>>();

            // ReformLevel is raised for the loop so that GetReformPropertiesById gives next-level
            // values, then lowered after it; there is no top-level check here, so a list is
            // produced even when IsReformTop is true.
            ReformLevel++;

            foreach (ConfPropertiesNameInfo property in targetpropertiesName)
            {
                if (property != null)
                {
                    //跳过没有加成的属性大类
                    if (property.PropertiesId == (int)(PropertiesId.PropertiesId_HPAdd) && ConfKongfuInfo.ReformPropertiesGrowHP == 0)
                    {
                        continue;
                    }
                    if (property.PropertiesId == (int)(PropertiesId.PropertiesId_AttackAdd) && ConfKongfuInfo.ReformPropertiesGrowAttack == 0)
                    {
                        continue;
                    }
                    if (property.PropertiesId == (int)(PropertiesId.PropertiesId_DefendAdd) && ConfKongfuInfo.ReformPropertiesGrowDefence == 0)
                    {
                        continue;
                    }
                    int propertiesValue = GetReformPropertiesById((PropertiesId)property.PropertiesId);
                    result.Add(new KeyValuePair<ConfPropertiesNameInfo, int>(property, propertiesValue));
                }
            }

            ReformLevel--;

            return result;
        }

        /// <summary>
        /// 获取武功链接
        /// </summary>
        /// <returns></returns>
        public static List<ClientKongfuLinkInfo> GetLinkList(int kongfuId)
        {
            // Uses the same scan and cache as the instance GetLinkList but needs no instance;
            // whichever method runs first for an id fills the shared entry.
            if (!KongfuLinkMap.ContainsKey(kongfuId))
            {
                Dictionary<int, ConfCardInfo> mercenaries = LogicDataHelper.ConfigDataLoader.GetCardInfoMap();
                List<ClientKongfuLinkInfo> kongfuList = new List<ClientKongfuLinkInfo>();

                foreach (KeyValuePair<int, ConfCardInfo> pair in mercenaries)
                {
                    List<CardInfoKongfuLink> kongfus = pair.Value.KongfuLink;
                    foreach (CardInfoKongfuLink kongfu in kongfus)
                    {
                        if (kongfu.KongfuId == kongfuId)
                        {
                            ClientKongfuLinkInfo link = new ClientKongfuLinkInfo(pair.Value, kongfu);
                            kongfuList.Add(link);
                            break;
                        }
                    }
                }

                KongfuLinkMap.Add(kongfuId, kongfuList);
                return kongfuList;
            }
            return KongfuLinkMap[kongfuId];
        }

        /// <summary>
        /// 获取当前改造所需游戏币
        /// </summary>
        public uint GetCurrentReformNeedMoney()
        {
            // TryGetValue leaves money at 0 when there is no entry, for example when reform info
            // was not filled or the cost entry for this step was missing.
            uint money = 0;
            // The map key is the position in the template's cost list, so ReformLevel 0 reads the
            // first cost entry and ReformLevel 2 reads the third.
            bool ret = reformNeedMoney.TryGetValue((int)ReformLevel, out money);
            return money;
        }

        /// <summary>
        /// 获取当前进阶所需经验
        /// </summary>
        public uint? GetCurrentEnhanceNeedExp()
        {
            if (IsEnhanceTop) return null;
            else
            {
                // The required experience is looked up by current level and star, with Star
                // narrowed to byte.
                uint exp = LogicDataHelper.ConfigDataLoader.GetKongfuLevelUpExp((int)EnhanceLevel, (byte)Star);
                // A loader result of int.MaxValue is mapped to null, the same result as at the top
                // level; any other value, such as 300, is returned as 300.
                return exp == (uint)int.MaxValue ? null : (uint?)exp;
            }
        }

        /// <summary>
        /// 填充改造需求
        /// </summary>
        protected void FillReformNeedThings()
        {
            // Reform costs come from the template named by the config's ReformTemplateId; without
            // that template an error is logged and all three maps stay empty.
            ConfKongfuReformTemplate reformInfo = LogicDataHelper.ConfigDataLoader.GetKongfuReformTemplate(ConfKongfuInfo.ReformTemplateId);
            if (reformInfo == null)
            {
                Debug.LogError("ClientKongfuInfo.FillReformNeedThings: could not find reform template when templateId={0}", ConfKongfuInfo.ReformTemplateId.ToString());
                return;
            }
            // Position i in ReformCostIdList becomes the key in all three maps, so each map is
            // indexed by reform step starting at 0.
            for (Int32 i = 0; i < reformInfo.ReformCostIdList.Count; i++)
            {
                ConfKongfuReformCost reformCostInfo = LogicDataHelper.ConfigDataLoader.GetKongfuReformCost(reformInfo.ReformCostIdList[i]);

                // A missing cost entry is logged and skipped, leaving no key i in any map, so that
                // step later reads as zero money and no materials.
                if (reformCostInfo == null)
                {
                    Debug.LogError("ClientKongfuInfo.FillReformNeedThings: could not find reform cost info when costId={0}", reformInfo.ReformCostIdList[i].ToString());
                    continue;
                }

                foreach (KongfuReformCostItemList item in reformCostInfo.ItemList)
                {
                    // The inner map for step i is created on first use, so a step with no items
                    // has no key in reformNeedItems at all.
                    if (!reformNeedItems.ContainsKey(i))
                    {
                        reformNeedItems.Add(i, new Dictionary<Int32, UInt32>());
                    }
                    Dictionary<Int32, UInt32> itemMap = reformNeedItems[i];
                    // Repeated item ids within one cost entry are summed: two rows of 2 and 3 for
                    // the same item give 5.
                    if (itemMap.ContainsKey(item.ItemId))
                    {
                        itemMap[item.ItemId] += item.Num;
                    }
                    else
                    {
                        itemMap.Add(item.ItemId, item.Num);
                    }
                }

                foreach (KongfuReformCostKongfuList kongfu in reformCostInfo.KongfuList)
                {
                    // Kongfu materials follow the same lazy creation and summing as items.
                    if (!reformNeedKongfus.ContainsKey(i))
                    {
                        reformNeedKongfus.Add(i, new Dictionary<Int32, UInt32>());
                    }
                    Dictionary<Int32, UInt32> kongfuMap = reformNeedKongfus[i];
                    if (kongfuMap.ContainsKey(kongfu.KongfuId))
                    {
                        kongfuMap[kongfu.KongfuId] += kongfu.Num;
                    }
                    else
                    {
                        kongfuMap.Add(kongfu.KongfuId, kongfu.Num);
                    }
                }

                // Add throws on an existing key, so this method may run only once per instance, as
                // the constructor does.
                reformNeedMoney.Add(i, (UInt32)reformCostInfo.GameMoney);
            }
        }

        /// <summary>
        /// 获取类型名称
        /// </summary>
        /// <returns></returns>
        public string GetKongfuTypeName()
        {
            // Maps the config sub type to a string table key and returns that entry's text; any
            // other sub type gives null.
            switch (ConfKongfuInfo.SubType)
            {
                case KongfuSubType.KongfuSubType_WaiGong:
                    return LogicDataHelper.ConfigDataLoader.GetStringTableInfo("WaiGong", string.Empty).Value;
                case KongfuSubType.KongfuSubType_QingGong:
                    return LogicDataHelper.ConfigDataLoader.GetStringTableInfo("QingGong", string.Empty).Value;
                case KongfuSubType.KongfuSubType_NeiGong:
                    return LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NeiGong", string.Empty).Value;
                case KongfuSubType.KongfuSubType_QiTaGong:
                    return LogicDataHelper.ConfigDataLoader.GetStringTableInfo("QiTaGong", string.Empty).Value;

                default: return null;
            }
        }
    }
}
