/*
 * Loads every config table from JSON files once, at construction, and then serves lookups over
 * them. The constructor scans the config folder and turns each file name into a row class from
 * ConfCardInfo's assembly and namespace. It closes the private LoadTable over that class by
 * reflection to build a Dictionary<int, T> keyed by each row's PrimaryKey, stored in _tables under
 * the row type. Most public getters go through Table<T> or Row<T>, so a missing file or unknown
 * key gives an empty table or null rather than an error. The string and sound tables are also
 * re-keyed by their string ids after all files are read, and random picks go through RandomRow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Quaterex.ProjectM.Config;
using UnityEngine;

namespace Quaterex.ProjectM.ConfigDataLoader
{
    /// <summary>
    /// Reads every config table at construction, one file per row class: &lt;persistent data
    /// folder&gt;&lt;configDataPath&gt;&lt;ConfRowClass&gt;.json, an array of rows. Each table is keyed by
    /// PrimaryKey, which holds the id the lookups are called with. It runs on a worker thread and
    /// touches no Unity object; the tables are not changed after construction.
    /// </summary>
    public class ClientConfigDataLoader : IConfigDataLoader
    {
        /// <summary>
        /// Maps each row class to its table, boxed as object. Only the constructor writes it, and
        /// Table&lt;T&gt; casts the value back, so the entry for type T must hold a
        /// Dictionary&lt;int, T&gt;; building it with MakeGenericMethod(rowType) keeps that true.
        /// </summary>
        private readonly Dictionary<Type, object> _tables = new Dictionary<Type, object>();
        /// <summary>
        /// Second index over the ConfStringTable rows by StringId, filled after all files load;
        /// when two rows share a StringId, the one enumerated later replaces the earlier.
        /// </summary>
        private readonly Dictionary<string, ConfStringTable> _stringTable = new Dictionary<string, ConfStringTable>();
        /// <summary>
        /// Same re-keying for ConfSoundPathTable rows by SoundId, read only by GetSoundPathWithId.
        /// </summary>
        private readonly Dictionary<string, ConfSoundPathTable> _soundPathTable = new Dictionary<string, ConfSoundPathTable>();
        /// <summary>
        /// Used by the pickers that take no Random from the caller: GetClientOnlySystemAnnouncement
        /// and GetRandomName.
        /// </summary>
        private readonly System.Random _random = new System.Random();

        public ClientConfigDataLoader(string configDataPath)
        {
            // TrimStart drops leading slashes so that both "config/" and "/config/" join to the
            // persistent data path with exactly one separator.
            string configDataDir = Application.persistentDataPath + "/" + configDataPath.TrimStart('/');
            // Without the folder the loader stays empty: every Row<T> gives null, every map getter
            // an empty dictionary, and GetStringTableInfo its default row.
            if (!Directory.Exists(configDataDir))
            {
                Debug.LogError("ClientConfigDataLoader::ClientConfigDataLoader no config data at " + configDataDir);
                return;
            }
            // LoadTable is private and generic, so it is fetched with NonPublic | Instance and
            // closed over each row type at run time, since that type is known only from the file
            // name.
            MethodInfo loadTable = typeof(ClientConfigDataLoader).GetMethod("LoadTable", BindingFlags.NonPublic | BindingFlags.Instance);
            // Only files named Conf*.json are read, and the name without its extension is taken as
            // the row class name.
            foreach (string file in Directory.GetFiles(configDataDir, "Conf*.json"))
            {
                // For example, a file ConfItem.json resolves to ConfCardInfo's namespace plus
                // ".ConfItem"; a file with no such class is logged and skipped, and its table
                // stays absent.
                Type rowType = typeof(ConfCardInfo).Assembly.GetType(typeof(ConfCardInfo).Namespace + "." + Path.GetFileNameWithoutExtension(file));
                if (rowType == null)
                {
                    Debug.LogError("ClientConfigDataLoader::ClientConfigDataLoader no row class for " + file);
                    continue;
                }
                // Invoke returns the Dictionary<int, T> as object. An exception inside LoadTable,
                // such as malformed JSON or a PrimaryKey that is not an int, arrives wrapped in
                // TargetInvocationException and leaves the constructor.
                _tables[rowType] = loadTable.MakeGenericMethod(rowType).Invoke(this, new object[] { File.ReadAllText(file) });
            }
            // Must run after the loading loop, because Table<ConfStringTable>() reads _tables;
            // when there is no string file it iterates an empty dictionary.
            foreach (ConfStringTable row in Table<ConfStringTable>().Values)
            {
                _stringTable[row.StringId] = row;
            }
            foreach (ConfSoundPathTable row in Table<ConfSoundPathTable>().Values)
            {
                _soundPathTable[row.SoundId] = row;
            }
            Debug.Log(string.Format("ClientConfigDataLoader::ClientConfigDataLoader {0} tables from {1}", _tables.Count, configDataDir));
        }

        /// <summary>
        /// Deserializes a JSON array into rows of T and keys each row by its PrimaryKey property,
        /// read by reflection because T is only a type parameter here. T needs a public PrimaryKey
        /// whose value unboxes to int, or the cast throws; without that property GetProperty
        /// returns null and the first row fails. A duplicate key keeps the later row, and a JSON
        /// literal null gives an empty table through the ?? fallback.
        /// </summary>
        private Dictionary<int, T> LoadTable<T>(string json)
        {
            PropertyInfo primaryKey = typeof(T).GetProperty("PrimaryKey");
            var table = new Dictionary<int, T>();
            foreach (T row in JsonConvert.DeserializeObject<List<T>>(json) ?? new List<T>())
            {
                table[(int)primaryKey.GetValue(row)] = row;
            }
            return table;
        }

        /// <summary>
        /// The whole table, empty when its file is missing.
        /// </summary>
        private Dictionary<int, T> Table<T>()
        {
            object table;
            // A loaded table is handed out as the stored instance, so a change made through a
            // public map getter is seen by every later lookup. A missing table gives a new empty
            // dictionary on each call, shared with nothing.
            return _tables.TryGetValue(typeof(T), out table) ? (Dictionary<int, T>)table : new Dictionary<int, T>();
        }

        /// <summary>
        /// The row with this key, or null.
        /// </summary>
        private T Row<T>(int key) where T : class
        {
            T row;
            // TryGetValue sets row to default(T), which is null for these classes, when the key is
            // absent.
            Table<T>().TryGetValue(key, out row);
            return row;
        }

        /// <summary>
        /// Picks one element uniformly: the rows are copied to a list so they can be indexed, and
        /// rd.Next(Count) returns 0 to Count-1. With no rows it returns null without drawing, so
        /// the caller's Random is not advanced.
        /// </summary>
        private T RandomRow<T>(System.Random rd, IEnumerable<T> rows) where T : class
        {
            var list = rows.ToList();
            return list.Count == 0 ? null : list[rd.Next(list.Count)];
        }

        /// <summary>
        /// Each one-line getter of this form is a Row&lt;T&gt; lookup by primary key: an id not in
        /// the table, or a table that was never loaded, gives null.
        /// </summary>
        public ConfActiveSkillInfo GetActiveSkillInfo(int activeSkillId) { return Row<ConfActiveSkillInfo>(activeSkillId); }

        public ConfAIInfo GetAIInfo(int aiId) { return Row<ConfAIInfo>(aiId); }

        public ConfAvatarInfo GetAvatarInfo(int avatarInfoId) { return Row<ConfAvatarInfo>(avatarInfoId); }

        public ConfBattleInfo GetBattleInfo(int battleId) { return Row<ConfBattleInfo>(battleId); }

        public ConfBattleWaveInfo GetBattleWaveInfo(int battleWaveId) { return Row<ConfBattleWaveInfo>(battleWaveId); }

        public ConfBattleWaveMonsterInfo GetBattleWaveMonsterInfo(int waveMonsterInfoId) { return Row<ConfBattleWaveMonsterInfo>(waveMonsterInfoId); }

        public ConfBufInfo GetBufInfo(int bufId) { return Row<ConfBufInfo>(bufId); }

        public ConfCardInfo GetCardInfo(int CardId) { return Row<ConfCardInfo>(CardId); }

        public Dictionary<int, ConfCardInfo> GetCardInfoMap() { return Table<ConfCardInfo>(); }

        public ConfCardPictureInfo GetCardPictureInfo(int cardPictureId) { return Row<ConfCardPictureInfo>(cardPictureId); }

        /// <summary>
        /// Enum-keyed lookups like this one use the enum's numeric value as the table key.
        /// </summary>
        public ConfCardProfessionInfo GetCardProfessionInfo(ProfessionType professionType) { return Row<ConfCardProfessionInfo>((int)professionType); }

        public ConfCommonAnimationInfo GetCommonAnimationInfo(int commonAnimationId) { return Row<ConfCommonAnimationInfo>(commonAnimationId); }

        public ConfConfigableConst GetConfigableConst(ConfigableConstId constId) { return Row<ConfConfigableConst>((int)constId); }

        public ConfMainUIDialogInfo GetMainUIDialogInfo(int mainUIDialogId) { return Row<ConfMainUIDialogInfo>(mainUIDialogId); }

        public ConfMonsterInfo GetMonsterInfo(int monsterId) { return Row<ConfMonsterInfo>(monsterId); }

        public ConfPassiveSkillInfo GetPassiveSkillInfo(int passiveSkillId) { return Row<ConfPassiveSkillInfo>(passiveSkillId); }

        public ConfPropertiesGrowsTemplate GetPropertiesGrowsTemplate(int templateId) { return Row<ConfPropertiesGrowsTemplate>(templateId); }

        public ConfDemoPVPEnemy GetDemoPVPEnemyInfo(int enemyId) { return Row<ConfDemoPVPEnemy>(enemyId); }

        public ConfPveInstanceInfo GetPveInstanceInfo(int instanceId) { return Row<ConfPveInstanceInfo>(instanceId); }

        public ConfPveLevelInfo GetPveLevelInfo(int levelId) { return Row<ConfPveLevelInfo>(levelId); }

        public ConfPveLevelListInfo GetPveLevelListInfo(int levelListId) { return Row<ConfPveLevelListInfo>(levelListId); }

        public ConfFlyObjectInfo GetFlyObjectInfo(int flyObjectId) { return Row<ConfFlyObjectInfo>(flyObjectId); }

        /// <summary>
        /// A name is refused when it holds any masked word.
        /// </summary>
        public bool NameCharacterValidCheck(string strCharacter)
        {
            // Words with an empty Name are skipped because every string contains the empty string,
            // which would refuse every name. Example: with the masked word "ab", "xaby" is refused
            // and "xa_b" is accepted; Contains is ordinal and case-sensitive.
            return !Table<ConfMaskWordInfo>().Values.Any(w => !string.IsNullOrEmpty(w.Name) && strCharacter.Contains(w.Name));
        }

        public ConfPlayerLevelInfo GetPlayerLevelInfo(int level) { return Row<ConfPlayerLevelInfo>(level); }

        /// <summary>
        /// DefaultIfEmpty(0) keeps Max from throwing on an empty table, so no rows give 0;
        /// otherwise it gives the highest key, e.g. keys 1 to 60 give 60.
        /// </summary>
        public int GetMaxPlayerLevel() { return Table<ConfPlayerLevelInfo>().Keys.DefaultIfEmpty(0).Max(); }

        public ConfCardLevelInfo GetCardLevelInfo(int level) { return Row<ConfCardLevelInfo>(level); }

        public ConfCardEvolutionLevelInfo GetCardEvolutionLevelInfo(int evolutionLevel) { return Row<ConfCardEvolutionLevelInfo>(evolutionLevel); }

        public ConfCardOverFlyLevelInfo GetCardOverFlyLevelInfo(int overFlyLevel) { return Row<ConfCardOverFlyLevelInfo>(overFlyLevel); }

        public ConfCardSellBasicInfo GetCardSellBasicInfo(int cardStar) { return Row<ConfCardSellBasicInfo>(cardStar); }

        public ConfCardEvolutionCost GetCardEvolutionCost(int costId) { return Row<ConfCardEvolutionCost>(costId); }

        public ConfCardEvolutionTemplate GetCardEvoutionTemplate(int templateId) { return Row<ConfCardEvolutionTemplate>(templateId); }

        public ConfItem GetItemInfo(int itemId) { return Row<ConfItem>(itemId); }

        public ConfStaticBox GetStaticBoxInfo(int sBoxId) { return Row<ConfStaticBox>(sBoxId); }

        public ConfMultiSelectBox GetMultiSelectBoxInfo(int sBoxId) { return Row<ConfMultiSelectBox>(sBoxId); }

        public ConfVIPRandomBoxInfo GetVIPRandomBoxInfo(int vipBoxId) { return Row<ConfVIPRandomBoxInfo>(vipBoxId); }

        public ConfRandomBox GetRandomBoxInfo(int rBoxId) { return Row<ConfRandomBox>(rBoxId); }

        public ConfArenaNPCInfo GetArenaNpcInfo(int rank) { return Row<ConfArenaNPCInfo>(rank); }

        public ConfNPCTemplate GetNpcTemplate(int templateId) { return Row<ConfNPCTemplate>(templateId); }

        public ConfNPCEquipTemplate GetNpcEquipTemplate(int templateId) { return Row<ConfNPCEquipTemplate>(templateId); }

        public ConfNPCKongfuTemplate GetNpcKongfuTemplate(int templateId) { return Row<ConfNPCKongfuTemplate>(templateId); }

        /// <summary>
        /// The row whose rank range holds the rank.
        /// </summary>
        public ConfArenaReward GetArenaReward(int rank)
        {
            // Both ends count: a row with RankMin 11 and RankMax 50 matches ranks 11 and 50. Rows
            // are checked in the dictionary's enumeration order and the first match wins; a rank
            // in no range gives null.
            return Table<ConfArenaReward>().Values.FirstOrDefault(r => r.RankMin <= rank && rank <= r.RankMax);
        }

        public ConfArenaShop GetArenaShopItem(int shopItemId) { return Row<ConfArenaShop>(shopItemId); }

        public ConfArenaHighestRankReward GetArenaHighestRankReward(int arenaRank) { return Row<ConfArenaHighestRankReward>(arenaRank); }

        public ConfVIPPrivilege GetVIPPrivilege(int vipLevel) { return Row<ConfVIPPrivilege>(vipLevel); }

        public ConfCardInfo GetRandomCardByCondition(int subStar, ProfessionType profType, List<int> excludeCardId, System.Random rd)
        {
            // excludeCardId must not be null and is searched linearly for each card. Example: five
            // cards of that SubStar and profession, two of them excluded, leave three, each with
            // chance 1/3; none left gives null.
            return RandomRow(rd, Table<ConfCardInfo>().Values.Where(c => c.SubStar == subStar && c.ProfessionType == profType && !excludeCardId.Contains(c.CardId)));
        }

        public ConfEquip GetEquipInfo(int equipId) { return Row<ConfEquip>(equipId); }

        public ConfEquipEnhanceCost GetEquipEnhanceCost(int enhanceLevel) { return Row<ConfEquipEnhanceCost>(enhanceLevel); }

        public ConfEquipReformTemplate GetEquipReformTemplate(int templateId) { return Row<ConfEquipReformTemplate>(templateId); }

        public ConfAdvancedEquipReformPropertyInfo GetAdvancedEquipReformPropertyInfo(EquipReformPropertyId propertyId) { return Row<ConfAdvancedEquipReformPropertyInfo>((int)propertyId); }

        public ConfNormalEquipReformPropertyInfo GetNormalEquipReformPropertyInfo(EquipReformPropertyId propertyId) { return Row<ConfNormalEquipReformPropertyInfo>((int)propertyId); }

        /// <summary>
        /// Never null: an unknown id gives a row holding defaultValue.
        /// </summary>
        public ConfStringTable GetStringTableInfo(string id, string defaultValue = "")
        {
            ConfStringTable row;
            // The null check is needed because Dictionary.TryGetValue throws on a null key.
            if (id != null && _stringTable.TryGetValue(id, out row))
            {
                return row;
            }
            // The fallback row is built anew on each call and never stored, so _stringTable does
            // not grow with unknown ids.
            return new ConfStringTable { StringId = id, Value = defaultValue };
        }

        public ConfBattleTeamSlotUnlock GetBattleTeamSlotUnlock(int index) { return Row<ConfBattleTeamSlotUnlock>(index); }

        public ConfAccompanyEquipKongfuUnlock GetAccompanyEquipKongfuUnlock(int index) { return Row<ConfAccompanyEquipKongfuUnlock>(index); }

        public ConfKongfu GetKongfuInfo(int kongfuId) { return Row<ConfKongfu>(kongfuId); }

        public ConfKongfu GetRandomKongfuBySubType(System.Random rd, KongfuSubType subType)
        {
            // Uniform over every kongfu row of that SubType; null when there is none.
            return RandomRow(rd, Table<ConfKongfu>().Values.Where(k => k.SubType == subType));
        }

        public ConfKongfu GetRandomKongfuByStar(System.Random rd, byte star, List<int> excludeKongfuList)
        {
            // The exclusion list is matched against each row's ID property rather than its table
            // key.
            return RandomRow(rd, Table<ConfKongfu>().Values.Where(k => k.Star == star && !excludeKongfuList.Contains(k.ID)));
        }

        public ConfKongfuEnhanceTemplate GetKongfuEnhanceTemplate(int templateId) { return Row<ConfKongfuEnhanceTemplate>(templateId); }

        /// <summary>
        /// The level's ExpList holds one value per star, from star 1; int.MaxValue means there is
        /// no next level.
        /// </summary>
        public uint GetKongfuLevelUpExp(int level, byte star)
        {
            ConfKongfuLevelInfo info = Row<ConfKongfuLevelInfo>(level);
            // Star is counted from 1: star 3 reads ExpList[2]. Star 0, a star past the end of the
            // list, or an unknown level all give (uint)int.MaxValue, which is 2147483647.
            if (info == null || star < 1 || star > info.ExpList.Count)
            {
                return (uint)int.MaxValue;
            }
            return info.ExpList[star - 1];
        }

        public ConfKongfuReformCost GetKongfuReformCost(int costId) { return Row<ConfKongfuReformCost>(costId); }

        public ConfKongfuReformTemplate GetKongfuReformTemplate(int templateId) { return Row<ConfKongfuReformTemplate>(templateId); }

        public ConfMallItem GetMallItemById(int mallItemId) { return Row<ConfMallItem>(mallItemId); }

        public ConfArenaFightStaticReward GetArenaFightStaticReward(int level) { return Row<ConfArenaFightStaticReward>(level); }

        public ConfPVPRandomDropLevelBase GetPVPRandomDrop(int level, System.Random rand)
        {
            return RandomRow(rand, Table<ConfPVPRandomDropLevelBase>().Values);
        }

        public ConfKongfuFightStaticReward GetKongfuFightStaticReward(int level) { return Row<ConfKongfuFightStaticReward>(level); }

        public ConfProfessionSkillBall GetProfessionSkillBall(ProfessionType profession) { return Row<ConfProfessionSkillBall>((int)profession); }

        public Dictionary<int, ConfKongfuRobNPCInfo> GetKongfuRobNpcInfoMap() { return Table<ConfKongfuRobNPCInfo>(); }

        public ConfMysteryShop GetMysteryShopItem(int shopItemId) { return Row<ConfMysteryShop>(shopItemId); }

        public ConfActiveInstanceInfo GetActiveInstanceInfo(int instanceId) { return Row<ConfActiveInstanceInfo>(instanceId); }

        /// <summary>
        /// The client's bonus rows carry no times (the server says when they run), so every row is
        /// given.
        /// </summary>
        public List<KeyValuePair<int, ConfActiveInstanceBonus>> GetActiveInstanceBonus(DateTime now) { return Table<ConfActiveInstanceBonus>().ToList(); }

        public ConfGachaInfo GetGachaInfo(int gachaType) { return Row<ConfGachaInfo>(gachaType); }

        public ConfMallRecharge GetMallRechargeInfo(int rechargeId) { return Row<ConfMallRecharge>(rechargeId); }

        public ConfPropertiesNameInfo GetPropertiesNameInfo(PropertiesId id) { return Row<ConfPropertiesNameInfo>((int)id); }

        public IEnumerable<KeyValuePair<int, ConfMallRecharge>> GetMallRechargeMap() { return Table<ConfMallRecharge>(); }

        public IEnumerable<KeyValuePair<int, ConfFirstRechargeGiftBox>> GetFirstRechargeGfitBoxMap() { return Table<ConfFirstRechargeGiftBox>(); }

        public IEnumerable<KeyValuePair<int, ConfSignInInfo>> GetSignInInfoMap() { return Table<ConfSignInInfo>(); }

        public ConfSignInInfo GetSignInInfo(int day) { return Row<ConfSignInInfo>(day); }

        public ConfDailyTaskInfo GetDailyTaskInfo(DailyTaskType taskType) { return Row<ConfDailyTaskInfo>((int)taskType); }

        public IEnumerable<KeyValuePair<int, ConfDailyTaskInfo>> GetDailyTaskInfoMap() { return Table<ConfDailyTaskInfo>(); }

        public ConfDailyTaskBonusBox GetDailyTaskBonusBox(int boxIndex) { return Row<ConfDailyTaskBonusBox>(boxIndex); }

        public ConfJuxianzhuangInstanceInfo GetJuxianzhuangInstanceInfo(int instanceId) { return Row<ConfJuxianzhuangInstanceInfo>(instanceId); }

        // The activity rows below carry no times on the client: the server tells which activity
        // runs, so no row is found by the client's clock.
        public ConfRechargeActiveInfo GetRechargeActiveInfoByTime(DateTime now) { return null; }

        public ConfRechargeActiveInfo GetRechargeActiveInfoById(int activeId) { return Row<ConfRechargeActiveInfo>(activeId); }

        public ConfRechargeActiveRewardTemplate GetConfRechargeActiveRewardTemplate(int id) { return Row<ConfRechargeActiveRewardTemplate>(id); }

        public ConfRechargeActiveRewardInfo GetRechargeActiveRewardInfo(int id) { return Row<ConfRechargeActiveRewardInfo>(id); }

        public ConfDailyRechargeActiveInfo GetDailyRechargeActiveInfoByTime(DateTime now) { return null; }

        public ConfDailyRechargeActiveInfo GetDailyRechargeActiveInfoById(int activeId) { return Row<ConfDailyRechargeActiveInfo>(activeId); }

        public ConfConsumeActiveInfo GetConsumeActiveInfoByTime(DateTime now) { return null; }

        public ConfConsumeActiveInfo GetConsumeActiveInfoById(int activeId) { return Row<ConfConsumeActiveInfo>(activeId); }

        public ConfShortTermRechargeActiveInfo GetShortTermRechargeActiveInfoByTime(DateTime now) { return null; }

        public ConfShortTermRechargeActiveInfo GetShortTermRechargeActiveInfoById(int activeId) { return Row<ConfShortTermRechargeActiveInfo>(activeId); }

        public ConfMailInfo GetMailInfo(int configId) { return Row<ConfMailInfo>(configId); }

        /// <summary>
        /// Uniform over the whole table; an empty table gives null.
        /// </summary>
        public ConfTimeRewardDropInfo GetTimeRewardDropInfo(System.Random rand) { return RandomRow(rand, Table<ConfTimeRewardDropInfo>().Values); }

        public ConfStrengthEnergySupplement GetStrengthEnergySupplement(int buyCount) { return Row<ConfStrengthEnergySupplement>(buyCount); }

        public ConfMainSceneUIFunctionLevelRequirement GetMainSceneUIFunctionLevelRequirement(UIFunctionType functionType) { return Row<ConfMainSceneUIFunctionLevelRequirement>((int)functionType); }

        public IEnumerable<KeyValuePair<UIFunctionType, ConfMainSceneUIFunctionLevelRequirement>> GetMainSceneUIFunctionLevelRequirementMap()
        {
            // Keys are cast back to UIFunctionType, and ToList makes a snapshot, so the result
            // does not follow later changes to the table.
            return Table<ConfMainSceneUIFunctionLevelRequirement>().Select(kv => new KeyValuePair<UIFunctionType, ConfMainSceneUIFunctionLevelRequirement>((UIFunctionType)kv.Key, kv.Value)).ToList();
        }

        public ConfSystemAnnouncement GetSystemAnnouncement(int id) { return Row<ConfSystemAnnouncement>(id); }

        /// <summary>
        /// One of the client-only announcements at random, or an empty string.
        /// </summary>
        public string GetClientOnlySystemAnnouncement()
        {
            // Only AnnouncementType_ClientOnly rows are candidates, drawn with the loader's own
            // _random; when there is no such row the result is the empty string.
            ConfSystemAnnouncement row = RandomRow(_random, Table<ConfSystemAnnouncement>().Values.Where(a => a.Type == AnnouncementType.AnnouncementType_ClientOnly));
            return row == null ? string.Empty : row.Content;
        }

        public ConfTimeLimitedGachaInfo GetCurrentTimeLimitedGachaInfo(int activeId) { return Row<ConfTimeLimitedGachaInfo>(activeId); }

        /// <summary>
        /// The row with the next greater key.
        /// </summary>
        public ConfTimeLimitedGachaInfo GetNextTimeLimitedGachaInfo(int realmId, int activeId)
        {
            // The given key need not exist: with keys 3, 5 and 9, activeId 5 or 6 gives row 9, and
            // activeId 9 gives null.
            return Table<ConfTimeLimitedGachaInfo>().Where(kv => kv.Key > activeId).OrderBy(kv => kv.Key).Select(kv => kv.Value).FirstOrDefault();
        }

        public ConfTimeLimitedCircleInfo GetTimeLimitedCircleInfo(int realmId) { return Row<ConfTimeLimitedCircleInfo>(realmId); }

        public ConfTimeLimitedGachaReward GetTimeLimitedGachaReward(int rank, int configId) { return Row<ConfTimeLimitedGachaReward>(configId); }

        public IEnumerable<KeyValuePair<int, ConfTimeLimitedGachaReward>> GetAllTimeLimitedGachaRewardInfo() { return Table<ConfTimeLimitedGachaReward>(); }

        public IEnumerable<KeyValuePair<int, ConfUserGuideData>> GetUserGuideDataDict() { return Table<ConfUserGuideData>(); }

        public ConfUserGuideData GetUserGuideById(int userGuideId) { return Row<ConfUserGuideData>(userGuideId); }

        /// <summary>
        /// A first, middle and last name, each from a row at random.
        /// </summary>
        public string GetRandomName()
        {
            // The list is built once so that all three draws index the same rows.
            var rows = Table<ConfPlayerRandomNameInfo>().Values.ToList();
            if (rows.Count == 0)
            {
                return string.Empty;
            }
            // The three parts are drawn independently and can come from different rows: with four
            // rows, each of the 64 index triples is equally likely. The parts are joined with no
            // separator.
            return rows[_random.Next(rows.Count)].FirstName + rows[_random.Next(rows.Count)].MiddleName + rows[_random.Next(rows.Count)].LastName;
        }

        public int GetMaxVipLevel() { return Table<ConfVIPPrivilege>().Keys.DefaultIfEmpty(0).Max(); }

        public List<ConfKongfu> GetKeepExistKongfuList(bool isAlwaysExist = true)
        {
            // IsFragmentKeepExsit is compared with the flag, so false returns the rows where it is
            // false rather than all rows.
            return Table<ConfKongfu>().Values.Where(k => k.IsFragmentKeepExsit == isAlwaysExist).ToList();
        }

        public IEnumerable<KeyValuePair<int, ConfPlayerLevelProfit>> GetAllPlayerLevelProfitInfo() { return Table<ConfPlayerLevelProfit>(); }

        public ConfPlayerLevelProfit GetPlayerLevelProfitInfoByIndex(int index) { return Row<ConfPlayerLevelProfit>(index); }

        public ConfTreasureHuntInfo GetTreasureHuntInfoByRand(System.Random rand, int viplevel) { return RandomRow(rand, Table<ConfTreasureHuntInfo>().Values); }

        public ConfTreasureHuntInfo GetTreasureHuntInfoById(int id) { return Row<ConfTreasureHuntInfo>(id); }

        public ConfTreasureHuntCheckerboardInfo GetTreasureHuntCheckerboardInfoById(int id) { return Row<ConfTreasureHuntCheckerboardInfo>(id); }

        public ConfTreasureHuntMapCircleInfo GetTreasureHuntMapCircleInfoById(int id) { return Row<ConfTreasureHuntMapCircleInfo>(id); }

        public ConfTreasureHuntMapCircleGroupInfo GetTreasureHuntMapCircleGroupInfoById(int id) { return Row<ConfTreasureHuntMapCircleGroupInfo>(id); }

        public ConfTreasureHuntTimeInfo GetTreasureHuntTimeInfoByTime(DateTime now) { return null; }

        /// <summary>
        /// Items sort by their SortId; anything else by 0.
        /// </summary>
        public int GetSortIdByItemInfo(ItemType type, int id)
        {
            // Only ItemType_Item ids are looked up in ConfItem; an item id missing from that table
            // also sorts as 0.
            ConfItem item = type == ItemType.ItemType_Item ? Row<ConfItem>(id) : null;
            return item == null ? 0 : item.SortId;
        }

        public ConfCardLinkInfo GetCardLinkInfo(int id) { return Row<ConfCardLinkInfo>(id); }

        public ConfAdventrueEventInfo GetAdventrueEventInfo(int id) { return Row<ConfAdventrueEventInfo>(id); }

        public ConfAdventrueHonourBufInfo GetAdventrueHonourBufInfo(int id) { return Row<ConfAdventrueHonourBufInfo>(id); }

        public ConfAdventrueLevelInfo GetAdventrueLevelInfo(int level) { return Row<ConfAdventrueLevelInfo>(level); }

        public ConfAdventrueRoadInfo GetAdventrueRoadInfo(int type) { return Row<ConfAdventrueRoadInfo>(type); }

        public ConfPlayerFightPowerGift GetFightPowerGiftByIndex(int index) { return Row<ConfPlayerFightPowerGift>(index); }

        public ConfCardSubStartInfo GetCardSubStartInfo(int substar) { return Row<ConfCardSubStartInfo>(substar); }

        public Dictionary<int, ConfPlayerFightPowerGift> GetFightPowerGiftMap() { return Table<ConfPlayerFightPowerGift>(); }

        /// <summary>
        /// Each masked word is replaced by as many '*'.
        /// </summary>
        public string CheckAndReplaceMaskWordInfo(string info)
        {
            // Null and empty input come back unchanged.
            if (string.IsNullOrEmpty(info))
            {
                return info;
            }
            foreach (ConfMaskWordInfo word in Table<ConfMaskWordInfo>().Values)
            {
                // An empty Name is skipped because string.Replace throws on an empty search value.
                if (!string.IsNullOrEmpty(word.Name))
                {
                    // Words run in table order on text that may already be masked, and Replace is
                    // ordinal and case-sensitive. Example: "bad" and then "ba" on "bad ba" give
                    // "*** ba" and then "*** **".
                    info = info.Replace(word.Name, new string('*', word.Name.Length));
                }
            }
            return info;
        }

        public ConfSFExpressTaskInfo GetSFExpressTaskInfo(int id) { return Row<ConfSFExpressTaskInfo>(id); }

        public ConfDaoChangActivityInfo GetDaoChangActivityInfo(int id) { return Row<ConfDaoChangActivityInfo>(id); }

        public IEnumerable<KeyValuePair<int, ConfDaoChangActivityInfo>> GetDaoChangActivityMap() { return Table<ConfDaoChangActivityInfo>(); }

        public ConfDaoChangRewardDetailData GetDaoChangRewardDetailData(int id) { return Row<ConfDaoChangRewardDetailData>(id); }

        public ConfDaoChangSuperBuffInfo GetDaoChangSuperBuffInfo(int id) { return Row<ConfDaoChangSuperBuffInfo>(id); }

        public ConfDaoChangActivityGroupInfo GetDaoChangActivityGroupInfo(int id) { return Row<ConfDaoChangActivityGroupInfo>(id); }

        public IEnumerable<KeyValuePair<int, ConfDaoChangActivityGroupInfo>> GetDaoChangActivityGroupInfoMap() { return Table<ConfDaoChangActivityGroupInfo>(); }

        /// <summary>
        /// The table holds one row.
        /// </summary>
        public ConfDaoChangActivityTimeInfo GetDaoChangActivityTimeInfo() { return Table<ConfDaoChangActivityTimeInfo>().Values.FirstOrDefault(); }

        public ConfDaoChangActivityOpenTime GetDaoChangActivityOpenTime(int realmId)
        {
            // Found by scanning each row's ReamId rather than by table key: the first match in
            // enumeration order, or null.
            return Table<ConfDaoChangActivityOpenTime>().Values.FirstOrDefault(t => t.ReamId == realmId);
        }

        public ConfGuildShop GetGuildShopItem(int shopItemId) { return Row<ConfGuildShop>(shopItemId); }

        public ConfGuildLevelInfo GetGuildLevelInfo(int lv) { return Row<ConfGuildLevelInfo>(lv); }

        public ConfGuildPrayPointMultiInfo GetGuildPrayPointMultiInfo(byte kongfuStar, int num)
        {
            // KongfuStar and Num must both match; rows are scanned in enumeration order and the
            // first match wins, or null.
            return Table<ConfGuildPrayPointMultiInfo>().Values.FirstOrDefault(m => m.KongfuStar == kongfuStar && m.Num == num);
        }

        public ConfGuildPrayRandomRewardInfo GetGuildPrayRandomRewardInfo(int prayPoint) { return Row<ConfGuildPrayRandomRewardInfo>(prayPoint); }

        public ConfGuildPrayRankRewardInfo GetGuildPrayRankRewardInfo(int rank) { return Row<ConfGuildPrayRankRewardInfo>(rank); }

        public ConfGameMoneySupplement GetGameMoneySupplement(int buyCount) { return Row<ConfGameMoneySupplement>(buyCount); }

        public ConfMysteryBussinessman GetMysteryMysteryBussinessmanItem(int shopItemId) { return Row<ConfMysteryBussinessman>(shopItemId); }

        public IEnumerable<KeyValuePair<int, ConfMysteryBussinessman>> GetMysteryMysteryBussinessmanMap() { return Table<ConfMysteryBussinessman>(); }

        public ConfVIPProfitInfo GetVIPProfitInfoByTime(DateTime now) { return null; }

        public ConfVIPProfitInfo GetVIPProfitInfoById(int activeId) { return Row<ConfVIPProfitInfo>(activeId); }

        public ConfVIPProfitRewardTemplate GetConfVIPProfitRewardTemplate(int id) { return Row<ConfVIPProfitRewardTemplate>(id); }

        public ConfDiscountMallInfo GetDiscountMallInfoByTime(DateTime now) { return null; }

        public ConfDiscountMallItemListTemplate GetConfDiscountMallItemListTemplate(int id) { return Row<ConfDiscountMallItemListTemplate>(id); }

        public ConfLoginGiftInfo GetLoginGiftInfoByTime(DateTime now) { return null; }

        public Dictionary<int, ConfPveInstanceInfo> GetPveInstanceInfoMap() { return Table<ConfPveInstanceInfo>(); }

        public Dictionary<int, ConfArenaReward> GetArenaRewardMap() { return Table<ConfArenaReward>(); }

        public Dictionary<int, ConfArenaShop> GetArenaShopMap() { return Table<ConfArenaShop>(); }

        public Dictionary<int, ConfVIPPrivilege> GetVIPPrivilegeMap() { return Table<ConfVIPPrivilege>(); }

        public Dictionary<int, ConfKongfu> GetKongfuMap() { return Table<ConfKongfu>(); }

        public Dictionary<int, ConfEquip> GetEquipMap() { return Table<ConfEquip>(); }

        /// <summary>
        /// The sound row for a sound id, or null.
        /// </summary>
        public ConfSoundPathTable GetSoundPathWithId(string id)
        {
            ConfSoundPathTable row;
            // Null is checked first for the same reason as in GetStringTableInfo, but here an
            // unknown id gives null rather than a made-up row.
            return id != null && _soundPathTable.TryGetValue(id, out row) ? row : null;
        }

        /// <summary>
        /// The lines of one story in key order: the rows of that StoryBoardId, up to the one that
        /// ends the story.
        /// </summary>
        public List<ConfStoryBoard> GetStoryBoardListWithStartId(int storyBoardId)
        {
            var list = new List<ConfStoryBoard>();
            // Rows are sorted by key because Dictionary enumeration order is unspecified. Example:
            // rows 101, 102 and 103 of this StoryBoardId with StoryEndFlag on 102 give [101, 102];
            // with no end flag every row of that id is returned, and no rows give an empty list.
            foreach (var kv in Table<ConfStoryBoard>().Where(kv => kv.Value.StoryBoardId == storyBoardId).OrderBy(kv => kv.Key))
            {
                list.Add(kv.Value);
                if (kv.Value.StoryEndFlag)
                {
                    break;
                }
            }
            return list;
        }

        /// <summary>
        /// The story that the level's battle plays at this trigger, or null.
        /// </summary>
        public ConfBattleStory GetBattleStoryWithLevelIdAndStoryType(int levelId, StoryTriggerType storyType)
        {
            // Two steps: the level gives its BattleId, and then the stories are scanned for that
            // BattleId and trigger; an unknown level returns null before any scan.
            ConfPveLevelInfo level = Row<ConfPveLevelInfo>(levelId);
            if (level == null)
            {
                return null;
            }
            return Table<ConfBattleStory>().Values.FirstOrDefault(s => s.BattleId == level.BattleId && s.StoryTrigerType == storyType);
        }
    }
}
