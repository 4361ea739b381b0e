/*
 * Drives the visual side of a battle scene: it places characters, projectiles, backgrounds and
 * skill effects under fixed container transforms and later clears them, turning simulator points
 * into scene positions through PMCommonUtility. It also runs timed presentation sequences with
 * iTween, coroutines and the camera shake component. These include mask planes that fade in and
 * out, and the skill cut-in, where the scene darkens and one character moves to a highlight layer.
 * They also include the PvP start effect and the reward coin burst, which counts coins until all
 * have landed. Callers learn when these sequences end through three events, which ClearContext
 * drops. Start must run before ClearContext and the highlight-grid methods, because it builds the
 * indicator and grid lists they index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;

public class BattleSceneController : Quaterex_Behaviour
{
    /// <summary>
    /// Length in seconds of one burst round; GenerateGoldCoin starts a new round, and resets its
    /// spawn clock, each time its round timer passes this.
    /// </summary>
    private const float mSingleRoundDuration = 0.5f;  
    /// <summary>
    /// Seconds between coins within a round, so one 0.5 s round spawns roughly 24 or 25 coins
    /// depending on frame timing.
    /// </summary>
    private const float mGoldCoinBurstInterval = 0.02f;
    /// <summary>
    /// Radius of the circle around the burst origin on which coins are born.
    /// </summary>
    private const float mBurstStartRadius = 0.3f;
    /// <summary>
    /// Multiplied by 9.25 in BurstGoldCoins, giving 740 degrees per second as the speed at which
    /// the birth point travels around that circle.
    /// </summary>
    private const float mCoinBurstAngel = 80.0f;

    [AutoBindAttribute("DraggingLine", BindRange.InSamePrefab)]
    public BJDraggingLine draggingLine;
    [AutoBindAttribute("Directional light", BindRange.InSamePrefab)]
    public Light sceneLight;
    [AutoBindAttribute("CutInAnimHLLight", BindRange.InChildren)]
    public Light cutInAnimLight;

    /*技能范围层和掩藏层*/
    [AutoBindAttribute("AreaObjects", BindRange.InChildren)]
    public GameObject skillRangeAreaGroup;
    [AutoBindAttribute("BattleSceneMaskPlane", BindRange.InChildren)]
    public MeshRenderer battleSceneMaskPlane;
    [AutoBindAttribute("SkillRangeGroup/SkillRangeMaskPlane", BindRange.InChildren)]
    public MeshRenderer skillRangeMaskPlane;
    [AutoBindAttribute("SkillCutSceneMaskPlane" , BindRange.InChildren)]
    public MeshRenderer skillCutSceneMaskPlane;

    [UnbindDependenceAttribute]
    [AutoBindAttribute("Assets/ArtistAssets/Prefabs/UI/Battle/SkillRangeCirclePrefab.prefab" , BindRange.InProject)]
    public GameObject rangeCirclePrefab;
    [UnbindDependenceAttribute]
    [AutoBindAttribute("Assets/ArtistAssets/Prefabs/UI/Battle/SkillRangeRecPrefab.prefab" , BindRange.InProject)]
    public GameObject rangeRecPrefab;

    /*奖励阶段金币效果*/
    [UnbindDependenceAttribute]
    [AutoBindAttribute("Assets/ArtistAssets/Prefabs/Scene/GoldCoin.prefab" , BindRange.InProject)]
    public GameObject goldCoinPrefab;
    [UnbindDependenceAttribute]
    [AutoBindAttribute("Assets/ArtistAssets/Prefabs/Scene/SilverCoin.prefab" , BindRange.InProject)]
    public GameObject silverCoinPrefab;
    [UnbindDependenceAttribute]
    [AutoBindAttribute("Assets/ArtistAssets/Effects/UI/5250_flicker2.prefab" , BindRange.InProject)]
    public GameObject coinFlickerEffectPrefab;

    [UnbindDependenceAttribute]
    [AutoBindAttribute("Assets/ArtistAssets/Effects/UI/5110_bettlestart.prefab" , BindRange.InProject)]
    public GameObject pvpStartBattleEffectPrefab;
    //技能卡通过场动画
    [UnbindDependenceAttribute]
    [AutoBindAttribute("Assets/ArtistAssets/Effects/Attack/1231_Cutscene.prefab", BindRange.InProject)]
    public GameObject charActiveSkillSpecialEfect;

    /// <summary>
    /// Parent for spawned coins; touch tests compare coin positions local to this object.
    /// </summary>
    [AutoBindAttribute("", BindRange.InSamePrefab)]
    public GameObject goldCoinsGroup;
    
    //敌方警示线
    [AutoBindAttribute("IndicatorGroup/Indicator0", BindRange.InChildren)]
    public BJEnemyIndicator indicator0;
    [AutoBindAttribute("IndicatorGroup/Indicator1", BindRange.InChildren)]
    public BJEnemyIndicator indicator1;
    [AutoBindAttribute("IndicatorGroup/Indicator2", BindRange.InChildren)]
    public BJEnemyIndicator indicator2;
    /// <summary>
    /// Filled lazily, in Start or on the first ShowEnemyIndicator call, with indicator0 to
    /// indicator2, so line indices 0, 1 and 2 map to those objects.
    /// </summary>
    private List<BJEnemyIndicator> mEnemyIndicators;
    
    
    [AutoBindAttribute("BGGridGroup", BindRange.InChildren)]
    public GameObject bgGridGroup;
    [AutoBindAttribute("BGGridGroup/RightGrid00", BindRange.InChildren)]
    public BJStageGrid grid00;
    [AutoBindAttribute("BGGridGroup/RightGrid01", BindRange.InChildren)]
    public BJStageGrid grid01;
    [AutoBindAttribute("BGGridGroup/RightGrid02", BindRange.InChildren)]
    public BJStageGrid grid02;
    [AutoBindAttribute("BGGridGroup/RightGrid10", BindRange.InChildren)]
    public BJStageGrid grid10;
    [AutoBindAttribute("BGGridGroup/RightGrid11", BindRange.InChildren)]
    public BJStageGrid grid11;
    [AutoBindAttribute("BGGridGroup/RightGrid12", BindRange.InChildren)]
    public BJStageGrid grid12;
    [AutoBindAttribute("BGGridGroup/RightGrid20", BindRange.InChildren)]
    public BJStageGrid grid20;
    [AutoBindAttribute("BGGridGroup/RightGrid21", BindRange.InChildren)]
    public BJStageGrid grid21;
    [AutoBindAttribute("BGGridGroup/RightGrid22", BindRange.InChildren)]
    public BJStageGrid grid22;
    /// <summary>
    /// Built in Start in row order grid00, grid01, grid02, grid10 up to grid22, which is the order
    /// the (X - 3) * 3 + Y index of the highlight methods relies on.
    /// </summary>
    private List<BJStageGrid> mStageGrids;

    //存储战斗场景角色的容器－集团军
    [AutoBindAttribute("ArmyGroup", BindRange.InChildren)]
    public Transform armyGroupTransform;
    //存储战斗场景角色的容器－敌人
    [AutoBindAttribute("EnemyGroup", BindRange.InChildren)]
    public Transform enemyGroupTransform;
    //存储全局效果的容器
    [AutoBindAttribute("FullScreenSkillPoint", BindRange.InChildren)]
    public Transform globalEffectGroupTransform;
    //存储飞行物体的容器
    [AutoBindAttribute("FlyObjectGroup", BindRange.InChildren)]
    public Transform flyObjectGroupTransform;

	/// <summary>
	/// Must carry a BJCameraShake component, which PlaySkillCutSceneAnimation fetches and uses
	/// without a null check.
	/// </summary>
	public Camera MainCamera;
    /// <summary>
    /// Filled in Start with the gold and the silver coin prefab; each spawned coin picks one of
    /// them at random.
    /// </summary>
    private List<GameObject> mCoinPrefabList = new List<GameObject>();
    /// <summary>
    /// Coins that have been spawned and have not yet finished flying; touch tests walk this list.
    /// </summary>
    private List<GoldCoinController> mCoinList = new List<GoldCoinController>();
    /// <summary>
    /// mTotalCoinCount counts coins spawned and mFlyEndedCoinCount counts coins that finished
    /// flying; when the two are equal the all-coins event fires.
    /// </summary>
    private int mTotalCoinCount;
    private int mFlyEndedCoinCount;
    /// <summary>
    /// Time within the current round and the round time of the last spawned coin; both go back to
    /// zero at each new round.
    /// </summary>
    private float mBurstGoldTimer;
    private float mLastGoldGenerateTime;
    /// <summary>
    /// Rounds per reward burst, indexed by level minus one: level 1 gives 1 round, level 2 gives 3,
    /// level 3 gives 5.
    /// </summary>
    private int[] mTotalBurstRounds = new int[]{1,3,5};
    /// <summary>
    /// Rounds completed so far in the running burst; reset by BurstGoldCoins.
    /// </summary>
    private int burstRounds;

    public delegate void OnCutInAnimFirstStageFinished(GameObject _skillOwner);
    /// <summary>
    /// Raised by the cut-in's zoom-finished handler with the character that used the skill.
    /// </summary>
    public event OnCutInAnimFirstStageFinished OnCutInAnimFinishedEvent;
    public delegate void OnAllCoinFlyToEnd();
    /// <summary>
    /// Raised once the number of coins that ended their flight equals the number spawned.
    /// </summary>
    public event OnAllCoinFlyToEnd OnAllCoinFlyToEndEvent;
    public delegate void OnStartBattleEffectEndHanlder();
    /// <summary>
    /// Raised by the PvP start coroutine about three seconds after PlayPvPStartBattleEffect is
    /// called.
    /// </summary>
    public event OnStartBattleEffectEndHanlder OnStartBattleEffectEndEvent;

    /// <summary>
    /// 设置背景
    /// </summary>
    /// <param name="_bgObj">Background object.</param>
    public void SetBattleSceneBackground(GameObject _bgObj)
    {
        // The fixed name both finds the old background and is given to the new one, so each call
        // replaces the previous background.
        string bgName = "BattleSceneBackground";
        Transform bgTransform = gameObject.transform.FindChild(bgName);
        //清除已有的背景
        if (bgTransform != null)
        {
            // Detaching first removes the old background from the hierarchy at once, since Destroy
            // only takes effect at the end of the frame and FindChild would otherwise still see
            // it.
            bgTransform.parent = null;
            Destroy(bgTransform.gameObject);
            bgTransform = null;
        }

        //添加背景
        if (_bgObj != null)
        {
            // A null argument only clears, leaving the scene without a background; ClearContext
            // uses it that way.
            _bgObj.transform.parent = gameObject.transform;
            _bgObj.transform.localPosition = new Vector3(0.0f, -0.3f, 0.0f);
            _bgObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            _bgObj.name = bgName;
        }
    }

    /// <summary>
    /// 添加角色到战场上
    /// </summary>
    /// <param name="_char"> 角色本身对象</param>
    /// <param name="fightActor">模拟器中的角色.</param>
    public void AddCharacterToScene(GameObject _char, FightActor fightActor)
    {
        // A null object is logged and ignored; fightActor itself is used without a check.
        if (_char == null)
        {
            Debug.LogWarning("null enemy object added to scene");
            return;
        }

        //处于同一组的角色，编队号直接在位置上加以区分
        if (fightActor.TeamId == 0)
        {
            // Team 0 goes under the army container and every other team id under the enemy
            // container; ClearContext empties both.
            _char.transform.parent = armyGroupTransform;
        }
        else
        {
            _char.transform.parent = enemyGroupTransform;
        }
        // Position is the simulator location converted to scene space, relative to the chosen
        // container.
        _char.transform.localPosition = PMCommonUtility.TransferSimulatorPointToScene(fightActor.CurrLocation);
    }

    /// <summary>
    /// 添加飞行物到战场上
    /// </summary>
    /// <param name="_fo">飞行物本身对象.</param>
    /// <param name="_location">飞行物当前点.</param>
    /// <param name="_direction">飞行物方向，决定从哪个角色身上发射出来.</param>
    public void AddFlyObjectToScene(GameObject _fo, Vector2D _location, int _direction)
    {
        // Parenting to the fly-object container lets ClearFlyObjects remove all projectiles in one
        // pass.
        _fo.transform.parent = flyObjectGroupTransform;
        //飞行比较这边需要转换成浮点型数据，与场景坐标系对应
        Vector2D flyPoint = new Vector2D();
        // _direction multiplies the horizontal offset, so its sign mirrors the launch point to
        // either side, while the vertical offset is the same for both sides.
        flyPoint.X = _location.X + ClientDefine.FLYOBJECT_OFFSET_X * _direction;
        flyPoint.Y = _location.Y + ClientDefine.FLYOBJECT_OFFSET_Y;
        Vector3 f = PMCommonUtility.TransferSimulatorPointToScene(flyPoint);
        // The effect z offset is applied in scene space after conversion, not in simulator units.
        f.z += ClientDefine.EFFECT_Z_OFFSET;
        _fo.transform.localPosition = f;
    }
    
    /// <summary>
    /// 添加对象到庆祝中
    /// </summary>
    /// <param name="_charObj">Char object.</param>
    /// <param name="_posIdx">Position index.</param>
    public void AddCelebratingCharacterToScene(GameObject _charObj, int _posIdx)
    {
        _charObj.transform.parent = armyGroupTransform;
        // _posIdx must be a valid index into ARMY_VICTORY_POSITION.
        _charObj.transform.localPosition = ClientDefine.ARMY_VICTORY_POSITION[_posIdx];
        _charObj.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        _charObj.transform.localScale = Vector3.one;
        // Expects a child named Character; that child is turned 180 degrees around Y and scaled to
        // 1.2, while the root keeps identity rotation and unit scale.
        GameObject character = _charObj.transform.Find("Character").gameObject;
        character.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
        character.transform.localScale = new Vector3(1.2f, 1.2f , 1.2f);
        // Requires a PMCharacterController on the root object.
        _charObj.GetComponent<PMCharacterController>().Celebrate();
    }


    /// <summary>
    /// /奖励阶段，根据关卡难度从场景中心爆炸出飞行金币和银币，出现在随机位置上
    /// </summary>
    /// <param name="_lv">关卡难度.</param>
    public void BurstGoldCoins(int _lv)
    {
        // The simulator origin (0,0), converted to scene space and moved 5 units down on z, is the
        // burst centre.
        Vector3 originPos = PMCommonUtility.TransferSimulatorPointToScene(new Vector2D(){X = 0,
                                                                                         Y = 0});
        originPos.z -= 5.0f;
        // Fixed scene point every coin is sent to.
        Vector3 collectPoint = new Vector3(-17.0f, -101.0f, -681.5f);
        // All burst counters reset here, before the coroutine starts.
        burstRounds = 0;
        mBurstGoldTimer = 0.0f;
        mTotalCoinCount = 0;
        mFlyEndedCoinCount = 0;

        // _lv must be 1, 2 or 3 to index mTotalBurstRounds. Example: _lv 2 gives 3 rounds of 0.5
        // s, about 75 coins over 1.5 s.
        StartCoroutine(GenerateGoldCoin(mTotalBurstRounds[_lv-1], originPos ,collectPoint, mBurstStartRadius, mCoinBurstAngel * 9.25f, mGoldCoinBurstInterval));
    }

    /// <summary>
    /// 在场景中生成金币
    /// </summary>
    /// <returns>The gold coin.</returns>
    /// <param name="_totalRounds">从场景中央爆炸开来的金币的总组数(10个金币爆一次，一次造成10/(_burstInterval*mSingleRoundDuration)组).</param>
    private IEnumerator GenerateGoldCoin(int _totalRounds, Vector3 _oriPosition, Vector3 _collectPos, float _bornPosStartRadius, float _bornPosRotSpd, float _burstInterval)
    {
        // Runs once per frame until the required number of rounds is done; the frame in which the
        // last round ends spawns nothing and the loop exits.
        while (burstRounds < _totalRounds)
        {
            mBurstGoldTimer += Time.deltaTime;

            // When the round timer passes 0.5 s a new round begins and both clocks reset, so coin
            // birth angles restart from the same place each round.
            if (mBurstGoldTimer > mSingleRoundDuration )
            {
                burstRounds ++;
                mBurstGoldTimer = 0.0f;
                mLastGoldGenerateTime = 0.0f;
            }

            // Catches up on every 0.02 s slot that has passed since the last coin, so a slow frame
            // spawns several coins at once instead of dropping them.
            while (mBurstGoldTimer - mLastGoldGenerateTime > _burstInterval)
            {
                mLastGoldGenerateTime += _burstInterval;
                // The birth point moves around the origin at 740 degrees per second of round time;
                // at 0.1 s into a round it is at 74 degrees.
                float rotAngel =  _bornPosRotSpd * mLastGoldGenerateTime;
                // x uses the cosine and z the negative sine of the angle, while y takes the same
                // sine scaled by sin 80 degrees, which tilts the circle out of the x-z plane.
                Vector3 bornPosition =  new Vector3(_oriPosition.x  + _bornPosStartRadius*Mathf.Cos(Mathf.Deg2Rad*rotAngel) , 
                _oriPosition.y - _bornPosStartRadius*Mathf.Sin(Mathf.Deg2Rad*rotAngel) * Mathf.Sin(Mathf.Deg2Rad*80.0f), 
                _oriPosition.z - _bornPosStartRadius*Mathf.Sin(Mathf.Deg2Rad*rotAngel));
                GameObject randomCoinPrefab = mCoinPrefabList[ThreadSafeRandom.ThisThreadsRandom.Next(mCoinPrefabList.Count)];
                // Instantiated at the origin and then parented; the positions the coin needs are
                // passed to InitGoldCoin.
                GameObject goldCoin = Instantiate(randomCoinPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                goldCoin.transform.parent = goldCoinsGroup.transform;
                goldCoin.transform.localScale = new Vector3(1.2f, 1.2f , 1.2f);
                GoldCoinController coinCtrl = goldCoin.GetComponent<GoldCoinController>();
                // The last argument is 2.5 minus the time since the burst began. Example:
                // burstRounds 2 at 0.1 s into the round gives 2.5 - 0.1 - 1.0 = 1.4, and a coin
                // late in round 4 gets about 0.02.
                coinCtrl.InitGoldCoin(_oriPosition, bornPosition, _collectPos, 2.5f - mLastGoldGenerateTime - burstRounds*mSingleRoundDuration);
                // Pairs with the unsubscribe in GoldCoinFlyToCenterEnd, which also destroys the
                // coin and counts it.
                coinCtrl.OnCoinFlyEndEvent += GoldCoinFlyToCenterEnd;
                mCoinList.Add(coinCtrl);
                mTotalCoinCount ++;
            }
            // Yields one frame; the next pass adds that frame's scaled Time.deltaTime to the round
            // timer.
            yield return 0;
        }
    }

    //金币
    private void GoldCoinFlyToCenterEnd(GoldCoinController _coinCtrl)
    {
        // Removes the coin so touch tests stop seeing it; a controller not in the list is still
        // counted and destroyed.
        if (mCoinList.Contains(_coinCtrl))
        {
            mCoinList.Remove(_coinCtrl);
        }
        _coinCtrl.OnCoinFlyEndEvent -= GoldCoinFlyToCenterEnd;
        // Detached before destruction so it leaves goldCoinsGroup immediately.
        _coinCtrl.gameObject.transform.parent = null;
        DestroyObject(_coinCtrl.gameObject);
        mFlyEndedCoinCount ++;
        // Fires only on an exact match of finished and spawned counts, and only if something has
        // subscribed.
        if (mFlyEndedCoinCount == mTotalCoinCount && OnAllCoinFlyToEndEvent != null)
        {
            OnAllCoinFlyToEndEvent();
        }

    }

    private void GoldCoinFlyEnd(GoldCoinController _coinCtrl)
    {
        _coinCtrl.OnCoinFlyEndEvent -= GoldCoinFlyEnd;
        _coinCtrl.gameObject.transform.parent = null;
        DestroyObject(_coinCtrl.gameObject);
    }

    /// <summary>
    /// For Bounus Scene . Check whether a touch position is on a bouncing gold coin
    /// </summary>
    /// <param name="_touchPos">_touch position .</param>
    public void OnSceneTouchMove(Vector3 _touchPos)
    {
        // No coins in flight means there is nothing to test.
        if (mCoinList.Count == 0)
        {
            return ;
        }

        // Only x and y are compared, and the touch point must be in the same space as the coins'
        // local positions under goldCoinsGroup.
        Vector2 touchp = new Vector2(_touchPos.x, _touchPos.y);
        foreach (GoldCoinController gc in mCoinList)
        {
            //反弹已经结束的金币，无需处理
            if (gc.BounceEnd)
            {
                continue;
            }

            Vector2 coinp = new Vector2(gc.gameObject.transform.localPosition.x, 
                                        gc.gameObject.transform.localPosition.y);
            //判断初步碰撞
            if (Vector2.Distance(touchp, coinp) < 1.0f)
            {
                // A coin within 1 unit of the touch gets the flicker effect and is marked as
                // touched.
                OnGoldCoinTouched(gc);
                // The pickup sound plays only when no other sound is playing, so several coins
                // touched in one move do not stack it.
                if (!AudioManager.Instance.IsSoundPlaying())
                {
                    PMCommonUtility.PlaySoundWithID("GetGold");
                }
            }
        }
    }

    void OnGoldCoinTouched(GoldCoinController _gcCtrl)
    {
        // The flicker effect sits at the coin's world position, one unit lower on z, and is
        // removed after 2 s.
        GameObject flecker = Instantiate(coinFlickerEffectPrefab) as GameObject;
        flecker.transform.parent = gameObject.transform;
        flecker.transform.position = _gcCtrl.gameObject.transform.position + new Vector3(0.0f, 0.0f, -1.0f);
        DestroyObject(flecker.gameObject, 2.0f);
        // Setting BounceEnd makes OnSceneTouchMove skip this coin from now on, so each coin reacts
        // to one touch only.
        _gcCtrl.BounceEnd = true;
    }

    /// <summary>
    /// 添加技能特效到场景中
    /// </summary>
    /// <param name="_effectObj">技能特效对象.</param>
    public void AddSkillEffectToScene(GameObject _effectObj, bool _isArmySide)
    {
        // Each effect is centred on the full-screen skill point.
        _effectObj.transform.parent = globalEffectGroupTransform;
        _effectObj.transform.localPosition = Vector3.zero;
        // Enemy-side effects are turned 180 degrees around Y to mirror them.
        _effectObj.transform.localRotation = _isArmySide ? Quaternion.identity : Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
    }

    /// <summary>
    /// 更新飞行物的位置
    /// </summary>
    /// <param name="_obj">飞行物本身对象.</param>
    /// <param name="_currPos">飞行物当前点.</param>
    public void UpdateSceneObjectPosition(GameObject _obj, Vector2D _currPos)
    {
        // Objects carrying PMCharacterController are rejected with an exception; only
        // non-character objects such as projectiles move through here.
        if (_obj.GetComponent<PMCharacterController>() != null)
        {
            throw new System.Exception("can not use UpdateSceneObjectPosition to move character");
        }
        _obj.transform.localPosition = PMCommonUtility.TransferSimulatorPointToScene(_currPos);
    }

    /// <summary>
    /// 显示敌人警示
    /// </summary>
    /// <param name="_line">选择哪条线 0，1，2.</param>
    /// <param name="_show">开关.</param>
    public void ShowEnemyIndicator(int _line, bool _show)
    {
        // Builds the list on first use in case this runs before Start; _line must be 0, 1 or 2.
        if (mEnemyIndicators == null)
        {
            mEnemyIndicators = new List<BJEnemyIndicator>(3);
            mEnemyIndicators.Add(indicator0);
            mEnemyIndicators.Add(indicator1);
            mEnemyIndicators.Add(indicator2);
        }
        mEnemyIndicators[_line].ShowIndicator(_show);
    }

    /// <summary>
    /// 清理编辑场景
    /// 
    /// </summary>
    public void ClearContext()
    {
        //整理清除各个组件的角色对象
        while (armyGroupTransform.childCount > 0)
        {
            // Always takes the first child and detaches it so childCount drops at once; because
            // Destroy is deferred to the end of the frame, the loop would not end without the
            // detach.
            GameObject childObj = armyGroupTransform.GetChild(0).gameObject;
            childObj.transform.parent = null;
            Destroy(childObj);
        }

        while (enemyGroupTransform.childCount > 0)
        {
            GameObject childObj = enemyGroupTransform.GetChild(0).gameObject;
            childObj.transform.parent = null;
            Destroy(childObj);
        }
        //清理飞行物资源
        ClearFlyObjects();
        // Passing null removes the background without adding one.
        SetBattleSceneBackground(null);
        // Disables the range mask plane at once, so HideSkillRangeObjects then destroys the range
        // areas and, finding the plane disabled, starts no fade.
        ClearConsumeSkillRangeObject();
        HideSkillRangeObjects();
        // An X of -1 takes the branch that turns off all nine grid highlights; this needs
        // mStageGrids built by Start.
        ClearHighlightGrid(new Vector2D(){X = -1, Y=-1});
        // Uses mEnemyIndicators, which must already exist from Start or an earlier
        // ShowEnemyIndicator call.
        for (int i = 0 ; i < mEnemyIndicators.Count ; i ++)
        {
            ShowEnemyIndicator(i, false);
        }
        // The cut-scene mask is switched off directly, without its fade.
        skillCutSceneMaskPlane.enabled = false;

        // Dropping all subscribers keeps callbacks registered for a finished battle from firing in
        // the next one.
        OnStartBattleEffectEndEvent = null;
        OnCutInAnimFinishedEvent = null;
        OnAllCoinFlyToEndEvent = null;
    }



    public void ClearFlyObjects()
    {
        // Same detach-then-destroy loop as ClearContext, for projectiles only.
        while (flyObjectGroupTransform.childCount > 0)
        {
            GameObject childObj = flyObjectGroupTransform.GetChild(0).gameObject;
            childObj.transform.parent = null;
            Destroy(childObj);
        }
    }

    /// <summary>
    /// 场景遮罩控制
    /// </summary>
    /// <param name="_show">If set to <c>true</c> show.</param>
    public void ShowSceneMaskPlane(bool _show)
    {
        if (_show)
        {
            // Showing is immediate. Any running fade is removed so its oncomplete cannot disable
            // the plane afterwards, and then alpha is set to 0.6.
            battleSceneMaskPlane.enabled = true;

            if (battleSceneMaskPlane.GetComponent<iTween>() != null)
            {
                DestroyObject(battleSceneMaskPlane.GetComponent<iTween>());
            }
            Color originalColor = battleSceneMaskPlane.material.color;
           
            battleSceneMaskPlane.material.color = new Color(originalColor.r, originalColor.g, originalColor.b ,0.6f);
        }
        else
        {
            // Only an enabled plane is faded out, to alpha 0 over 0.5 s of real time, ignoring
            // time scale.
            if (battleSceneMaskPlane.enabled)
            {
                if (battleSceneMaskPlane.GetComponent<iTween>() != null)
                {
                    DestroyObject(battleSceneMaskPlane.GetComponent<iTween>());
                }
                // The oncomplete string must match DisableSceneMaskPlane's name, since iTween
                // calls it by name on this object.
                iTween.FadeTo(battleSceneMaskPlane.gameObject, iTween.Hash("alpha", 0 , "time" , 0.5f , "oncomplete" , "DisableSceneMaskPlane" , "oncompletetarget" , gameObject, "ignoretimescale", true));
            }
        }
    }
    
    private void DisableSceneMaskPlane()
    {
        // Reached through the fade's oncomplete, this ends the hide sequence.
        battleSceneMaskPlane.enabled = false;
    }
    
    public void ShowCutSceneBackgroundMaskPlane(bool _show)
    {
        if (_show)
        {
            // Same pattern as the scene mask, but the plane is shown fully opaque and faded out
            // over 1.0 s.
            skillCutSceneMaskPlane.enabled = true;
            
            if (skillCutSceneMaskPlane.GetComponent<iTween>() != null)
            {
                DestroyObject(skillCutSceneMaskPlane.GetComponent<iTween>());
            }
            Color originalColor = skillCutSceneMaskPlane.material.color;
            
            skillCutSceneMaskPlane.material.color = new Color(originalColor.r, originalColor.g, originalColor.b ,1.0f);
        }
        else{
            if (skillCutSceneMaskPlane.enabled)
            {
                if (skillCutSceneMaskPlane.GetComponent<iTween>() != null)
                {
                    DestroyObject(skillCutSceneMaskPlane.GetComponent<iTween>());
                }
                // Calls DisableSkillCutSceneMaskPlane by name when the fade is done.
                iTween.FadeTo(skillCutSceneMaskPlane.gameObject, iTween.Hash("alpha", 0 , "time" , 1.0f , "oncomplete" , "DisableSkillCutSceneMaskPlane" , "oncompletetarget" , gameObject, "ignoretimescale", true));
            }
        }
    }
    
    private void DisableSkillCutSceneMaskPlane()
    {
        skillCutSceneMaskPlane.enabled = false;
    }

    public void PlayPvPStartBattleEffect()
    {
        // The effect appears after 0.5 s and the end event fires 2.5 s later, about 3 s after this
        // call.
        StartCoroutine(ShowStartBattleEffectWithDelay(0.5f));
    }

    private IEnumerator ShowStartBattleEffectWithDelay( float _delay)
    {
        yield return new WaitForSeconds(_delay);
        // Placed at a fixed local point and scaled to 0.003125; it is destroyed at the same moment
        // the following wait ends.
        GameObject effect = Instantiate(pvpStartBattleEffectPrefab) as GameObject;
        effect.transform.parent = gameObject.transform;
        effect.transform.localPosition = new Vector3(-17.0f, -97.6f, -685.0f);
        effect.transform.localScale = new Vector3(0.003125f, 0.003125f, 0.003125f);
        DestroyObject(effect, 2.5f);
        yield return new WaitForSeconds(2.5f);
        // If ClearContext ran during the wait, the event is null and nothing is raised.
        if (OnStartBattleEffectEndEvent != null)
        {
            OnStartBattleEffectEndEvent();
        }
    }
    
    /// <summary>
    /// Shows the dragging line .
    /// </summary>
    /// <param name="_show">If set to <c>true</c> show.</param>
    public void ShowDraggingLine(bool _show, PMCharacterController _srcChar)
    {
        //第一次显示Dragging Line，要加事件同步，之后跟角色状态显示保持一致
        if (_show)
        {
            // Subscribes only on the hidden-to-visible transition, so repeated show calls do not
            // add the handler twice, and hiding unsubscribes only when the line was visible; the
            // same character must be passed when hiding.
            if (!draggingLine.Visible)
            {
                _srcChar.OnMoveEvent += OnUpdateDraggingLine;       
            }   
        }
        else
        {
            if (draggingLine.Visible)
            {
                _srcChar.OnMoveEvent -= OnUpdateDraggingLine;
            }
        }
        // The line is shown or hidden after the subscription change, because both checks above
        // read its visibility before this call changes it.
        draggingLine.Show(_show);
    }
    
    
    /// <summary>
    /// Updates the dragging line start point. 拖动线起始点和终点之前的距离就是角色拖拽的距离
    /// </summary>
    /// <param name="_point">Start Point.</param>
    public void UpdateDraggingLineStartPoint(Vector3 _point)
    {
        // The start point sits 0.5 below the given point on y.
        draggingLine.StartPoint = new Vector3(_point.x, _point.y - 0.5f, _point.z);
    }
    
    /// <summary>
    /// Updates the dragging line end point. 拖动线起始点和终点之间的距离就是角色拖拽的距离
    /// </summary>
    /// <param name="_point">End Point.</param>
    public void UpdateDraggingLineEndPoint(Vector3 _point)
    {
        draggingLine.EndPoint = _point;
    }
    
    /// <summary>
    /// 同步显示角色的跑动过程
    /// </summary>
    /// <param name="_dstChar">Character changing information.</param>
    public void OnUpdateDraggingLine(PMCharacterController _dstChar)
    {
        //角色不在拖拉中的情况（暂时是完成技能释放，反之正常拖拉）
        if (!draggingLine.Visible)
        {
            // If the line was hidden elsewhere, the handler removes itself from the character's
            // move event the next time that character moves.
            _dstChar.OnMoveEvent -= OnUpdateDraggingLine;
        }
        else
        {
            // Otherwise the line start follows the character's world position.
            UpdateDraggingLineStartPoint(_dstChar.transform.position);
        }
    }
    
    /// <summary>
    /// 播放cutin动画
    /// </summary>
    /// <param name="_selCharObj">Sel char object.</param>
    public void PlaySkillCutSceneAnimation(GameObject _selCharObj ,float _zoomInDuration)
    {
        // Cut-in order: show the opaque cut-scene mask, blacken the scene light, make every grid
        // tile transparent, set the character's z, then zoom the camera; the zoom-finished handler
        // reverses the light and the grids.
        ShowCutSceneBackgroundMaskPlane(true);

        // Any running light tween is removed first so it cannot overwrite the black colour.
        iTween itween = sceneLight.GetComponent<iTween>();
        if (itween != null)
        {
            DestroyObject(itween);
        }
        Color oriClr = sceneLight.color;
        sceneLight.color = new Color(0.0f , 0.0f ,0.0f, 1.0f );

        // A zero-time fade sets every grid tile's alpha to 0 immediately.
        for (int i = 0 ; i < bgGridGroup.transform.childCount ; i ++)
        {
            GameObject gridObj = bgGridGroup.transform.GetChild(i).gameObject;
            itween = gridObj.GetComponent<iTween>();
            if (itween != null)
            {
                DestroyObject(itween);
            }
            iTween.FadeTo(gridObj , iTween.Hash("alpha" , 0 , "time" , 0));
        }


        // Only z changes, to -689; x and y are kept.
        _selCharObj.transform.localPosition = new Vector3(_selCharObj.transform.localPosition.x, _selCharObj.transform.localPosition.y, -689.0f);
        PMCharacterController charCtrl = _selCharObj.GetComponent<PMCharacterController>();
        // The flag stays set until the zoom-finished handler clears it.
        charCtrl.IsInSkillCutSceneProcess = true;
        // Layer changes and the body effect happen in this coroutine at the end of the frame.
        StartCoroutine(PlayCutSceneOnCharacterModel(_selCharObj));
        //停顿下 
        float pauseDuration = 1.25f;
        //若是防守方释放cutin，则相机效果镜像
        bool isLeftToRight = charCtrl.IsArmy();
        // Army characters zoom left to right, and a character on the other side mirrors the camera
        // move.
        BJCameraShake camShake = MainCamera.GetComponent<BJCameraShake>();
        // _zoomInDuration is passed as both the third and the fifth argument, with the 1.25 s
        // pause between them and a zoom factor of 2.0.
        camShake.StartZoom(_selCharObj.transform.localPosition, 2.0f , _zoomInDuration,  pauseDuration , _zoomInDuration, isLeftToRight);
        // Assigned with =, so it replaces any earlier handler on the camera shake. It raises the
        // finished event, clears the cut-scene flag, brings the light back to white over 1.25 s
        // and fades the grids back to full alpha over 2 s.
        camShake.OnZoomFinished = delegate() {
            if (OnCutInAnimFinishedEvent != null)
            {
                OnCutInAnimFinishedEvent(_selCharObj);
            }
			charCtrl.IsInSkillCutSceneProcess = false;
            // When the light tween ends, OnSceneLightTweenFinished receives the character,
            // restores its layer and hides the cut-scene mask.
            iTween.ColorTo(sceneLight.gameObject, iTween.Hash("color" , new Color(1.0f,1.0f,1.0f,1.0f) , "time" , pauseDuration ,
                                         "oncompletetarget" , gameObject , "oncomplete" , "OnSceneLightTweenFinished" , "oncompleteparams" , _selCharObj ));

            for (int i = 0 ; i < bgGridGroup.transform.childCount ; i ++)
            {
                GameObject gridObj = bgGridGroup.transform.GetChild(i).gameObject;
                itween = gridObj.GetComponent<iTween>();
                if (itween != null)
                {
                    DestroyObject(itween);
                }
                iTween.FadeTo(gridObj , iTween.Hash("alpha" , 1.0f, "time" , 2.0f));
            }
        };
    }

    private void SetLayerRecursively(GameObject _rootObj, int _newLayer)
    {
        // Sets the root and then every descendant depth-first, so the whole model renders on the
        // new layer.
        _rootObj.layer = _newLayer;
        for (int i = 0; i < _rootObj.transform.childCount ; i ++)
        {
            GameObject childObj = _rootObj.transform.GetChild(i).gameObject;
            SetLayerRecursively(childObj, _newLayer);

        }
    }
    
    private void OnSceneLightTweenFinished(GameObject _selCharObj )
    {
        // If the character has been destroyed during the light tween, nothing is restored.
        if (_selCharObj == null)
        {
            return;
        }
        
        // Puts the character back on the Default layer, then fades the cut-scene mask out over 1
        // s.
        SetLayerRecursively(_selCharObj, LayerMask.NameToLayer("Default"));
        ShowCutSceneBackgroundMaskPlane(false);
    }

    private IEnumerator PlayCutSceneOnCharacterModel(GameObject _selCharObj)
    {
        // Starts after the current frame has finished rendering.
        yield return new WaitForEndOfFrame();
        AddSkillEffectOnCharacter(_selCharObj);
        // Every army and enemy character is first reset to the default layer, so only the selected
        // one ends up on the highlight layer.
        for (int i = 0; i < armyGroupTransform.childCount; i ++ )
        {
            SetLayerRecursively(armyGroupTransform.GetChild(i).gameObject, LayerMask.NameToLayer(ClientDefine.DEFAULT_LAYER_NAME));
        }

        for (int i = 0; i < enemyGroupTransform.childCount; i ++ )
        {
            SetLayerRecursively(enemyGroupTransform.GetChild(i).gameObject, LayerMask.NameToLayer(ClientDefine.DEFAULT_LAYER_NAME));
        }

        SetLayerRecursively(_selCharObj, LayerMask.NameToLayer(ClientDefine.HIGHLIGHT_LAYER_NAME));
    }

    /// <summary>
    /// Adds the skill effect on object. 角色释放技能时候的身体效果
    /// </summary>
    /// <param name="_selCharObj">Sel char object.</param>
    public void AddSkillEffectOnCharacter(GameObject _selCharObj)
    {
        // The cut-in effect is parented to the character one unit along its local z and destroyed
        // after 2 s.
        GameObject effectObj = Instantiate(charActiveSkillSpecialEfect) as GameObject;
        effectObj.transform.parent = _selCharObj.transform;
        effectObj.transform.localPosition = new Vector3(0.0f , 0.0f , 1.0f);
        ParticleSystem[] particles = effectObj.GetComponentsInChildren<ParticleSystem>();
        //由于特效受相机慢放的影响，需要对其自己的播放速度进行校正
        foreach (var p in particles)
        {
            // Setting playbackSpeed to 1 / timeScale cancels the slowdown: at a time scale of 0.25
            // the particles play at speed 4, which is normal speed in real time.
            p.playbackSpeed = 1.0f/ Time.timeScale;
        }
        DestroyObject(effectObj, 2.0f);
    }
    
    /// <summary>
    /// Shows the skill range mask plane.
    /// </summary>
    /// <param name="_show">If set to <c>true</c> show.</param>
    public void ShowSkillRangeMaskPlane(bool _show = true)
    {
        if (_show)
        {
            // Showing starts from alpha 0 and removes any running fade, whose oncomplete could
            // otherwise disable the plane; it then fades to 1 over 0.5 s.
            skillRangeMaskPlane.enabled = true;
            Color originalColor = skillRangeMaskPlane.material.color;
            skillRangeMaskPlane.material.color = new Color(originalColor.r, originalColor.g, originalColor.b ,0.0f);

            if (skillRangeMaskPlane.GetComponent<iTween>() != null)
            {
                DestroyObject(skillRangeMaskPlane.GetComponent<iTween>());
            }
            iTween.FadeTo(skillRangeMaskPlane.gameObject, 1.0f , 0.5f);
        }
        else
        {
            // Only an enabled plane is faded out, and ClearConsumeSkillRangeObject is called by
            // name at the end to disable it.
            if (skillRangeMaskPlane.enabled)
            {
                if (skillRangeMaskPlane.GetComponent<iTween>() != null)
                {
                    DestroyObject(skillRangeMaskPlane.GetComponent<iTween>());
                }
                iTween.FadeTo(skillRangeMaskPlane.gameObject, iTween.Hash("alpha", 0 , "time" , 0.5f , "oncomplete" , "ClearConsumeSkillRangeObject" , "oncompletetarget" , gameObject, "ignoretimescale", true));
            }

        }
    }
    private void ClearConsumeSkillRangeObject()
    {
        skillRangeMaskPlane.enabled = false;
    }
    
    /// <summary>
    /// 添加技能范围-圆
    /// </summary>
    /// <param name="_charCtrl">角色控制器</param>
    /// <param name="_radius">圆半径，ParameterP3.</param>
    /// <param name="_tgtFriend">目标是友方角色.</param>
    public SkillRangeCircleController AddRoundRangeObject(PMCharacterController _charCtrl, int _radius, bool _tgtFriend)
    {
        // Every range area is parented to skillRangeAreaGroup so HideSkillRangeObjects can remove
        // them all.
        GameObject roundRecArea = Instantiate(rangeCirclePrefab, Vector3.zero, Quaternion.identity) as GameObject;
        SkillRangeCircleController ctrl = roundRecArea.GetComponent<SkillRangeCircleController>();
        ctrl.transform.parent = skillRangeAreaGroup.transform;
        ctrl.transform.localPosition = Vector3.zero;
        // This overload ties the circle to a character; the other overload places it at a grid
        // index.
        ctrl.CharacterController = _charCtrl;
        // The radius is divided by 1000 to get the scale, so a radius of 1500 gives 1.5.
        ctrl.scale = _radius * 1.0f / 1000.0f;
        // Green for skills aimed at friends, red otherwise.
        ctrl.colorType = _tgtFriend ? SkillRangeObjectController.ColorType.eGreen : SkillRangeObjectController.ColorType.eRed;
        return ctrl;
    }

    /// <summary>
    /// 添加技能范围-圆
    /// </summary>
    /// <param name="_pos">圆心.</param>
    /// <param name="_radius">圆半径，ParameterP3.</param>
    /// <param name="_tgtFriend">目标是友方角色.</param>
    public SkillRangeCircleController AddRoundRangeObject(Vector2D _pos, int _radius, bool _tgtFriend)
    {
        GameObject roundRecArea = Instantiate(rangeCirclePrefab, Vector3.zero, Quaternion.identity) as GameObject;
        SkillRangeCircleController ctrl = roundRecArea.GetComponent<SkillRangeCircleController>();
        ctrl.transform.parent = skillRangeAreaGroup.transform;
        ctrl.transform.localPosition = Vector3.zero;
        // The centre comes from the global grid index in _pos via BattleFieldDefine.
        ctrl.centerPosition = BattleFieldDefine.GetLocationByGlobalGridIndex(_pos.X,_pos.Y);
        ctrl.scale = _radius * 1.0f / 1000.0f;
        ctrl.colorType = _tgtFriend ? SkillRangeObjectController.ColorType.eGreen : SkillRangeObjectController.ColorType.eRed;
        return ctrl;
    }
    
    /// <summary>
    /// 添加技能范围-全画面
    /// </summary>
    /// <param name="_tgtFriend">目标是友方角色.</param>
    public SkillRangeRecController AddFullRangeObject(bool _tgtFriend)
    {
        GameObject fullRecArea = Instantiate(rangeRecPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        SkillRangeRecController ctrl = fullRecArea.GetComponent<SkillRangeRecController>();
        ctrl.transform.parent = skillRangeAreaGroup.transform;
        ctrl.transform.localPosition = Vector3.zero;
        // Full-screen range: target type All with all three parameters zero.
        ctrl.InitRangeParams(ActiveSkillTargetType.ActiveSkillTargetType_All,0,0,0);
        ctrl.colorType = _tgtFriend ? SkillRangeObjectController.ColorType.eGreen : SkillRangeObjectController.ColorType.eRed;
        return ctrl;
    }
    
    /// <summary>
    /// 添加技能范围-矩形（相对角色）
    /// </summary>
    /// <param name="_p1">Position Parameter.</param>
    /// <param name="_p2">Parameter P2.</param>
    /// <param name="_p3">Parameter P3.</param>
    /// <param name="_targetType">Target type.</param>
    /// <param name="_tgtFriend">目标是友方角色.</param>
    /// <param name="_charCtrl">角色控制器</param>
    public SkillRangeRecController AddRecRangeObject(int _p1, int _p2, int _p3,  ActiveSkillTargetType _targetType, bool _tgtFriend, PMCharacterController _charCtrl = null)
    {
        GameObject fullRecArea = Instantiate(rangeRecPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        SkillRangeRecController ctrl = fullRecArea.GetComponent<SkillRangeRecController>();
        ctrl.transform.parent = skillRangeAreaGroup.transform;
        ctrl.transform.localPosition = Vector3.zero;
        // With a character the rectangle is tied to it; without one it is placed at simulator
        // point (0,0).
        if (_charCtrl != null)
        {
            ctrl.CharacterController = _charCtrl;
        }
        else
        {
            ctrl.recPosition = new Vector2D(){X = 0, Y=0};
            
        }
        ctrl.InitRangeParams(_targetType,_p1,_p2,_p3);
        ctrl.colorType = _tgtFriend ? SkillRangeObjectController.ColorType.eGreen : SkillRangeObjectController.ColorType.eRed;
        return ctrl;
    }
    
    /// <summary>
    /// 添加技能范围-矩形（相对角色）
    /// </summary>
    /// <param name="_p1">Position Parameter.</param>
    /// <param name="_p2">Parameter P2.</param>
    /// <param name="_p3">Parameter P3.</param>
    /// <param name="_targetType">Target type.</param>
    /// <param name="_tgtFriend">目标是友方角色.</param>
    /// <param name="_pos">. 矩形坐标中心点在场景中的位置(左下角坐标0，2为(2,1)，右上角坐标2，2为(0,1))</param>
    public SkillRangeRecController AddRecRangeObject(int _p1, int _p2, int _p3, ActiveSkillTargetType _targetType, bool _tgtFriend, Vector2D _pos)
    {
        GameObject fullRecArea = Instantiate(rangeRecPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        SkillRangeRecController ctrl = fullRecArea.GetComponent<SkillRangeRecController>();
        ctrl.transform.parent = skillRangeAreaGroup.transform;
        ctrl.transform.localPosition = Vector3.zero;
        // The rectangle centre comes from the grid index in _pos.
        ctrl.recPosition = BattleFieldDefine.GetLocationByGlobalGridIndex(_pos.X,_pos.Y);
        ctrl.InitRangeParams(_targetType,_p1,_p2,_p3);
        ctrl.colorType = _tgtFriend ? SkillRangeObjectController.ColorType.eGreen : SkillRangeObjectController.ColorType.eRed;
        return ctrl;
    }
    
    /// <summary>
    /// 隐藏技能全部技能范围对象
    /// </summary>
    public void HideSkillRangeObjects()
    {
        // The loop relies on NGUITools.Destroy taking the child out of the group at once so
        // childCount falls; afterwards the mask plane fades out.
        while (skillRangeAreaGroup.transform.childCount > 0)
        {
            NGUITools.Destroy(skillRangeAreaGroup.transform.GetChild(0).gameObject);
        }

        ShowSkillRangeMaskPlane(false);
    }

    /// <summary>
    /// 显示瞄准网格.
    /// </summary>
    /// <param name="_pos">简单运算后的点</param>
    public void ShowHighlightGrid(Vector2D _pos)
    {
        // Only X values of 3 and above have tiles, so smaller X is ignored. Example: (4, 2) gives
        // (4 - 3) * 3 + 2 = 5, which is grid12; X must be 3 to 5 and Y 0 to 2.
        if (_pos.X < 3)
        {
            return;
        }
        mStageGrids[(_pos.X - 3) * 3 + _pos.Y].IsHighLight = true;
    }

    /// <summary>
    /// 清理高亮网格.
    /// </summary>
    /// <param name="_pos">简单运算后的点,X或者Y小于0的部分清理全部的高亮格子.</param>
    public void ClearHighlightGrid(Vector2D _pos)
    {
        // Only X is tested: any negative X clears all nine tiles, X from 0 to 2 does nothing, and
        // X of 3 or more clears one tile by the same index as ShowHighlightGrid.
        if (_pos.X < 0)
        {
            for (int i = 0 ; i < 9; i++)
            {
                mStageGrids[i].IsHighLight = false;
            }
            return;
        }
        if (_pos.X >= 3)
        {
            mStageGrids[(_pos.X - 3)  * 3 + _pos.Y].IsHighLight = false;
        }
    }
    /// <summary>
    /// Finds the four containers by child name and assigns them to the container fields, replacing
    /// whatever those fields held.
    /// </summary>
    void Awake()
    {
        //找到储存容器
        armyGroupTransform = transform.FindChild("ArmyGroup").transform;
        enemyGroupTransform = transform.FindChild("EnemyGroup").transform;
        globalEffectGroupTransform = transform.FindChild("FullScreenSkillPoint").transform;
        flyObjectGroupTransform = transform.FindChild("FlyObjectGroup").transform;
        Debug.Log("battle field loaded " + Timer.realtimeSinceStartup);
    }

    // Use this for initialization
    void Start ()
    {
        // Start runs once per instance, so the coin prefab list gets its two entries once.
        if (mEnemyIndicators == null)
        {
            mEnemyIndicators = new List<BJEnemyIndicator>(3);
            mEnemyIndicators.Add(indicator0);
            mEnemyIndicators.Add(indicator1);
            mEnemyIndicators.Add(indicator2);
        }
        // All three indicators start hidden.
        indicator0.ShowIndicator(false);
        indicator1.ShowIndicator(false);
        indicator2.ShowIndicator(false);
        if (mStageGrids == null)
        {
            mStageGrids = new List<BJStageGrid>();
            mStageGrids.Add(grid00);
            mStageGrids.Add(grid01);
            mStageGrids.Add(grid02);
            mStageGrids.Add(grid10);
            mStageGrids.Add(grid11);
            mStageGrids.Add(grid12);
            mStageGrids.Add(grid20);
            mStageGrids.Add(grid21);
            mStageGrids.Add(grid22);    
        }
        // Gold and silver are equally likely in GenerateGoldCoin's random pick.
        mCoinPrefabList.Add(goldCoinPrefab);
        mCoinPrefabList.Add(silverCoinPrefab);
    }
    // Update is called once per frame
    void Update ()
    {
        
    }
}
