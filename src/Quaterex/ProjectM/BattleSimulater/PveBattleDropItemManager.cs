/*
 * Rolls how many and which items a PvE level drops, then gives each rolled item to one monster so
 * it can be handed out when that monster's wave ends. CalcDropItem needs the RNG and the level,
 * battle and wave configs set first. It fills separate normal and boss pools by weighted draws,
 * then splits the wave monsters into normal and boss groups and pairs each group with its pool.
 * The result is a monster-id-to-item map in m_waveDropItemList, which OnDropWaveItem and
 * GetTotalDropItemList read later. The static entry point runs the same steps from a seed and a
 * level id, with no battle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;

namespace Quaterex.ProjectM.BattleSimulater
{
    /// <summary>
    /// 随机和分配掉落物品的帮助类
    /// </summary>
    public class PveBattleDropItemManager
    {
        /// <summary>
        /// 参与到其中的战斗对象
        /// </summary>
        private PveBattle m_battle;

        //总掉落物品列表，出怪时用。怪物listId,<物品类型，物品id>
        private Dictionary<Int32, KeyValuePair<ItemType, Int32>> m_waveDropItemList;

        /// <summary>
        /// 随机到的 普通物品掉落物品列表
        /// </summary>
        private List<KeyValuePair<ItemType, int>> m_normalTotalDropItemList;

        /// <summary>
        /// 随机到的 Boss物品掉落物品列表
        /// </summary>
        private List<KeyValuePair<ItemType, int>> m_bossTotalDropItemList;

        /// <summary>
        /// Leaves the RNG, every config and every collection null, so this instance is usable only
        /// if a caller fills them all before CalcDropItem.
        /// </summary>
        public PveBattleDropItemManager()
        { 
        }

        /// <summary>
        /// With a null battle the RNG and configs stay unset, so a caller must assign them before
        /// CalcDropItem, as the static helper below does; RewardBonus and the three empty
        /// collections are set either way.
        /// </summary>
        public PveBattleDropItemManager(PveBattle battle, int rewardBonus)
        {
            if (null != battle)
            {
                m_battle = battle;
                // Sharing the battle's RNG means the drop rolls take draws from the same sequence
                // the rest of the battle uses.
                Random = battle.Random;
                ConfBattleInfo = battle.ConfBattleInfo;
                ConfPveLevelInfo = battle.ConfLevelInfo;
                ConfWaveList = battle.ConfWaveList;
            }

            RewardBonus = rewardBonus;
            m_waveDropItemList = new Dictionary<Int32, KeyValuePair<ItemType, Int32>>();
            m_normalTotalDropItemList = new List<KeyValuePair<ItemType, int>>();
            m_bossTotalDropItemList = new List<KeyValuePair<ItemType, int>>();
        }

        /// <summary>
        /// 将此战斗中随机到的掉落物品放进目标列表中
        /// </summary>
        public static void GetPveBattleDropItemWithOutBattleSimulate(Int32 randomSeed, Int32 pveLevelId, Int32 rewardBonus
            , List<KeyValuePair<ItemType, int>> dropItemList)
        {
            // A fresh RandomInt built from the seed makes the result depend only on the seed, the
            // level config and rewardBonus, because every draw below happens in a fixed order.
            PveBattleDropItemManager dropItemManager = new PveBattleDropItemManager(null, rewardBonus);

            dropItemManager.Random = new RandomInt(randomSeed);
            // Each missing config id throws InvalidConfIdException carrying that id before any
            // drop is calculated.
            dropItemManager.ConfPveLevelInfo = LogicDataHelper.ConfigDataLoader.GetPveLevelInfo(pveLevelId);
            if (dropItemManager.ConfPveLevelInfo == null)
            {
                throw new InvalidConfIdException("Invalid pveLevelId", pveLevelId);
            }
            dropItemManager.ConfBattleInfo = LogicDataHelper.ConfigDataLoader.GetBattleInfo(dropItemManager.ConfPveLevelInfo.BattleId);
            if (dropItemManager.ConfBattleInfo == null)
            {
                throw new InvalidConfIdException("Invalid pveBattleId", dropItemManager.ConfPveLevelInfo.BattleId);
            }

            dropItemManager.ConfWaveList = new List<ConfBattleWaveInfo>();
            foreach (int waveId in dropItemManager.ConfBattleInfo.WaveIdList)
            {
                ConfBattleWaveInfo confWave = LogicDataHelper.ConfigDataLoader.GetBattleWaveInfo(waveId);
                if (confWave == null)
                {
                    throw new InvalidConfIdException("Invalid waveId", waveId);
                }
                dropItemManager.ConfWaveList.Add(confWave);
            }
            dropItemManager.m_waveDropItemList = new Dictionary<Int32, KeyValuePair<ItemType, Int32>>();
            dropItemManager.m_normalTotalDropItemList = new List<KeyValuePair<ItemType, int>>();
            dropItemManager.m_bossTotalDropItemList = new List<KeyValuePair<ItemType, int>>();

            dropItemManager.CalcDropItem();
            // Results are appended to dropItemList, and entries already in it are kept.
            dropItemManager.GetTotalDropItemList(dropItemList);
        }

        /// <summary>
        /// 随机战斗总掉落物品, 并分配给随机的怪物
        /// </summary>
        public void CalcDropItem()
        {
            // Order matters: the per-wave allocation reads the pools that the total roll fills.
            CalcTotalDropItem();
            CalcEachWaveDropItem();
        }

        /// <summary>
        /// 波结束掉落物品
        /// </summary>
        /// <param name="deadActor">导致波结束的死亡角色</param>
        public void OnDropWaveItem(FightActor deadActor)
        {
            MonsterFightActor monster = deadActor as MonsterFightActor;

            // The listener is told only when the dying monster's id has an entry in the allocation
            // map, and the item itself is not passed here.
            if (m_battle != null && m_battle.Listener != null && m_waveDropItemList.ContainsKey(monster.MonsterWaveId))
            {
                // A listener exception is written to the debug output and swallowed, so the battle
                // tick goes on.
                try
                {
                    if (m_battle.Listener != null)
                    {
                        m_battle.Listener.OnWaveEndDropItem(monster, monster.IsBoss);
                    }
                }
                catch (Exception e)
                {
                    Debug.WriteLine(e.ToString());
                }
            }
        }

        /// <summary>
        /// 增加随机出来的总掉落物品信息（到目标列表）
        /// </summary>
        public void GetTotalDropItemList(List<KeyValuePair<ItemType, int>> targetList)
        {
            // Only allocated items are reported: rolled items left without a monster, and items of
            // invalid type, never reach the map.
            foreach (KeyValuePair<Int32, KeyValuePair<ItemType, Int32>> giftInfo in m_waveDropItemList)
            {
                targetList.Add(giftInfo.Value);
            }
        }

        /// <summary>
        /// 获得此战斗的总掉落物品, 并记录每个怪物对应的掉落物品
        /// </summary>
        private void CalcTotalDropItem()
        {
            // RewardBonus is in ten-thousandths of an item: ItemDropMin 2 with bonus 5000 gives
            // (20000+5000)/10000 = 2, while bonus 10000 gives 3, because integer division drops
            // the fraction.
            int normalDropItemMinCount = (ConfPveLevelInfo.ItemDropMin * 10000 + RewardBonus) / 10000;
            int normalDropItemMaxCount = (ConfPveLevelInfo.ItemDropMax * 10000 + RewardBonus) / 10000;
            int bossDropItemMinCount = (ConfPveLevelInfo.BossItemDropMin * 10000 + RewardBonus) / 10000;
            int bossDropItemMaxCount = (ConfPveLevelInfo.BossItemDropMax * 10000 + RewardBonus) / 10000;
            // If Next(n) yields 0 to n-1, the count falls in min..max inclusive; for example, min
            // 2 and max 4 give Next(3)+2, which is 2, 3 or 4.
            int nomalDropItemCount = (Random.Next(normalDropItemMaxCount - normalDropItemMinCount + 1)) + normalDropItemMinCount;
            int bossDropItemCount = (Random.Next(bossDropItemMaxCount - bossDropItemMinCount + 1)) + bossDropItemMinCount;

            if (nomalDropItemCount > 0)
            {
                int weightSum = 0;
                // weightArray holds running totals: weights 3, 0, 5 give [3, 3, 8] and a weightSum
                // of 8.
                int[] weightArray = new int[ConfPveLevelInfo.ItemDropList.Count];
                for (int i = 0; i < ConfPveLevelInfo.ItemDropList.Count; i++)
                {
                    int weight = ConfPveLevelInfo.ItemDropList[i].Weight;
                    weightSum += weight;
                    weightArray[i] = weightSum;
                }

                // A pool whose weights sum to zero yields no items even when the count is
                // positive.
                if (weightSum > 0)
                {
                    for (int i = 0; i < nomalDropItemCount; i++)
                    {
                        int weightValue = Random.Next(weightSum);
                        // The first running total above the draw picks the entry: a draw of 5 on
                        // [3, 3, 8] gives index 2, draws 0 to 2 give index 0, and the zero-weight
                        // entry at index 1 is never chosen.
                        int dropItemIndex = Array.FindIndex(weightArray, elem => elem > weightValue);

                        m_normalTotalDropItemList.Add(new KeyValuePair<ItemType, int>(ConfPveLevelInfo.ItemDropList[dropItemIndex].Type
                            , ConfPveLevelInfo.ItemDropList[dropItemIndex].Id));
                    }
                }
            }

            if (bossDropItemCount > 0)
            {
                // The boss pool uses the same running-total draw over BossItemDropList, with its
                // own count.
                int weightSum = 0;
                int[] weightArray = new int[ConfPveLevelInfo.BossItemDropList.Count];
                for (int i = 0; i < ConfPveLevelInfo.BossItemDropList.Count; i++)
                {
                    int weight = ConfPveLevelInfo.BossItemDropList[i].Weight;
                    weightSum += weight;
                    weightArray[i] = weightSum;
                }

                if (weightSum > 0)
                {
                    for (int i = 0; i < bossDropItemCount; i++)
                    {
                        int weightValue = Random.Next(weightSum);
                        int dropItemIndex = Array.FindIndex(weightArray, elem => elem > weightValue);

                        m_bossTotalDropItemList.Add(new KeyValuePair<ItemType, int>(ConfPveLevelInfo.BossItemDropList[dropItemIndex].Type
                            , ConfPveLevelInfo.BossItemDropList[dropItemIndex].Id));
                    }
                }
            }
        }

        /// <summary>
        /// 获得每一波怪的掉落奖励，作为战斗中波结束发放的依据
        /// </summary>
        private void CalcEachWaveDropItem()
        {
            List<int> normalWaveMonsterList = new List<int>();
            List<int> bossWaveMonsterList = new List<int>();
            // Zero means no boss was found; a later IsBoss monster in a boss wave overwrites an
            // earlier one.
            int bossMonster = 0;
            ConfWaveList.ForEach((ConfBattleWaveInfo wave) =>
            {
                wave.WaveMonsterIdList.ForEach((int monster) =>
                {
                    ConfBattleWaveMonsterInfo waveMonsterInfo = LogicDataHelper.ConfigDataLoader.GetBattleWaveMonsterInfo(monster);
                    // Monster ids with no config are skipped and get no drop.
                    if (waveMonsterInfo == null)
                    {
                        return;
                    }

                    // In boss waves the boss is kept out of the list that gets shuffled, so it can
                    // be placed first; monsters in other waves all join the normal group whatever
                    // their IsBoss flag.
                    if (wave.IsBossWave == 1)
                    {
                        if (waveMonsterInfo.IsBoss == 1)
                        {
                            bossMonster = monster;
                        }
                        else
                        {
                            bossWaveMonsterList.Add(monster);
                        }
                    }
                    else
                    {
                        normalWaveMonsterList.Add(monster);
                    }
                });
            });

            // Normal items go to normal-wave monsters; boss-pool items go to the boss and to the
            // non-boss monsters of boss waves.
            AllocateDropItemToMonsters(normalWaveMonsterList, m_normalTotalDropItemList);
            AllocateDropItemToMonsters(bossWaveMonsterList, m_bossTotalDropItemList, bossMonster);
        }

        /// <summary>
        /// 将每一波怪的怪物列表和该怪物可掉落的物品列表随机匹配
        /// </summary>
        private void AllocateDropItemToMonsters(List<int> waveMonsterList, List<KeyValuePair<ItemType, int>> dropItemList, int bossMonster = 0)
        {
            // With no monsters or no items there is nothing to pair.
            if (0 == waveMonsterList.Count || 0 == dropItemList.Count)
            {
                return;
            }

            //先随机Monster列表
            for (int i = waveMonsterList.Count - 1; i > 0; --i)
            {
                // This is a Fisher-Yates shuffle from the end: each position i swaps with a
                // position j drawn in 0..i from the shared RNG.
                int j = Random.Next(i + 1);
                int temp = waveMonsterList[j];
                waveMonsterList[j] = waveMonsterList[i];
                waveMonsterList[i] = temp;
            }

            if (0 != bossMonster)
            {
                // The boss is inserted after the shuffle, so it always takes the first item of the
                // boss pool.
                waveMonsterList.Insert(0, bossMonster);
            }

            // Item i goes to monster i, so items beyond the monster count are discarded; an
            // invalid-type item still uses up its monster's slot and leaves that monster without a
            // drop.
            for (int i = 0; i < dropItemList.Count; i++)
            {
                if (i < waveMonsterList.Count)
                {
                    if (ItemType.ItemType_Invalid != dropItemList[i].Key)
                    {
                        m_waveDropItemList.Add(waveMonsterList[i], dropItemList[i]);
                    }
                }
            }
        }

        /// <summary>
        /// 随机数类
        /// </summary>
        private RandomInt Random { get; set; }

        /// <summary>
        /// 奖励系数
        /// </summary>
        private int RewardBonus { get; set; }

        /// <summary>
        /// 战斗配置表
        /// </summary>
        private ConfBattleInfo ConfBattleInfo { get; set; }

        /// <summary>
        /// 关卡配置表
        /// </summary>
        private ConfPveLevelInfo ConfPveLevelInfo { get; set; }

        /// <summary>
        /// 战斗波配置列表
        /// </summary>
        private List<ConfBattleWaveInfo> ConfWaveList { get; set; }
    }
}
