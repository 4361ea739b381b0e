/*
 * Drives one character's skill button in battle: the character icon, up to three cost slots for
 * the skill balls the skill needs, and a highlight shown once enough matching balls are held.
 * InitSkillButton or UpdateSkillButton must run first, since UpdateSkillButton builds the slot
 * lists that every later call indexes. currentPos holds which slots are lit: full refills rewrite
 * it, while UpdateSkillButtonState advances it one slot at a time so that newly gained balls play
 * a fill effect. ClearContext drops the lists and the event subscribers.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using UnityEngine;

public class PveBattleCharacterSkillUIController : UIControllerBase
{
    public event Action EventOnUseSkillButtonClick;

    public ushort ActorId { get; private set; }
    
    public bool IsPlayingDieOrSubAnimation { get; set; }

    [AutoBind]
    public UISprite spriteCharIcon;
    [AutoBind]
    public GameObject skillBall01;
    [AutoBind("SkillBall01/CostPoint")]
    public UISprite costPoint01;
    [AutoBind("SkillBall01/CostPointEffect")]
    public GameObject costPointEffect01;
    [AutoBind]
    public GameObject skillBall02;
    [AutoBind("SkillBall02/CostPoint")]
    public UISprite costPoint02;
    [AutoBind("SkillBall02/CostPointEffect")]
    public GameObject costPointEffect02;
    [AutoBind]
    public GameObject skillBall03;
    [AutoBind("SkillBall03/CostPoint")]
    public UISprite costPoint03;
    [AutoBind("SkillBall03/CostPointEffect")]
    public GameObject costPointEffect03;
    [AutoBind]
    public GameObject spriteSkillAvailable;
    [AutoBind]
    public GameObject characterDie;

    protected List<GameObject> skillBalls;
    protected List<UISprite> costPoints;
    protected List<GameObject> costPointEffects;

    private ProfessionType professionType;
    private int neededSkillBallCount;
    /// <summary>
    /// Index of the last lit cost slot, or -1 when none is lit, so currentPos + 1 is the number of
    /// lit slots.
    /// </summary>
    private int currentPos = -1;

    public bool IsSelected
    {
        get;
        set;
    }

    public void Awake()
    {
        IsSelected = false;
    }

    /// <summary>
    /// Sets up from per-profession counts, where a profession's count sits at index (int)profession
    /// - 1, and lights min(needed, held) slots without effects. Example: needed 3 and held 2 lights
    /// slots 0 and 1, sets currentPos to 1 and keeps the highlight off.
    /// </summary>
    public void InitSkillButton(ushort _actorId, SpriteInfo _spInfo, ProfessionType _professionType, int _neededSkillBallNum, int[] _currSkillBallList)
    {
        UpdateSkillButton(_actorId, _spInfo, _professionType, _neededSkillBallNum, null);
        EnableSkillButton(_currSkillBallList != null && _neededSkillBallNum <= _currSkillBallList[(int)_professionType - 1]);

        // Update skill ball count
        currentPos = -1;
        if (_currSkillBallList != null)
        {
            for (int i = 0; i < _neededSkillBallNum && i < _currSkillBallList[(int)_professionType - 1]; i++)
            {
                costPoints[i].spriteName = ClientDefine.GetSkillIconWithProfessionType(_professionType);
                currentPos++;
            }
        }

        IsPlayingDieOrSubAnimation = false;
    }

    /// <summary>
    /// Stores the profession and the need, rebuilds the slot lists, sets the icon and unlights all
    /// slots. With a ball list, it counts the IDs that share a bit with the profession's ball-type
    /// mask and lights min(needed, count) slots. Example: mask 2 with IDs {2, 3, 4} counts 2 and 3
    /// but not 4, giving a count of 2.
    /// </summary>
    public void UpdateSkillButton(ushort _actorId, SpriteInfo _spInfo, ProfessionType _professionType, int _neededSkillBallNum, List<int> _skillBallList)
    {
        professionType = _professionType;
        neededSkillBallCount = _neededSkillBallNum;
        
        skillBalls = new List<GameObject> {skillBall01, skillBall02, skillBall03 };
        costPoints = new List<UISprite> { costPoint01, costPoint02, costPoint03 };
        costPointEffects = new List<GameObject> { costPointEffect01, costPointEffect02, costPointEffect03 };

        ActorId = _actorId;

        // Update character icon
        spriteCharIcon.atlas = _spInfo.atlas;
        spriteCharIcon.spriteName = _spInfo.spriteName;

        // Show/hide cost points
        for (int i = 0; i < skillBalls.Count; i++)
        {
            NGUITools.SetActive(skillBalls[i], i < _neededSkillBallNum);
            costPoints[i].spriteName = "ICON0002-0";
        }
        
        // Update skill button
        if (_skillBallList != null)
        {
            int currSkillBallCnt = 0;
            int skillBallType = ClientDefine.GetSkillBallTypeWithProfessionType(professionType);
            foreach (int skillBallID in _skillBallList)
            {
                if ((skillBallType & skillBallID) > 0)
                {
                    currSkillBallCnt++;
                }
            }

            EnableSkillButton(_neededSkillBallNum <= currSkillBallCnt);

            // Update skill ball count
            currentPos = -1;
            for (int i = 0; i < _neededSkillBallNum && i < currSkillBallCnt; i++)
            {
                costPoints[i].spriteName = ClientDefine.GetSkillIconWithProfessionType(_professionType);
                currentPos++;
            }
        }
    }

    /// <summary>
    /// Disabling only hides the highlight. Enabling restarts every tweener under it, inactive ones
    /// included, so its animation replays from the start.
    /// </summary>
    public void EnableSkillButton(bool _enable)
    {
        NGUITools.SetActive(spriteSkillAvailable, _enable);
        
        if (_enable)
        {
            UITweener[] tweeners = spriteSkillAvailable.GetComponentsInChildren<UITweener>(true);
            foreach (UITweener tween in tweeners)
            {
                tween.enabled = true;
                tween.ResetToBeginning();
            }
        }
    }

    /// <summary>
    /// The list is iterated without a null test, so it must be non-null. Balls beyond the lit slots
    /// are lit one at a time with effects; otherwise ResetSkillBall repaints the slots. Example:
    /// need 3, currentPos 0 and count 3 make two IncreaseSkillBall calls; a later count of 1 resets
    /// to one lit slot.
    /// </summary>
    public void UpdateSkillButtonState(List<int> _skillBallList)
    {
        if (professionType == ProfessionType.ProfessionType_Invalid)
        {
            return;
        }
        
        int currSkillBallCnt = 0;
        int skillBallType = ClientDefine.GetSkillBallTypeWithProfessionType(professionType);
        foreach (int skillBallID in _skillBallList)
        {
            if ((skillBallType & skillBallID) > 0)
            {
                currSkillBallCnt++;
            }
        }

        // Repeats the loop test, so the else branch covers only a drop, no change, or all needed
        // slots already lit.
        if (currSkillBallCnt > currentPos + 1 && currentPos + 1 < neededSkillBallCount)
        {
            while (currSkillBallCnt > currentPos + 1 && currentPos + 1 < neededSkillBallCount)
            {
                IncreaseSkillBall();
            }
        }
        else
        {
            ResetSkillBall(currSkillBallCnt);
        }

        EnableSkillButton(currSkillBallCnt >= neededSkillBallCount);
    }
    
    /// <summary>
    /// Advances currentPos before indexing, and restarts only the tweeners on the effect object
    /// itself, not those on its children.
    /// </summary>
    private void IncreaseSkillBall()
    {
        currentPos++;
        
        string spriteName = ClientDefine.GetSkillIconWithProfessionType(professionType);
        costPoints[currentPos].spriteName = spriteName; 

        NGUITools.SetActive(costPointEffects[currentPos], true);
        UITweener[] tweeners = costPointEffects[currentPos].GetComponents<UITweener>();
        foreach (UITweener tween in tweeners)
        {
            tween.enabled = true;
            tween.ResetToBeginning();
        }
    }

    /// <summary>
    /// Relights the slots from scratch without effects, then unlights the needed slots past the lit
    /// ones and hides their effects. Effects on slots that stay lit are left as they are.
    /// </summary>
    private void ResetSkillBall(int _availableBallCount)
    {
        currentPos = -1;
        for (int i = 0; i < neededSkillBallCount && i < _availableBallCount; i++)
        {
            costPoints[i].spriteName = ClientDefine.GetSkillIconWithProfessionType(professionType);
            currentPos++;
        }
        for (int i = currentPos + 1; i < neededSkillBallCount; i++)
        {
            costPoints[i].spriteName = "ICON0002-0";
            NGUITools.SetActive(costPointEffects[i], false);
        }
    }

    /// <summary>
    /// Showing restarts every active tweener under the whole button, not only the death marker.
    /// Hiding touches no tweens.
    /// </summary>
    public void ShowCharacterDieEffect(bool _show = true)
    {
        NGUITools.SetActive(characterDie, _show);
        
        if (_show)
        {
            UITweener[] tweeners = gameObject.GetComponentsInChildren<UITweener>();
            foreach (UITweener tween in tweeners)
            {
                tween.enabled = true;
                tween.ResetToBeginning();
            }
        }
    }

    /// <summary>
    /// After this, calls that index the slot lists throw until InitSkillButton or UpdateSkillButton
    /// rebuilds them.
    /// </summary>
    public override void ClearContext()
    {
        EventOnUseSkillButtonClick = null;

        if (skillBalls != null)
        {
            skillBalls.Clear();
            skillBalls = null;
        }

        if (costPoints != null)
        {
            costPoints.Clear();
            costPoints = null;
        }

        if (costPointEffects != null)
        {
            costPointEffects.Clear();
            costPointEffects = null;
        }
    }
}
