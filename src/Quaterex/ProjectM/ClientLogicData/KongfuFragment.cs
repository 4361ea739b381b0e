/*
 * Turns kongfu fragment data from a protocol message or from config into client objects.
 * KongfuFragment is one indexed slot with a held count. ClientKongfuFragmentInfo pairs a list of
 * these slots with the kongfu config record, and both of its constructors take SubStar and
 * CombineCount from that record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.ClientLogicData
{
    /// <summary>
    /// 武功碎片信息
    /// </summary>
    public class KongfuFragment
    {
        public KongfuFragment(Int16 index, Int32 num)
        {
            Index = index;
            Num = num;
        }

        /// <summary>
        /// 索引
        /// </summary>
        public Int16 Index { get; set; }

        /// <summary>
        /// 拥有碎片数量
        /// </summary>
        public Int32 Num { get; set; }
    }

    /// <summary>
    /// 武功碎片
    /// </summary>
    public class ClientKongfuFragmentInfo
    {
        /// <summary>
        /// 碎片详情
        /// </summary>
        public List<KongfuFragment> Fragment;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="proInfo"></param>
        public ClientKongfuFragmentInfo(ProKongfuFragmentInfo proInfo)
        {
            // The config record is looked up by id first because SubStar and CombineCount on the
            // following lines read from it.
            ConfKongfuInfo = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(proInfo.KongfuId);
            KongfuId = proInfo.KongfuId;
            SubStar = ConfKongfuInfo.SubStar;
            CombineCount = (Int32)ConfKongfuInfo.CombineCount;

            Fragment = new List<KongfuFragment>();
            for (short i = 0; i < proInfo.Fragment.Count; ++i)
            {
                // Each protocol fragment is copied into a new KongfuFragment, keeping its index
                // and count in the order received.
                Fragment.Add(new KongfuFragment((Int16)proInfo.Fragment[i].Index, proInfo.Fragment[i].Num));
            }
        }

        /// <summary>
        /// Builds from a config record alone, with no fragments held yet, so CurrCount starts at 0.
        /// </summary>
        public ClientKongfuFragmentInfo(ConfKongfu kongfuInfo)
        {
            ConfKongfuInfo = kongfuInfo;
            KongfuId = kongfuInfo.ID;
            SubStar = (Int32)kongfuInfo.SubStar;
            CombineCount = (Int32)kongfuInfo.CombineCount;

            Fragment = new List<KongfuFragment>();
        }

        /// <summary>
        /// 武功信息
        /// </summary>
        public ConfKongfu ConfKongfuInfo { get; private set; }

        /// <summary>
        /// 武功id
        /// </summary>
        public Int32 KongfuId { get; private set; }

        /// <summary>
        /// 当前拥有武功碎片组数
        /// </summary>
        public Int32 SubStar { get; set; }

        /// <summary>
        /// 拥有碎片的数量
        /// </summary>
        public Int32 CurrCount
        {
            get
            {
                Int32 count = 0;
                foreach (KongfuFragment fragment in Fragment)
                {
                    // Counts slots, not pieces: null entries and slots with Num 0 or less are
                    // skipped, so counts of 3, 0 and 1 give 2.
                    if (fragment != null && fragment.Num > 0) count++;
                }
                return count;
            }
        }

        /// <summary>
        /// 合成所需碎片数量
        /// </summary>
        public Int32 CombineCount { get; set; }
    }
}
