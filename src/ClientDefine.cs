/*
 * Holds shared client constants and a few lookup helpers: outline colors, asset folder paths, icon
 * and sprite names, animator parameter names, character transforms, and world-space spawn and
 * victory coordinates. Many values are plain public static fields rather than const, so any code
 * can reassign them at runtime and every later reader sees the new value. Static initializers run
 * in textual order. MODEL_BASE_POINT_NAME and the points built from it rely on this: they join
 * CHARACTER_MODEL_NAME and CHARACTER_REFBOX_NAME into "Character/Ref_Box", so those two must stay
 * declared above them, or the paths would be built from null. The helper methods turn a
 * profession, a skill-ball bit, a damage type or the current player's name into asset names and
 * preference keys.
 */
using UnityEngine;
using Quaterex.ProjectM.Config;

/// <summary>
/// 定义TA需要访问的场景物体
/// </summary>
public static class ClientDefine
{

    //========== Unity shading常量 ==========
    /// <summary>
    /// 描边宽度
    /// </summary>
    public const float SHADER_OUTLINE_WIDTH = 0.02f;
    /// <summary>
    /// 描边宽度--版本/性能平衡
    /// </summary>
    public const float SHOW_SHADER_OUTLINE_WIDTH = 0.01f;
    // 描边色
    public readonly static Color SHADER_OUTLINE_COLOR = new Color(0x2a / 255.0f, 0x29 / 255.0f, 0x4C / 255.0f);
    /// <summary>
    /// Both outline colors give their channels as 0–255 integers divided by 255.0f. The float
    /// literal forces floating-point division; with an int divisor, each channel would truncate to
    /// 0. Alpha takes Color's default of 1. Because the fields are readonly and Color is a struct,
    /// neither the field nor its components can be changed after initialization.
    /// </summary>
    public readonly static Color SHOW_SHADER_OUTLINE_COLOR = new Color(13 / 255.0f, 12 / 255.0f, 24 / 255.0f);

    #region 资源路径
    //========== 资源路径 ============
    /// <summary>
    /// 角色预制件路径
    /// </summary>
    public static string CHARACTER_PREFAB_PATH = "";
    /// <summary>
    /// 武器预制件路径
    /// </summary>
    public static string WEAPON_PREFAB_PATH = "Assets/ArtistAssets/Characters/Weapon/";
    /// <summary>
    /// 角色附件预制件路径
    /// </summary>
    public static string CHARACTER_ATTACHMENT_PREFAB_PATH = "Assets/ArtistAssets/Characters/Attachments/";
    /// <summary>
    /// 特效预制体资源存储文件夹
    /// 包括技能特效，受击特效
    /// 还包括光球的特效
    /// </summary>
    public static string EFFECT_PREFAB_PATH = "Assets/ArtistAssets/Effects/";
    /// <summary>
    /// 飞行物的路径
    /// </summary>
    public static string FLYOBJECT_PREFAB_PATH = "Assets/ArtistAssets/Effects/FlyObject/";
    /// <summary>
    /// UI类特效预制体资源存储文件夹
    /// 包括民间特效，沙漏动画，控件切换的特效
    /// </summary>
    public const string EFFECT_UI_PATH = "Assets/ArtistAssets/Effects/UI/";
    /// <summary>
    /// 攻击类特效预制体资源存储文件夹
    /// </summary>
    public const string EFFECT_ATTACK_PATH = "Assets/ArtistAssets/Effects/Attack/";
    /// <summary>
    /// 伤害数字的字体
    /// </summary>
    public const string DAMAGE_FONTS_PATH = "Assets/ArtistAssets/Fonts/";

    /// <summary>
    /// 透明图的名字
    /// </summary>
    public const string TRANSPARENT_PNG = "OnePixel";
    #endregion

    #region 充能石图标
    //充能石图标
    public const string SKILLICON_ARROW = "ICON0002-1";
    /// <summary>
    /// GetSkillBallIconWithSkillBallType maps bit 1 to SKILLICON_ATTACK, 2 to SKILLICON_DEFFENCE, 4
    /// to SKILLICON_ARROW and 8 to SKILLICON_HEAL, so the icon suffixes do not follow the bit
    /// order.
    /// </summary>
    public const string SKILLICON_ATTACK = "ICON0002-4";
    public const string SKILLICON_DEFFENCE = "ICON0002-2";
    public const string SKILLICON_HEAL = "ICON0002-3";
    /// <summary>
    /// Fallback for any skill-ball value other than 1, 2, 4 or 8, including 0 and combined bits
    /// such as 3.
    /// </summary>
    public const string SKILLICON_NONE = "ICON0002-0";

    /// <summary>
    /// GetProfessionTypeIcon returns these for ids 1 to 4 in the order SHARPBLADE, IRONBONE,
    /// MASTER, DOCTER, which is not the order they are declared in.
    /// </summary>
    public const string CHAR_ICON_SHARPBLADE = "TB0057";
    public const string CHAR_ICON_DOCTER = "TB0058";
    public const string CHAR_ICON_IRONBONE = "TB0059";
    public const string CHAR_ICON_MASTER = "TB0060";

    #endregion

    #region 战场奖励元素图标
    /// <summary>
    /// BONUS_GOLDEN_CASE and BONUS_PACKAGE hold the same sprite name, so either one shows the same
    /// icon; GetBonusSpriteNameWithType returns this one.
    /// </summary>
    public const string BONUS_GOLDEN_CASE = "ICON0003_1";//金币箱图标

    //以下为掉落箱子
    public const string BONUS_PACKAGE = "ICON0003_1";//战利品袋图标
    #endregion

    #region 角色职业类型
    //角色类型
    public const int ROLE_SHARPBLADE = 1;
    /// <summary>
    /// The role values are distinct powers of two, so several can be ORed into one mask and tested
    /// with &amp;; for example ROLE_SHARPBLADE | ROLE_MASTER is 5.
    /// </summary>
    public const int ROLE_IRONBONE = 2;
    public const int ROLE_MASTER = 4;
    public const int ROLE_DOCTER = 8;
    #endregion

    /// <summary>
    /// 进入大招慢镜和出大招之间的时间片
    /// </summary>
    public const float SKILL_CUTSCENE_TIMESCALE = 0.1f;

    /// <summary>
    /// 战斗速度为1倍
    /// </summary>
    public const float BATTLE_SPEED_NORMAL = 1f;
    /// <summary>
    /// 战斗速度为2倍
    /// </summary>
    public const float BATTLE_SPEED_TWO = 2f;
    /// <summary>
    /// 战斗速度为3倍
    /// </summary>
    public const float BATTLE_SPEED_THREE = 3f;

    /// <summary>
    /// 游戏音效播放偏好设置
    /// </summary>
    public const string PREF_GAME_SOUND = "GameSound";
    /// <summary>
    /// 游戏音乐播放偏好设置
    /// </summary>
    public const string PREF_GAME_MUSIC = "GameMusic";
    /// <summary>
    /// Storyboard播放偏好设置前缀
    /// </summary>
    public const string PREF_STORYBOARD_PREFIX = "StoryBoard";
    
    /// <summary>
    /// 游戏体力全满通知
    /// </summary>
    public const string PREF_GAME_STRENGTHFULL = "StrengthFull";

    /// <summary>
    /// 游戏能量全满通知
    /// </summary>
    public const string PREF_GAME_ENERGYFULL = "EnergyFull";
    /// <summary>
    /// 游戏体力通知
    /// </summary>
    public const string PREF_GAME_STRENGTH = "Strength";

    /// <summary>
    /// 普通怪Z值基准量
    /// </summary>
    public const int ENEMY_STATEBAR_BASEDEPTH = 0;
    /// <summary>
    /// 我方武将Z值基准量
    /// </summary>
    public const int ARMY_STATEBAR_BASEDEPTH = 200;
    /// <summary>
    /// 战斗界面上伤害数字的Z值
    /// </summary>
    public const int DAMAGECOUNT_DEPTH = 300;

    #region 屏幕分辨率
    /// <summary>
    /// 设计宽度
    /// </summary>
    public const int DESIGN_WIDTH = 960;
    /// <summary>
    /// 设计高度
    /// </summary>
    public const int DESIGN_HEIGHT = 640;
    #endregion

    #region 场景对象资源命名
    //========== 场景对象资源命名 ============
    /// <summary>
    /// 角色预制件中，模型名称
    /// </summary>
    public static string CHARACTER_MODEL_NAME = "Character";
    /// <summary>
    /// 角色预制件中，影子名称
    /// </summary>
    public static string CHARACTER_SHADOW_OBJECT_NAME = "Character_Shadow";
    /// <summary>
    /// 角色预制件中 目标底环名称
    /// </summary>
    public static string CHARACTER_TARGET_OBJECT_NAME = "Character_Target";
    /// <summary>
    /// 角色预制件中，己方底环名称
    /// </summary>
    public static string CHARACTER_SELECTION_OBJECT_NAME = "Character_Selection";

	/// <summary>
	/// 角色预制件中，脚底参考点名称
	/// </summary>
	public static string CHARACTER_NEW_FOOT_POINT_NAME = "Point_Foot";

	/// <summary>
	/// 角色预制件中，参考点盒子名称
	/// </summary>
	public static string CHARACTER_REFBOX_NAME = "Ref_Box";
    #endregion

    #region 角色预制件TRS
    //========== 角色预制件TRS ============
    /// <summary>
    /// 模型位置
    /// </summary>
    public static Vector3 MODEL_POSITION = new Vector3(0, -0.5f, 0);
    /// <summary>
    /// 模型朝向
    /// </summary>
    public static Vector3 MODEL_ROTATION = new Vector3(0.0f, 220, 0.0f);
    /// <summary>
    /// 模型缩放
    /// </summary>
    public static Vector3 MODEL_SCALE = new Vector3(1, 1, 1);



    /// <summary>
    /// 影子位置
    /// </summary>
    public static Vector3 SHADOW_POSITION = new Vector3(0, -0.4f, 0.936f);
    /// <summary>
    /// 影子朝向
    /// </summary>
    public static Vector3 SHADOW_ROTATION = new Vector3(38.2f, 180, -1.867f);
    /// <summary>
    /// 影子缩放
    /// </summary>
    public static Vector3 SHADOW_SCALE = new Vector3(0.08f, 1, 0.08f);

    /// <summary>
    /// 选中圈放缩
    /// </summary>
    public static Vector3 SELECTION_SCALE = new Vector3(0.013f, 0.013f, 1f);
    /// <summary>
    /// 指示性敌我位置
    /// </summary>
    public static Vector3 SELECTION_POSITION = new Vector3(0, 0, 5f);
    /// <summary>
    /// 选中圈Z向Offset
    /// </summary>
    public static float SELECTION_Z_VALUE = 0f;

    /// <summary>
    /// 目标标志敌我位置
    /// </summary>
    public static Vector3 TARGETMARK_POSITION = new Vector3(0, 0.1f, -1f);
    /// <summary>
    /// 目标标志缩放
    /// </summary>
    public static Vector3 TARGETMARK_SCALE = new Vector3(0.01f, 0.01f, 1f);


	/// <summary>
	/// Each facing rotation is built once, at class initialization, from Euler angles in degrees
	/// about the Y axis. ARMY_FACING_ROTATION uses the same 220° yaw as MODEL_ROTATION. Quaternion
	/// is a struct, so reading one of these fields gives a copy. The fields are not readonly,
	/// though, so they can be reassigned.
	/// </summary>
	public static Quaternion ARMY_FACING_ROTATION = Quaternion.Euler( new Vector3( 0f, 220, 0.0f ));
	public static Quaternion ENEMY_FACING_ROTATION = Quaternion.Euler( new Vector3( 0f, 145, 0.0f ));
    /// <summary>
    /// A -40° yaw gives the same rotation as 320°; the reverse PvP variant turns to 35° instead.
    /// </summary>
    public static Quaternion ENEMY_FACING_ROATION_PVP = Quaternion.Euler(new Vector3(0, -40, 0));
	public static Quaternion ENEMY_FACING_REVERSE_ROATION_PVP = Quaternion.Euler( new Vector3( 0f, 35, 0.0f ));
    #endregion

    /// <summary>
    /// 角色预制件中 影子预制件名称
    /// </summary>
    public static string CHARACTER_SHADOW_PREFAB_NAME = "ShadowPrefab.prefab";
    /// <summary>
    /// 角色预制件中 目标环预制件名称
    /// </summary>
    public static string TARGET_ARMY_PREFAB_NAME = "TargetArmyPrefab.prefab";
    /// <summary>
    /// 角色预制件中 目标环预制件名称
    /// </summary>
    public static string TARGET_ENEMY_PREFAB_NAME = "TargetEnemyPrefab.prefab";
    /// <summary>
    /// 掉血格挡特效名
    /// </summary>
    public static string BLOCK_EFFECT_NAME = "Assets/ArtistAssets/Effects/Hit/2021_Block.prefab"; 


    #region 模型Tag相关
    /// <summary>
    /// 我方武将Tag
    /// </summary>
    public static string TAG_ARMY_CHARACTER = "ArmyCharacter";
    /// <summary>
    /// 敌方武将Tag
    /// </summary>
    public static string TAG_ENEMY_CHARACTER = "EnemyCharacter";
    #endregion


    #region 模型参考点名称
    /// <summary>
    /// 角色预制体中模型节点
    /// </summary>
    public static string MODEL_BASE_POINT_NAME = CHARACTER_MODEL_NAME + "/" + CHARACTER_REFBOX_NAME;
    /// <summary>
    /// 角色预制体中腰部参考节点
    /// </summary>
    public static string MODEL_WAIST_POINT_NAME = MODEL_BASE_POINT_NAME + "/Bip01";
    /// <summary>
    /// 角色预制体中脚部参考节点
    /// </summary>
	public static string MODEL_FOOT_POINT_NAME = MODEL_BASE_POINT_NAME + "/FootCenter";
	/// <summary>
	/// 右手武器参考点（新）
	/// </summary>
	public static string MODEL_RIGHT_HAND_POINT_NAME = "Character/Ref_Box/Bip01/Bip01 R UpperArm/Bip01 R Hand_Weapons";
	/// <summary>
	/// 左手武器参考点
	/// </summary>
	public static string MODEL_LEFT_HAND_POINT_NAME = "Character/Ref_Box/Bip01/Bip01 L UpperArm/Bip01 L Hand_Weapons";
	
    #endregion

    #region 特效、飞行物相关
    /// <summary>
    /// 飞行物坐标偏移值
    /// </summary>
    public static int FLYOBJECT_OFFSET_X = 600;
    /// <summary>
    /// The fly-object offsets are ints, so they only hold whole-unit values. Because they are
    /// static rather than const, code can retune them at runtime.
    /// </summary>
    public static int FLYOBJECT_OFFSET_Y = 300;

    /// <summary>
    /// 特效Z轴偏移
    /// </summary>
    public static float EFFECT_Z_OFFSET = -2f;
    #endregion

    #region 角色表演相关常量
    /// <summary>
    /// 受击间隔
    /// </summary>
    public static int BLOCK_SHAKING_INTERVAL_FRAMES = 1;
    /// <summary>
    /// 格挡持续时间
    /// </summary>
    public static float CHARACTER_BLOCKING_DURATION = 0.5f;
    /// <summary>
    /// buff等特效持续时间
    /// </summary>
    public static float CHARACTER_BUFF_EFFECT_DURATION = 2f;
    /// <summary>
    /// 施法表现持续时间
    /// </summary>
    public static float CASTING_EFFECT_DURATION = 3.5f;
    #endregion

    #region Unity中的层name
    /// <summary>
    /// 默认层
    /// </summary>
    public static string DEFAULT_LAYER_NAME = "Default";
    /// <summary>
    /// 高亮层
    /// </summary>
    public static string HIGHLIGHT_LAYER_NAME = "HighLight";
    #endregion

    #region CHARACTER的动画参数名
    //char动画参数键值
    //-----------------------------
    //待机
    public static string ANIMATOR_PARAM_IDLE = "StartBattle";
    //弱待机
    public static string ANIMATOR_PARAM_WEAKIDLE = "CharacterWeakIdle";
    //走路
    public static string ANIMATOR_PARAM_WALK = "CharacterMove";
    //普通攻击
    public static string ANIMATOR_PARAM_CLOSEATTACK = "CharacterAttack";
    //远程攻击
    public static string ANIMATOR_PARAM_LONGATTACK = "CharacterLongAttack";
    //暴击攻击(或消耗技能)
    public static string ANIMATOR_PARAM_CRITICALATTACK = "CharacterCritAttack";
    //多重攻击(青)
    public static string ANIMATOR_ANIMATOR_PARAM_MULTISLASH = "CharMultiSlash";
    //消耗技能（3星buff）
    public static string ANIMATOR_PARAM_CONSUMESKILL = "CharacterConsumeSkill";
    //被动技能（水）
    public static string ANIMATOR_PARAM_PASSIVESKILL = "CharacterPassiveSkill";
    //死亡
    public static string ANIMATOR_PARAM_DEAD = "CharacterDead";
    //格挡（NPC攻击才有）
    public static string ANIMATOR_PARAM_BLOCK = "CharacterBlock";
    //庆祝
    public static string ANIMATOR_PARAM_CELEBRATE = "CharacterCelebrate";
    //被击
    public static string ANIMATOR_PARAM_GETHIT = "CharGetHit";
    //背受击
    public static string ANIMATOR_PARAM_BACKGETHIT = "CharGetBackHit";
    //治疗
    public static string ANIMATOR_PARAM_HEAL = "CharacterHeal";
    //远程施法
    public static string ANIMATOR_PARAM_CASTMAGIC = "CharCastMagic";
    //吟唱施法
    public static string ANIMATOR_PARAM_SING = "CharacterSing";
    //充能状态
    public static string ANIMATOR_PARAM_CHARGE = "CharacterCharge";
    //击退(只用于野人替用击晕)
    public static string ANIMATOR_PARAM_KNOCKBACK = "CharacterKnockBack";

    //主动技能
    public static string ANIMATOR_PARAM_POWERSKILLMELEE = "PowerSkill_Melee";
    /// <summary>
    /// Each animator parameter string must match a parameter in the Animator Controller exactly,
    /// including case, or the animator will not find it. These three do not use the Character
    /// prefix that most of the names above share.
    /// </summary>
    public static string ANIMATOR_PARAM_POWERSKILLRANGE = "PowerSkill_Range";
    public static string ANIMATOR_PARAM_SLASHTWICE = "SlashTwice";

    /// <summary>
    /// 昏迷状态动画
    /// </summary>
    public static string ANIMATOR_PARAM_STUNIDLE = "StunIdle";
    #endregion

    #region 角色出生位置（SpawnPoint）
    /// <summary>
    /// 我方默认站位坐标（区分前中后排）
    /// </summary>
    public readonly static Vector3[,] CHARACTER_START_POSITION = new Vector3[,] 
    {
        {//前排===1号位置在3标记位，1精英2标记位，1BOSS1号标记位
         //3标记位--1号位
            new Vector3(-20.708f, -99.075f, -681.5f),
            //1精英2标记位、1BOSS1号标记位--1、2、3号位
            new Vector3(-20.625f, -97.675f, -678.5f),  //2精英4标记位、2BOSS1号标记位--1、2、3号位
			new Vector3(-20.542f, -96.375f, -675.5f)
        },
        {//中排
         //3标记位--2号位
            new Vector3(-19.225f, -99.075f, -681.5f),
            //1精英2标记位、1BOSS1号标记位--4、5、6号位
            new Vector3(-19.175f, -97.675f, -678.5f),  //2精英4标记位、2BOSS1号标记位--4、5、6号位
			new Vector3(-19.125f, -96.375f, -675.5f)
        },
        {//后排
         //3标记位--3号位
            new Vector3(-17.742f, -99.075f, -681.5f),
            //1精英2标记位、1BOSS1号标记位--7、8、9号位
            new Vector3(-17.725f, -97.675f, -678.5f),  //2精英4标记位、2BOSS1号标记位--7、8、9号位
			new Vector3(-17.708f, -96.375f, -675.5f)
        },
        {//前排===1BOSS1号标记位1号位
         //3标记位--4号位
            new Vector3(-16.258f, -99.01f, -681.5f),
            //1精英2标记位、1BOSS1号标记位--1、2、3号位
            new Vector3(-16.275f, -97.66f, -678.5f),  //2精英4标记位、2BOSS1号标记位--1、2、3号位
			new Vector3(-16.2492f, -96.375f, -675.5f)
        },
        {//中排
         //3标记位--5号位
            new Vector3(-14.775f, -99.01f, -681.5f),
            //1精英2标记位、1BOSS1号标记位--4、5、6号位
            new Vector3(-14.825f, -97.66f, -678.5f),  //2精英4标记位、2BOSS1号标记位--4、5、6号位
			new Vector3(-14.875f, -96.375f, -675.5f)
        },
        {//后排
         //3标记位--6号位
            new Vector3(-13.458f, -99.01f, -681.5f),
            //1精英2标记位、1BOSS1号标记位--7、8、9号位
            new Vector3(-13.375f, -97.675f, -678.5f),  //2精英4标记位、2BOSS1号标记位--7、8、9号位
			new Vector3(-13.458f, -96.375f, -675.5f)
        }
		
    };

    /// <summary>
    /// 敌方最多6个,插值后7个阵营的坐标。
    /// </summary>
    public readonly static Vector3[,] BATTLEFIELD_INTERPOLATE_POINT = new Vector3[,]
    {
        {//前排
            new Vector3(-21.5f, -99.7f, -683f),//左
            new Vector3(-21.4f, -98.32f, -680f),
            new Vector3(-21.3f, -97f, -677f),
            new Vector3(-21.2f, -95.75f, -674f)//右
        },
        {//后排
            new Vector3(-12.5f, -99.7f, -683f),//左
            new Vector3(-12.6f, -98.32f, -680f),
            new Vector3(-12.7f, -97f, -677f),
            new Vector3(-12.8f, -95.75f, -674f)//右
        }
    };
    #endregion

    #region 胜利动作和地点

    /// <summary>
    /// Holds seven victory spots in two rows. Four sit at y -99.7, z -667, spaced 2 apart in x from
    /// -20 to -14. Three sit at y -98.5, z -666, at x -19, -17 and -15, each midway between two
    /// spots of the first row. Index 7 or above throws IndexOutOfRangeException. As with the spawn
    /// tables above, readonly fixes only the array reference, so any code can still overwrite the
    /// elements.
    /// </summary>
    public readonly static Vector3[] ARMY_VICTORY_POSITION = new Vector3[]{
            new Vector3(-20f, -99.7f, -667f),
            new Vector3(-18f, -99.7f, -667f), 
            new Vector3(-16f, -99.7f, -667f), 
            new Vector3(-14f, -99.7f, -667f), 
                                              
            new Vector3(-19f, -98.5f, -666f), 
            new Vector3(-17f, -98.5f, -666f), 
            new Vector3(-15f, -98.5f, -666f) 
        };
    #endregion

    /// <summary>
    /// 玩家偏好设置键值：PvE速度
    /// </summary>
    public static string PLAYERPREFS_GAMESPEED_PVE = "GameSpeedPvE";
    /// <summary>
    /// 玩家偏好设置键值：PvP速度
    /// </summary>
    public static string PLAYERPREFS_GAMESPEED_PVP = "GameSpeedPvP";
    /// <summary>
    /// 玩家偏好设置键值：自动战斗开关
    /// </summary>
    public static string PLAYERPREFS_AUTOFIGHT = "AutoFight";

    /// <summary>
    /// Builds the selection-ring path by appending a prefab file name to
    /// CHARACTER_ATTACHMENT_PREFAB_PATH. That folder is a mutable static, so the result reflects
    /// its value at call time.
    /// </summary>
    public static string GetSelectionPrefabName(ProfessionType _proType)
    {
        switch (_proType)
        {
            case ProfessionType.ProfessionType_Shooter: return CHARACTER_ATTACHMENT_PREFAB_PATH + "SelectionArcherPrefab.prefab";
            case ProfessionType.ProfessionType_Attacker: return CHARACTER_ATTACHMENT_PREFAB_PATH + "SelectionWarriorPrefab.prefab";
            case ProfessionType.ProfessionType_Defender: return CHARACTER_ATTACHMENT_PREFAB_PATH + "SelectionKnightPrefab.prefab";
            case ProfessionType.ProfessionType_Healer: return CHARACTER_ATTACHMENT_PREFAB_PATH + "SelectionHealerPrefab.prefab";
            // Any other profession value falls back to the warrior ring, the same prefab as
            // ProfessionType_Attacker, so this method never returns null.
            default: return CHARACTER_ATTACHMENT_PREFAB_PATH + "SelectionWarriorPrefab.prefab";
        }
    }

    /// <summary>
    /// 获取Storyboard的偏好设置键值
    /// </summary>
    /// <param name="_levelId"></param>
    /// <param name="_triggerType"></param>
    /// <param name="_waveId"></param>
    /// <returns></returns>
    public static string GetStoryBoardPlayerPrefKey(int _levelId, string _triggerType, int _waveId = 0)
    {
        // Builds the key by concatenation with no separators: prefix, current player's bjName,
        // level id, trigger type, then wave id. For example, level 12 with trigger "Start" and the
        // default wave 0 gives "StoryBoard" + bjName + "12Start0". bjName is read from
        // GameClient.instance.playerContext on every call, so that context must be set up first,
        // and each player gets separate keys.
        return PREF_STORYBOARD_PREFIX + Quaterex.ProjectM.Core.GameClient.instance.playerContext.bjName + _levelId + _triggerType + _waveId;
    }

    /// <summary>
    /// 获取战斗倍速偏好设置的键值
    /// </summary>
    /// <returns></returns>
    public static string GetPvEBattleSpeedPlayerPrefKey()
    {
        // Appends the player's bjName to "GameSpeedPvE", so each player keeps a separate PvE speed
        // setting.
        return PLAYERPREFS_GAMESPEED_PVE + Quaterex.ProjectM.Core.GameClient.instance.playerContext.bjName;
    }

    /// <summary>
    /// 获取PvP战斗倍速偏好设置的键值
    /// </summary>
    /// <returns></returns>
    public static string GetPvPBattleSpeedPlayerPrefKey()
    {
        // Uses the same scheme as the PvE key with a different prefix, so PvE and PvP speeds for
        // one player are stored under different keys.
        return PLAYERPREFS_GAMESPEED_PVP + Quaterex.ProjectM.Core.GameClient.instance.playerContext.bjName;
    }

    /// <summary>
    /// 获取自动战斗偏好设置的键值
    /// </summary>
    /// <returns></returns>
    public static string GetAutoFightPlayerPrefKey()
    {
        // Per-player auto-fight key: PLAYERPREFS_AUTOFIGHT followed by bjName, both read at call
        // time.
        return PLAYERPREFS_AUTOFIGHT + Quaterex.ProjectM.Core.GameClient.instance.playerContext.bjName;
    }

    /// <summary>
    /// 获取职业类型对应的能量球类型
    /// </summary>
    /// <param name="_proType"></param>
    /// <returns></returns>
    public static int GetSkillBallTypeWithProfessionType(ProfessionType _proType)
    {
        // Turns a profession into a single bit by shifting 1 left by the enum's integer value
        // minus one, so values 1, 2, 3 and 4 give 1, 2, 4 and 8. C# masks an int shift count to
        // its low five bits. A value of 0 therefore shifts by 31 and yields int.MinValue, which
        // GetSkillBallIconWithSkillBallType maps to SKILLICON_NONE.
        return (1 << ((int)_proType-1));
    }

    /// <summary>
    /// 根据技能球类型获取对应贴图名字
    /// </summary>
    /// <param name="skillBallType"></param>
    /// <returns></returns>
    public static string GetSkillBallIconWithSkillBallType(int skillBallType)
    {
        // Expects exactly one bit, as GetSkillBallTypeWithProfessionType produces. A value with
        // several bits set, such as 5, matches no case and gets SKILLICON_NONE.
        switch (skillBallType)
        {
            case 1: return SKILLICON_ATTACK;
            case 2: return SKILLICON_DEFFENCE;
            case 4: return SKILLICON_ARROW;
            case 8: return SKILLICON_HEAL;
            default: return SKILLICON_NONE;
        }
    }

    /// <summary>
    /// 通过角色职业类型获取对应能量球贴图
    /// </summary>
    /// <param name="_professionType"></param>
    public static string GetSkillIconWithProfessionType(ProfessionType _professionType)
    {
        // Chains the two lookups, profession to bit and then bit to icon name. A profession whose
        // enum value is 4 gives 1 << 3 = 8, which maps to SKILLICON_HEAL.
        int _skillBallType = ClientDefine.GetSkillBallTypeWithProfessionType(_professionType);
        return ClientDefine.GetSkillBallIconWithSkillBallType(_skillBallType);
    }

    /// <summary>
    /// 获取职业类型对应的类型标识图标
    /// </summary>
    /// <param name="_professionId"></param>
    /// <returns></returns>
    public static string GetProfessionTypeIcon(int _professionId)
    {
        // Takes a plain id from 1 to 4, not a ROLE_* bit value, so 3 maps to CHAR_ICON_MASTER even
        // though ROLE_MASTER is 4.
        switch (_professionId)
        {
            case 1: return CHAR_ICON_SHARPBLADE;
            case 2: return CHAR_ICON_IRONBONE;
            case 3: return CHAR_ICON_MASTER;
            case 4: return CHAR_ICON_DOCTER;
            // Ids outside 1 to 4 return null rather than a fallback icon, so callers must check
            // the result before using it as a name.
            default: return null;
        }
    }

    /// <summary>
    /// 获取战斗中飘血字体名称
    /// </summary>
    /// <param name="_type">伤害数字的类型</param>
    /// <returns>根据伤害类型返回打开的字体路径</returns>
    public static string GetFontNameWithDamageType(EDamageType _type)
    {
        // Appends a font prefab name to DAMAGE_FONTS_PATH based on the damage type. Ordinary hits,
        // critical strikes and any type without a case all share CommonBlackNumFont. Healing,
        // active-skill damage, poison and dodge each get their own font.
        switch (_type)
        {
            //1,普通伤害类型
            case EDamageType.eOrdinary:
                return DAMAGE_FONTS_PATH + "CommonBlackNumFont.prefab";
            //治疗
            case EDamageType.eHealing:
                return DAMAGE_FONTS_PATH + "BattleGreenNumFont.prefab";
            //暴击
            case EDamageType.eCriticalStrike:
                return DAMAGE_FONTS_PATH + "CommonBlackNumFont.prefab";
            //主动技能伤害
            case EDamageType.eHurtByActiveSkill:
                return DAMAGE_FONTS_PATH + "BattleRedNumFont.prefab";
            //中毒以后的伤血
            case EDamageType.ePoison:
                return DAMAGE_FONTS_PATH + "BattleVioletNumFont.prefab";
            //闪避 
            case EDamageType.eDodge:
                // Dodge uses the buff-name font instead of a number font.
                return DAMAGE_FONTS_PATH + "BattleBuffNameFont.prefab";
            // default normal
            default:
                return DAMAGE_FONTS_PATH + "CommonBlackNumFont.prefab";
        }
    }

    /// <summary>
    /// 根据奖励飞行物的类型获取对应的奖励图片的名字
    /// </summary>
    /// <param name="_isBossBonus"></param>
    /// <returns></returns>
    public static string GetBonusSpriteNameWithType(bool _isBossBonus)
    {
        // Returns BONUS_GOLDEN_CASE whether _isBossBonus is true or false.
        return ClientDefine.BONUS_GOLDEN_CASE;
    }
   
}
