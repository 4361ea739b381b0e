/*
 * A health bar for one character, drawn in screen-space UI. It follows the character on screen and
 * has a trailing red bar that animates HP changes; in PvP it also shows a row of skill-cost balls.
 * InitStateBar connects it to a character, a camera and a depth, and must run before Update, which
 * uses both the character and the camera. HP changes come through the character's OnHPChangeEvent
 * into OnCharacterHPChange, which calls SetHP to set a target and a per-frame step. Update moves
 * the red bar toward that target and, once a dying character's bar reaches zero, destroys the
 * object. AddSkillBall and RemoveSkillBall fill and empty the balls that InitStateBar created.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;

public class BJCharacterStateBar : Quaterex_Behaviour
{
    public PMCharacterController CharacterController
    {
        set
        {
            // Subscribes to HP changes. The handler removes this subscription itself once HP
            // reaches zero.
            mCharacterCtrl = value;
            mCharacterCtrl.OnHPChangeEvent += OnCharacterHPChange;
        }
    }
    public int stateBarDepth
    {
        set
        {
            // Stacks the widgets from one base depth: background, red bar (+1), green bar (+2),
            // frame (+3), type background and skill-disable sprite (+4), type icon and
            // skill-enable sprite (+5), enable animation (+6). The first four widgets are used
            // without null checks, so they must be bound before this runs.
            mBaseDepth = value;
            spriteHPBG.depth = value;
            progressbarHPRed.foregroundWidget.depth = value + 1;
            progressbarHP.foregroundWidget.depth = value + 2;
            spriteStateFrame.depth = value + 3;

            if (spriteCharType != null)
                spriteCharType.depth = value + 5;
            if (spriteCharTypeBG != null)
                spriteCharTypeBG.depth = value + 4;
            if (spriteSkillDisable != null)
                spriteSkillDisable.depth = value + 4;
            if (spriteSkillEnable != null)
                spriteSkillEnable.depth = value + 5;
            if (SpriteEnableAnim != null)
                SpriteEnableAnim.depth = value + 6;
        }
    }

    private PMCharacterController mCharacterCtrl = null;
    /// <summary>
    /// Values are in character HP units. mCurrHP is the value the red bar shows, mDesHP is the
    /// target it moves toward, and mFillSpeed is the amount subtracted from mCurrHP each frame
    /// (negative while healing).
    /// </summary>
    private float mMaxHP = 1.0f;
    private float mDesHP = 1.0f;
    private float mCurrHP = 1.0f;
    private float mFillSpeed = 1.0f;

    private int mBaseDepth;

    private UnityEngine.Camera mMainCamera;

    private float mScreenScaleFactor = 1.0f;

    /// <summary>
    /// Set once the character's HP reaches zero. It stops screen tracking, makes the bar ignore
    /// further HP events and lets Update destroy the bar once the red bar is empty.
    /// </summary>
    private bool mGonnaDie;
	
	public float offsetWithWidth;
	public float offsetWithHeight;
    /// <summary>
    /// Model scale of the character, multiplied into the vertical offset so larger models get their
    /// bar raised further.
    /// </summary>
    private float mLocalScale = 1.0f;

    [AutoBind("SpriteHP", BindRange.InChildren)]
    public UIProgressBar progressbarHP;
    [AutoBind("SpriteHPBG", BindRange.InChildren)]
    public UISprite spriteHPBG;
    [AutoBind("SpriteHPRed", BindRange.InChildren)]
    public UIProgressBar progressbarHPRed;
    [AutoBind("SpriteSkillDisable", BindRange.InChildren)]
    public UISprite spriteSkillDisable;
	[AutoBind("SpriteSkillEnable", BindRange.InChildren)]
    public UISprite spriteSkillEnable;
	[AutoBind("SpriteStateFrame", BindRange.InChildren)]
    public UISprite spriteStateFrame;
    [AutoBind("SpriteEnableAnim", BindRange.InChildren)]
    public UISprite SpriteEnableAnim;
    [AutoBind("SpriteCharType", BindRange.InChildren)]
    public UISprite spriteCharType;
    [AutoBind("SpriteCharTypeBG", BindRange.InChildren)]
    public UISprite spriteCharTypeBG;
    [AutoBind("SkillBallGrid", BindRange.InChildren)]
    public UIGrid skillBallGrid;

    /// <summary>
    /// Number of filled balls, counted from child 0 of skillBallGrid.
    /// </summary>
    private int mCurrentSkillBallCount = 0;

    private bool mIsPvP = false;

    #region 技能攻击球图片
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/PVPStateBarSkillBall.prefab", BindRange.InProject)]
    [UnbindDependenceAttribute]
    public GameObject pvpStateBarSkillBallItemPrefab;
    #endregion

    public void InitStateBar(PMCharacterController _charCtrl, UnityEngine.Camera _mainCamera, float _mScreenScaleFactor, int _sbDepth, bool _isPvp = false)
    {
        // Assigned first because the setter subscribes to HP events and every later step reads
        // mCharacterCtrl.
        CharacterController = _charCtrl;
        mMainCamera = _mainCamera;
        mScreenScaleFactor = _mScreenScaleFactor;
        stateBarDepth = _sbDepth;

        if (skillBallGrid != null)
        {
            // onyl show the skill ball grid when pvp
            NGUITools.SetActive(skillBallGrid.gameObject, _isPvp);
        }

        if (SpriteEnableAnim != null)
        {
            NGUITools.SetActive(SpriteEnableAnim.gameObject, !_isPvp);
        }

        float scale = 1.0f;

        mIsPvP = _isPvp;

        if (mIsPvP)
        {
            // pvp
            ConfActiveSkillInfo skill = mCharacterCtrl.fightActor.ActiveSkill.ConfActiveSkillInfo;

            // Creates one ball per point of the active skill's cost. Each starts on the same
            // sprite that RemoveSkillBall uses for an unfilled ball.
            for (int i = 0; i < skill.Cost; ++i)
            {
                PvpCharStateBarSkillBall ball = NGUITools.AddChild(skillBallGrid.gameObject, pvpStateBarSkillBallItemPrefab).GetComponent<PvpCharStateBarSkillBall>();
                
                ball.SetSkillBall("OnePixel"); 
            }

            skillBallGrid.Reposition();

            if (!mCharacterCtrl.IsArmy())
            {
                // A negative x scale, applied at the end of this method, mirrors the bar for
                // characters that are not army.
                scale = -1;
            }
            if (!_charCtrl.IsArmy())
            {
				progressbarHP.gameObject.GetComponent<UISprite>().spriteName = "TB0013-2";
            }

             UIToggle toggle = spriteSkillDisable.gameObject.GetComponent<UIToggle>();
             // In PvP the toggle is set once here; Update refreshes it only outside PvP.
             toggle.value = true;

             spriteSkillEnable.spriteName = ClientDefine.GetProfessionTypeIcon((int)mCharacterCtrl.GetProfessionType());

             spriteSkillEnable.MakePixelPerfect();
        }
        else
        {
            // pve     
            if (spriteCharType != null)
            {
                int charType = 0;
                if (mCharacterCtrl.confCardInfo != null)
                    charType = (int)mCharacterCtrl.confCardInfo.ProfessionType;
                else if (mCharacterCtrl.confMonsterInfo != null)
                    charType = (int)mCharacterCtrl.confMonsterInfo.ProfessionType;
                string spriteName = ClientDefine.GetProfessionTypeIcon((int)mCharacterCtrl.GetProfessionType());
                
                spriteCharType.spriteName = spriteName;
                spriteCharType.depth = mBaseDepth + 5;
            }
            if (spriteSkillDisable != null)
            {
                UIToggle toggle = spriteSkillDisable.gameObject.GetComponent<UIToggle>();
                // Starts unset. Update then copies the character's skill availability into this
                // toggle every frame.
                toggle.value = false;
            }
        }


        progressbarHP.value = 1;
        progressbarHPRed.value = 1;
        // Both bars start full and the animation is idle, because current, target and max HP are
        // equal.
        mMaxHP = mCharacterCtrl.MaxHP;
        mDesHP = mMaxHP;
        mCurrHP = mMaxHP;

        mLocalScale = mCharacterCtrl.GetModelScale();
        // Bosses get a 0.5 bar and others 0.35. scale is -1 only for a non-army PvP character,
        // which flips x.
        gameObject.transform.localScale = (mCharacterCtrl.IsBoss ? new UnityEngine.Vector3(0.5f * scale, 0.5f, 1) : new UnityEngine.Vector3(0.35f * scale, 0.35f, 1));
    }

    void Start ()
    {
		offsetWithWidth = 0f;
		// These assignments override any values set on the component in the inspector.
		offsetWithHeight = 100f;
    }
    void Update()
    {
        // Update Screen Location
        if (!mGonnaDie && mCharacterCtrl != null)
        {
            UnityEngine.Vector3 worldPos = mMainCamera.WorldToScreenPoint(mCharacterCtrl.gameObject.transform.position);
            // Converts the screen point to coordinates relative to the screen centre, then scales
            // it into UI units. Example: on a 1280x720 screen with factor 1, a character at screen
            // (960, 300) with model scale 1.2 puts the bar at (320, -60 + 120) = (320, 60).
            transform.localPosition = new UnityEngine.Vector3((worldPos.x - UnityEngine.Screen.width / 2f) * mScreenScaleFactor + offsetWithWidth, (worldPos.y - UnityEngine.Screen.height / 2f) * mScreenScaleFactor + offsetWithHeight * mLocalScale, transform.localPosition.z);
        }

        // Moves the red bar toward mDesHP; when a step passes the target, it clamps there and
        // stops. Example: max 100, red at 80, SetHP(60) gives speed 1, so the red bar falls 1 per
        // frame and is clamped to 60 on the frame it drops below. When healing, the green bar is
        // also set here, only after the red bar reaches the target.
        mCurrHP -= mFillSpeed;
        if ((mFillSpeed > 0 && mCurrHP < mDesHP) || (mFillSpeed < 0 && mCurrHP > mDesHP))
        {
            if (mFillSpeed < 0)
            {
                float val = (mDesHP * 1.0f) / mMaxHP;
                progressbarHP.value = val;
            }
            mCurrHP = mDesHP;
            mFillSpeed = 0;
        }
        progressbarHPRed.value = mCurrHP / mMaxHP;

        // A dying bar is removed only after its red bar has drained to zero.
        if (mGonnaDie && mCurrHP <= 0.0f)
        {
            DestroySelf();
            return;
        }

        // Outside PvP, the skill-disable toggle follows whether the active skill is available,
        // checked every frame.
        if (!mIsPvP)
        {
            //// 更新技能状态
            EnableSkill = mCharacterCtrl.fightActor.IsActiveSkillAvailable(true); 

		} 
    }



    private void OnCharacterHPChange(PMCharacterController _charCtrl)
    {
        if (mGonnaDie)
            return;
        // Compared with mCurrHP, the red bar's current animated value, not with the HP from the
        // previous event.
        int hp = mCharacterCtrl.CurrentHP;

        if (hp <= 0.0f)
        {
            // SetHP(0) starts the final drain and the handler unsubscribes, so later HP events
            // cannot bring the bar back.
            mGonnaDie = true;

            SetHP(0.0f);
            mCharacterCtrl.OnHPChangeEvent -= OnCharacterHPChange;
        }
        else if (UnityEngine.Mathf.Abs(hp - mCurrHP) > float.Epsilon)
        {
            SetHP(hp);
        }
        else
        {
            // The HP equals the red bar's current value, so the animation stops where it is.
            mFillSpeed = 0;
        }

    }

    private void DestroySelf()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    public void SetHP(float _currHP)
    {
        // The gap to the new HP is covered in 20 Update steps. Losing HP gives a positive speed
        // and moves the green bar straight to the new value. Gaining HP gives a negative speed,
        // and the green bar waits until Update reaches the target. Equal HP gives speed 0, which
        // leaves the red bar where it is.
        mFillSpeed = (mCurrHP - _currHP) / 20.0f;
        if (mFillSpeed > 0)
        {
            float val = (_currHP * 1.0f) / mMaxHP;
            progressbarHP.value = val;
        }
        mDesHP = _currHP;
    }

    private bool EnableSkill
    {
        get
        {
            if (spriteSkillDisable != null)
            {
                UIToggle toggle = spriteSkillDisable.gameObject.GetComponent<UIToggle>();
                // The skill state is held on the UIToggle of spriteSkillDisable. Without that
                // sprite, reads return false and writes are ignored.
                return toggle.value;
            }
            return false;
        }
        set
        {
            if (spriteSkillDisable != null)
            {
                UIToggle toggle = spriteSkillDisable.gameObject.GetComponent<UIToggle>();
                toggle.value = value;
            }
        }
    }

    public void OnArmyConsumeSkill(GameObject _obj)
    {
        // Do Nothing;
    }

    public void AddSkillBall()
    {
        // Does nothing once the filled count reaches the skill cost or the number of balls in the
        // grid.
        if (mCurrentSkillBallCount >= mCharacterCtrl.fightActor.ActiveSkill.Cost || mCurrentSkillBallCount < 0
            || mCurrentSkillBallCount >= skillBallGrid.transform.childCount)
            return;
        // Fills the next empty ball with the icon for the character's profession.
        PvpCharStateBarSkillBall ball = skillBallGrid.transform.GetChild(mCurrentSkillBallCount).gameObject.GetComponent<PvpCharStateBarSkillBall>();
        ball.SetSkillBall(ClientDefine.GetSkillIconWithProfessionType(mCharacterCtrl.fightActor.ProfessionType));
        ++mCurrentSkillBallCount;
    }

    public void RemoveSkillBall(int _cost)
    {
        // Empties balls from the last filled one backward, stopping at zero. Example: with 3
        // filled, RemoveSkillBall(2) resets children 2 and 1 and leaves the count at 1.
        for (int i = 0; i < _cost; ++i)
        {
            if (mCurrentSkillBallCount == 0)
                break;

            --mCurrentSkillBallCount;
            PvpCharStateBarSkillBall ball = skillBallGrid.gameObject.transform.GetChild(mCurrentSkillBallCount).gameObject.GetComponent<PvpCharStateBarSkillBall>();
            ball.SetSkillBall("OnePixel");
        }
    }
}
