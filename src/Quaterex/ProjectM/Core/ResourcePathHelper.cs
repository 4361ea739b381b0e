/*
 * Maps the logical resource names used by the game to asset paths under Assets/ArtistAssets. The
 * static constructor fills the map once; the runtime runs it before the first call to GetResPath,
 * and after that the map is only read. Most values are prefab paths. The icon entries carry a '#'
 * suffix after an Items.prefab path, and GetResPath returns that suffix unchanged. An unknown name
 * gives null rather than an exception.
 */
using System.Collections.Generic;
namespace Quaterex.ProjectM.Core
{
    public static class ResourcePathHelper
    {
        /// <summary>
        /// Keys use the default string comparer, so lookups are case-sensitive: "MallUI" resolves
        /// but "mallui" does not.
        /// </summary>
        private static Dictionary<string, string> resName2PathMap;

        static ResourcePathHelper()
        {
            resName2PathMap = new Dictionary<string, string>();
            // Every entry is set through the indexer, which adds a new key or silently replaces
            // the value of an existing one, whereas Add would throw on a repeated key.
            resName2PathMap["LoginUI"] = "Assets/ArtistAssets/Prefabs/UI/LoginUIPrefab.prefab";
            resName2PathMap["ReloginUI"] = "Assets/ArtistAssets/Prefabs/UI/ReloginPrefab.prefab";

            // Keys do not always match file names. For example, "SelectItemNumPrefab" points at
            // SelectItemNumberPrefab.prefab, so take paths from this table rather than deriving
            // them from the key.
            resName2PathMap["OpeningUI"] = "Assets/ArtistAssets/Prefabs/UI/OpeningUIPrefab.prefab";
            resName2PathMap["NetWorkingUI"] = "Assets/ArtistAssets/Prefabs/UI/NetWorkingUIPrefab.prefab";
            resName2PathMap["LoadingUI"] = "Assets/ArtistAssets/Prefabs/UI/LoadingUIPrefab.prefab";
            resName2PathMap["GetItemUI"] = "Assets/ArtistAssets/Prefabs/UI/GetItemUIPrefab.prefab";
            resName2PathMap["TipsWindowUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/TipsWindowUIPrefab.prefab";
            resName2PathMap["SelectItemNumPrefab"] = "Assets/ArtistAssets/Prefabs/UI/SelectItemNumberPrefab.prefab";
            resName2PathMap["SimpleFunctionalDlgUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/SimpleFunctionalDlgUIPrefab.prefab";
            resName2PathMap["GiftPreviewUI"] = "Assets/ArtistAssets/Prefabs/UI/GiftPreviewPrefab.prefab";
            resName2PathMap["InfoListUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/InfoListUIPrefab.prefab";

            // MainSceneUI resolves to MainSceneUIEX.prefab, and MainSceneCharacterShow lives under
            // Prefabs/Scene rather than Prefabs/UI; the folder varies from entry to entry.
            resName2PathMap["MainSceneUIBG"] = "Assets/ArtistAssets/Prefabs/UI/MainSceneBG.prefab";
            resName2PathMap["MainSceneUI"] = "Assets/ArtistAssets/Prefabs/UI/MainSceneUIEX.prefab";
            resName2PathMap["PlayerInfoUI"] = "Assets/ArtistAssets/Prefabs/UI/PlayerInfoUIPrefab.prefab";
            resName2PathMap["UserGuideRename"] = "Assets/ArtistAssets/Prefabs/UI/UserGuideRenamePrefab.prefab";
            resName2PathMap["SettingsUI"] = "Assets/ArtistAssets/Prefabs/UI/SettingsUIPrefab.prefab";
            resName2PathMap["MainSceneCharacterShow"] = "Assets/ArtistAssets/Prefabs/Scene/CharacterShow.prefab";

            // DailyTaskUI maps to PveDailyTaskUIPrefab.prefab and ChatLogUIPrefab to
            // ChatUIPrefab.prefab. GameActivityUI is the one entry in this group stored in a
            // GameActivity subfolder.
            resName2PathMap["DailyTaskUI"] = "Assets/ArtistAssets/Prefabs/UI/PveDailyTaskUIPrefab.prefab";
            resName2PathMap["MailListUI"] = "Assets/ArtistAssets/Prefabs/UI/MailListUIPrefab.prefab";
            resName2PathMap["SignInItemUI"] = "Assets/ArtistAssets/Prefabs/UI/SignInUIPrefab.prefab";
            resName2PathMap["MailDetailInfoUI"] = "Assets/ArtistAssets/Prefabs/UI/MailDetailInfoUIPrefab.prefab";
            resName2PathMap["GameActivityUI"] = "Assets/ArtistAssets/Prefabs/UI/GameActivity/GameActivityUIPrefab.prefab";
            resName2PathMap["AnnouncementUI"] = "Assets/ArtistAssets/Prefabs/UI/AnnouncementPrefab.prefab";
            resName2PathMap["TreasureHuntUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/TreasureHuntUIPrefab.prefab";
            resName2PathMap["SFExpressageUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/SFExpressageUIPrefab.prefab";
            resName2PathMap["ChatLogUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/ChatUIPrefab.prefab";
            resName2PathMap["GuildListAndCreateUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/GuildListUIPrefab.prefab";
            resName2PathMap["GuildDetailInfoUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/GuildDetailInfoUIPrefab.prefab";
            resName2PathMap["GuildPrayUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/GuildPrayUIPrefab.prefab";

            resName2PathMap["CardSelectUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/CardSelectUIPrefab.prefab";

            // MallRechargeUI resolves to RechargeUIPrefab.prefab, and LackMoneyMsgBoxUIPrefab
            // resolves to a file name without "UI" in it.
            resName2PathMap["MallUI"] = "Assets/ArtistAssets/Prefabs/UI/MallUIPrefab.prefab";
            resName2PathMap["MallItemGiftUI"] = "Assets/ArtistAssets/Prefabs/UI/MallItemGiftUIPrefab.prefab";
            resName2PathMap["MallRechargeUI"] = "Assets/ArtistAssets/Prefabs/UI/RechargeUIPrefab.prefab";
            resName2PathMap["LackMoneyMsgBoxUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/LackMoneyMsgBoxPrefab.prefab";

            resName2PathMap["BattleTeamUI"] = "Assets/ArtistAssets/Prefabs/UI/BattleTeamUIPrefab.prefab";
            resName2PathMap["BattleTeamFormationUI"] = "Assets/ArtistAssets/Prefabs/UI/BattleTeamFormationUIPrefab.prefab";

            // CardInfoCharacterShow sits under Prefabs/Scene. The two success keys are spelled
            // "Success" while their files use "Sucess", so a key must be passed exactly as written
            // here, not rebuilt from a file name.
            resName2PathMap["CardListUI"] = "Assets/ArtistAssets/Prefabs/UI/CardListUIPrefab.prefab";
            resName2PathMap["CardSortUI"] = "Assets/ArtistAssets/Prefabs/UI/CardSortUIPrefab.prefab";
            resName2PathMap["CardInfoDetailPrefab"] = "Assets/ArtistAssets/Prefabs/UI/CardInfoDetailPrefab.prefab";
            resName2PathMap["CardInfoCharacterShow"] = "Assets/ArtistAssets/Prefabs/Scene/CardInfoCharacterShow.prefab";
            resName2PathMap[ "CardInfoEnhanceEffecPrefab" ] = "Assets/ArtistAssets/Prefabs/UI/CardInfoEnhanceEffecPrefab.prefab";
            resName2PathMap[ "LookForDropUIPrefab" ] = "Assets/ArtistAssets/Prefabs/UI/LookForDropUIPrefab.prefab";
            resName2PathMap[ "OverflySuccessUIPrefab" ] = "Assets/ArtistAssets/Prefabs/UI/OverflySucessUIPrefab.prefab";
            resName2PathMap[ "EvolutionSuccessUIPrefab" ] = "Assets/ArtistAssets/Prefabs/UI/EvolutionSucessUIPrefab.prefab";

            // The key begins with "Accompany", but the file is CompanyMessageUIPrefab.prefab.
            resName2PathMap["AccompanyMessageUI"] = "Assets/ArtistAssets/Prefabs/UI/CompanyMessageUIPrefab.prefab";
            
            resName2PathMap["EquipListUI"] = "Assets/ArtistAssets/Prefabs/UI/EquipListUIPrefab.prefab";
            resName2PathMap["EquipKongfuDetailUI"] = "Assets/ArtistAssets/Prefabs/UI/EquipKongfuDetailUIPrefab.prefab";
            // The file name reads "Enhace" while the key reads "Enhance".
            resName2PathMap["EquipEnhanceReformUI"] = "Assets/ArtistAssets/Prefabs/UI/EquipEnhaceReformUIPrefab.prefab";

            resName2PathMap["KongfuListUI"] = "Assets/ArtistAssets/Prefabs/UI/KongfuListUIPrefab.prefab"; ;
            resName2PathMap["KongfuReformEnhanceUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/KongfuReformEnhanceUIPrefab.prefab";

            resName2PathMap["ItemListUI"] = "Assets/ArtistAssets/Prefabs/UI/ItemListUIPrefab.prefab";
            resName2PathMap["ItemInfoUI"] = "Assets/ArtistAssets/Prefabs/UI/ItemInfoUIPrefab.prefab";
            resName2PathMap["MultiSelectBoxUI"] = "Assets/ArtistAssets/Prefabs/UI/MultiSelectBoxUIPrefab.prefab";

            resName2PathMap["ShopListUI"] = "Assets/ArtistAssets/Prefabs/UI/ShopListUIPrefab.prefab";

            resName2PathMap["DecomposeUI"] = "Assets/ArtistAssets/Prefabs/UI/DecomposeUIPrefab.prefab";

            // PveInstanceUI resolves to the Ex variant of its prefab, the sweep-result key
            // resolves to SweepMsgUIPrefab.prefab, and LockEffectPrefab points into the UI/Effect
            // subfolder.
            resName2PathMap["PveInstanceUI"] = "Assets/ArtistAssets/Prefabs/UI/PveInstanceUIPrefabEx.prefab";
            resName2PathMap["PveInstanceLevelsUI"] = "Assets/ArtistAssets/Prefabs/UI/PveInstanceLevelsUIPrefab.prefab";
            resName2PathMap["PveInstanceLevelsBoxRewardPrefab"] = "Assets/ArtistAssets/Prefabs/UI/PveInstanceLevelBoxRewardPrefab.prefab";
            resName2PathMap["PveInstanceLeveSweepResultUI"] = "Assets/ArtistAssets/Prefabs/UI/SweepMsgUIPrefab.prefab";
            resName2PathMap["LockEffectPrefab"] = "Assets/ArtistAssets/Prefabs/UI/Effect/LockEffectUIPrefab.prefab";

            resName2PathMap["PVEEventUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/PVEEventUIPrefab.prefab";
            resName2PathMap["ChuangWangBaoZangUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/ChuangWangBaoZangUIPrefab.prefab";
            resName2PathMap["JuXianZhuangWeiRenUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/JuxianzhuangweirenUIPrefab.prefab";
            resName2PathMap["JuXianZhuangDifficultSelectUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/DifficultSelectPrefab.prefab";
            resName2PathMap["JuXianZhuangLevelActionUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/JuXianZhuangLevelActionUIPrefab.prefab";
            resName2PathMap["AdventureUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/AdventureUIPrefab.prefab";
            //PvpArena
            resName2PathMap["PvpArenaUI"] = "Assets/ArtistAssets/Prefabs/UI/PvpArenaUIPrefab.prefab";
            // The key reads "Relplay" while its file reads "Replay"; callers must use the key's
            // spelling.
            resName2PathMap["PvpArenaRelplayListUI"] = "Assets/ArtistAssets/Prefabs/UI/PvpReplayListUIPrefab.prefab";
            resName2PathMap["HistoryBestRecordPrefab"] = "Assets/ArtistAssets/Prefabs/UI/HistoryBestRecordPrefab.prefab";

            resName2PathMap["KongfuRobUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/KongfuRobPrefab.prefab";
            resName2PathMap["AvoidBattleMsgBoxPrefab"] = "Assets/ArtistAssets/Prefabs/UI/AvoidBattleMsgBoxPrefab.prefab";
            resName2PathMap["KongfuOpponentSelectPrefab"] = "Assets/ArtistAssets/Prefabs/UI/KongfuOpponentSelectPrefab.prefab";
            resName2PathMap["KongfuOpponentSelectBoxRewardUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/KongfuOpponentSelectBoxRewardUIPrefab.prefab";
            // Here the spelling is the other way round: the key says "Replay" and the file says
            // "Relplay". KongfuRobBattleResultUIPrefab is the only entry in this group whose
            // prefab sits in UI/Battle.
            resName2PathMap["KongfuRobDlgReplayListUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/DlgRelplayListPrefab.prefab";
            resName2PathMap["KongfuRobBattleResultUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/Battle/KongfuRobBattleResultUI.prefab";
            resName2PathMap["KongfuRobHelpInfoUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/KongfuRobHelpInfoPrefab.prefab";

            // The three BattleScene_ keys are split across folders: the field and background are
            // under Prefabs/Scene, and the UI is under Prefabs/UI/Battle.
            resName2PathMap["BattleScene_Field"] = "Assets/ArtistAssets/Prefabs/Scene/BattleField.prefab";
            resName2PathMap["BattleScene_UI"] = "Assets/ArtistAssets/Prefabs/UI/Battle/BattleEXUI.prefab";
            resName2PathMap["BattleScene_BG"] = "Assets/ArtistAssets/Prefabs/Scene/BattleBG.prefab";

            // PveBattleResultModelScenne, spelled with a double n, is a Scene prefab, and
            // ExpressLevelUpUI resolves to LevelUpUIPrefab.prefab.
            resName2PathMap["PveBattleResultModelScenne"] = "Assets/ArtistAssets/Prefabs/Scene/PveBattleResultFightersShow.prefab";
            resName2PathMap["PveBattleResultExpPBUI"] = "Assets/ArtistAssets/Prefabs/UI/Battle/PveBattleResultExpUI.prefab";
            resName2PathMap["PveBattleResultUI"] = "Assets/ArtistAssets/Prefabs/UI/Battle/PveBattleResultUI.prefab";
            resName2PathMap["ExpressLevelUpUI"] = "Assets/ArtistAssets/Prefabs/UI/LevelUpUIPrefab.prefab";
            resName2PathMap["PveInstanceNextUnlockTips"] = "Assets/ArtistAssets/Prefabs/UI/PveInstanceNextUnlockTips.prefab";
            resName2PathMap["MysteryBussinessmanIntoUI"] = "Assets/ArtistAssets/Prefabs/UI/MysteryBussinessmanIntoUIPrefab.prefab";

            // Capitalisation differs within this group, as in PvpBattleScene_UI versus
            // PVPBattleResultUI. Because matching is case-sensitive, a lookup with the other
            // casing returns null.
            resName2PathMap["PvpBattleScene_UI"] = "Assets/ArtistAssets/Prefabs/UI/Battle/PvpBattleEXUI.prefab";
            resName2PathMap["PvpRankUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/PVPArenaRankUI.prefab";
            resName2PathMap["PvpBattleReplayResultUI"] = "Assets/ArtistAssets/Prefabs/UI/PvpBattleReplayResultUI.prefab";
            resName2PathMap["PVPBattleResultUI"] = "Assets/ArtistAssets/Prefabs/UI/Battle/PVPBattleResultUI.prefab";
            resName2PathMap["PvpRewardCheckUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/PvpRewardCheckUIPrefab.prefab";
            resName2PathMap["DaoChangUIPrefab"] = "Assets/ArtistAssets/Prefabs/UI/DaoChangUIPrefab.prefab";
            resName2PathMap["DemoPvpBattleUI"] = "Assets/ArtistAssets/Prefabs/UI/Battle/DemoPvpBattleUI.prefab";
            resName2PathMap["UserGuideBattle_UI"] = "Assets/ArtistAssets/Prefabs/UI/Battle/UserGuideUIBattlePrefab.prefab";
            
            // Unlike the prefab entries, this value ends with '#' and an entry name after
            // Items.prefab, and GetResPath hands the combined string back as it is.
            resName2PathMap[ "CardSoulIcon" ] = "Assets/ArtistAssets/UI/Icon/Items.prefab#1024_biaohun";
            
            /*******ICON Begin*******/
            //Asset
            resName2PathMap[ "GameMoneyIcon" ] = "Assets/ArtistAssets/UI/Icon/Items.prefab#1016_zhongtongqian";
            // Every icon entry shares Items.prefab as its container and differs only in the part
            // after '#'.
            resName2PathMap[ "GoldMoneyIcon" ] = "Assets/ArtistAssets/UI/Icon/Items.prefab#1019_zhongyuanbao";
            resName2PathMap[ "LegacyPoint" ] = "Assets/ArtistAssets/UI/Icon/Items.prefab#1021_liliandian";
            resName2PathMap[ "ArenaCredit" ] = "Assets/ArtistAssets/UI/Icon/Items.prefab#1023_shengwang";
            resName2PathMap[ "GuildContribute" ] = "Assets/ArtistAssets/UI/Icon/Items.prefab#GuildPoint";
            /*******ICON End*******/

            resName2PathMap["StoryBoardUI"] = @"Assets/ArtistAssets/Prefabs/UI/StoryBoardUIPrefab.prefab";

            //新手引导相关UI .
            resName2PathMap[ "PlayerNameChange" ] = @"Assets/ArtistAssets/Prefabs/UI/ReNameUIPrefab.prefab";
            // These verbatim @ strings contain no backslashes, so they hold exactly the text that
            // ordinary literals would.
            resName2PathMap[ "BookUIPrefab" ] = @"Assets/ArtistAssets/Prefabs/UI/BookUIPrefab.prefab";
            resName2PathMap[ "UserGuideUIPrefab" ] = @"Assets/ArtistAssets/Prefabs/UI/UserGuideUIPrefab.prefab";

            resName2PathMap["爆菊花"] = @"爆爆爆爆菊花阿阿阿阿";
            resName2PathMap["ooxx"] = "ooxx";
        }

        /// <summary>
        /// Returns the mapped path, or null when the name was never registered. Passing a null
        /// resName throws ArgumentNullException from ContainsKey. Example: GetResPath("LoadingUI")
        /// returns the LoadingUIPrefab.prefab path, while GetResPath("loadingui") returns null.
        /// </summary>
        public static string GetResPath(string resName)
        {
            if(resName2PathMap.ContainsKey(resName))
            {
                return resName2PathMap[resName];
            }
            // A missing name is signalled only by this null, so callers need to check the result
            // before using it as a path.
            return null;
        }
    }
}
