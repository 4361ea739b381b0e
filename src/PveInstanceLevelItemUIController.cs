/*
 * Controls one level tile. Its setters switch between the boss and normal board, show the lock
 * overlay and dim the picture, and fill in the name, star icons, remaining challenges and picture.
 * A click on the tile's GameObject raises EventOnLevelClick with LevelId, which the caller must
 * set. Selecting the tile shows a marker and can replay the ContentRoot scale tween, calling back
 * when that tween ends.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;
using System;

public class PveInstanceLevelItemUIController : UIControllerBase
{
    [UnityEngine.HideInInspector]
    public Action<int> EventOnLevelClick;

    public int LevelId;

    [AutoBind]
    public GameObject GoldenBoard;

    [AutoBind]
    public GameObject Lock;

    [AutoBind]
    public UILabel Name;

    [AutoBind]
    public GameObject NormalBoard;

    [AutoBind]
    public UISprite Picture;

    [AutoBind]
    public GameObject Star0;

    [AutoBind]
    public GameObject Star1;

    [AutoBind]
    public GameObject Star2;

    [AutoBind]
    public UILabel Status;

    [AutoBind]
    public GameObject Selected;

    [AutoBind]
    public TweenScale ContentRoot;

    [AutoBind]
    public GameObject NewSignPosition;

    void Awake()
    {
        // Assigning with = replaces any click handler already on this object's listener, where +=
        // would have added to it.
        UIEventListener.Get(gameObject).onClick = OnLevelClick;
        // The tween is turned off at start so that it only plays when SetSelected starts it.
        ContentRoot.enabled = false;
    }

    public override void ClearContext()
    {
        EventOnLevelClick = null;
    }

    public void SetBossLevel(bool isBossLevel)
    {
        GoldenBoard.SetActive(isBossLevel);
        NormalBoard.SetActive(!isBossLevel);
    }

    public void SetLocked(bool isLocked)
    {
        Lock.SetActive(isLocked);
        // A locked picture is tinted a dark grey (0.25 on each color channel, full alpha); an
        // unlocked one goes back to white.
        Picture.color = isLocked ? new Color(0.25f, 0.25f, 0.25f) : Color.white;
    }

    public void SetName(string name)
    {
        Name.text = name;
    }

    /// <summary>
    /// Only the counts 3, 2 and 1 change anything; any other value, 0 included, leaves the stars as
    /// they were. For example, a count of 2 turns on Star0 and Star1 and hides Star2.
    /// </summary>
    public void SetStarCount(int count)
    {
        switch (count)
        {
            case 3:
                Star2.SetActive(true);
                Star1.SetActive(true);
                Star0.SetActive(true);
                break;

            case 2:
                Star2.SetActive(false);
                Star1.SetActive(true);
                Star0.SetActive(true);
                break;

            case 1:
                Star2.SetActive(false);
                Star1.SetActive(false);
                Star0.SetActive(true);
                break;

            default :
                break;
        }
    }

    public void SetChallengeCount(int curr, int max, bool isEssenceLevel, bool isLocked)
    {
        if (isEssenceLevel && !isLocked)
        {
            // The label shows the challenges left, not the ones used: curr 1 and max 3 gives
            // "2/3". Locked levels and non-essence levels show an empty label.
            Status.text = string.Format("{0}/{1}", max - curr, max);
        }
        else
        {
            Status.text = string.Empty;
        }
    }

    public void SetPicture(SpriteInfo spriteInfo)
    {
        Picture.atlas = spriteInfo.atlas;
        Picture.spriteName = spriteInfo.spriteName;
    }

    public void SetSelected(bool selected, bool needEffect = true, EventDelegate.Callback onEffectFinished = null)
    {
        // The marker follows selected every time. Deselecting does not stop a tween that is
        // already running.
        Selected.SetActive(selected);
        if (selected && needEffect)
        {
            ContentRoot.ResetToBeginning();
            ContentRoot.enabled = true;
            // When no callback is given, a finish callback set by an earlier call stays on the
            // tween.
            if (onEffectFinished != null)
            {
                ContentRoot.SetOnFinished(
                    () =>
                    {
                        onEffectFinished();
                    });
            }
        }
    }

    public void SetNewSigned(GameObject newSignObj, int depth)
    {
        newSignObj.transform.parent = NewSignPosition.transform.parent;
        newSignObj.transform.localScale = NewSignPosition.transform.localScale;
        newSignObj.transform.localPosition = NewSignPosition.transform.localPosition;
        newSignObj.transform.localRotation = NewSignPosition.transform.localRotation;
        // newSignObj must carry a UISprite. Its depth is set so it draws in the right order with
        // the tile's other widgets.
        newSignObj.GetComponent<UISprite>().depth = depth;

        newSignObj.SetActive(true);
    }

    #region Event Response
    void OnLevelClick(GameObject go)
    {
        if (EventOnLevelClick != null)
        {
            EventOnLevelClick(LevelId);
        }
    }
    #endregion
}
