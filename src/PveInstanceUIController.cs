/*
 * Shows the chapter list of the PVE instance screen: fixed chapter slots are filled from instance
 * data, and the selected chapter gets its description, an arrow effect and a drop list. Scroll
 * positioning is done either in one deferred move per chapter or in a coroutine that moves in
 * fixed steps. Arrow and new-sign effects are created lazily and reused, and ClearContext drops
 * the two button events' subscribers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;
using Object = UnityEngine.Object;

public class PveInstanceUIController : UIControllerBase
{
    // 返回主
    [AutoBind]
    public UIButton MainSceneButton;

    [AutoBind]
    public UIButton EnterChapterButton;

    [AutoBind]
    public UILabel ChapterInfoLabel;

    /// <summary>
    /// Fixed slots for drop items; SetDropItemInfo fills as many as there are drops and marks the
    /// rest invalid.
    /// </summary>
    [AutoBind]
    public PveInstanceLevelsBonusItemController[] DropItemSpriteList;

    [HideInInspector]
    public event Action eventOnMainSceneButtonClick;
    [HideInInspector]
    public event Action eventOnEnterChapterButtonClick;

    [AutoBind]
    public UIScrollBar ChaptersScrollbar;

    [AutoBind]
    public UIScrollView ChapterScrollView;

    /// <summary>
    /// Fixed set of chapter slots; UpdatePveInstanceInfo fills them in order and hides the unused
    /// ones.
    /// </summary>
    [AutoBind]
    public PveInstanceItemUIController[] ChapterList;


    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/Effect/PropertyArrowsEffectUIPrefab.prefab", BindRange.InProject)]
    public GameObject ArrowEffect;

    private GameObject _arrowEffect;

    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/Effect/PropertyNewEffectUIPrefab.prefab", BindRange.InProject)]
    public GameObject NewSignObj;
    private GameObject _newSignObj;


    void Awake()
    {
        UIEventListener.Get(MainSceneButton.gameObject).onClick += OnMainSceneButtonClick;
        UIEventListener.Get(EnterChapterButton.gameObject).onClick += OnEnterChapterButtonClick;
    }

    public override void ClearContext()
    {
        eventOnEnterChapterButtonClick = null;
        eventOnMainSceneButtonClick = null;
    }

    /// <summary>
    /// Scrolls left by at most 40 units every 0.01 seconds; moveCount 100 moves 40, 40, then 20.
    /// </summary>
    private IEnumerator MoveScrollView(int moveCount, bool resetPos=true)
    {
        if (resetPos)
        {
            ChaptersScrollbar.value = 0;
        }
        while (moveCount > 0)
        {
            int move = moveCount >= 40 ? 40 : moveCount;
            moveCount -= 40;

            ChapterScrollView.MoveRelative(new Vector3(-move, 0f, 0f));

            yield return new WaitForSeconds(0.01f);
        }
    }

    #region Pve副本UI方法
    /// <summary>
    /// Instances beyond the number of slots only log a warning and are not shown; each shown slot
    /// gets its data, its index and the click callback.
    /// </summary>
    public void UpdatePveInstanceInfo(List<ClientPveInstanceInfo> pveInstanceList, Action<int> onInstanceSpriteClick)
    {
        if (pveInstanceList.Count > ChapterList.Length)
        {
            Debug.LogWarning("UpdatePveInstanceInfo Error: pveInstanceList.Count must less than or equal to ChapterList.Count");
        }

        for (int i = 0; i < ChapterList.Length; i++)
        {
            PveInstanceItemUIController instanceItem = ChapterList[i];
            if (i < pveInstanceList.Count)
            {
                ClientPveInstanceInfo pveInstanceInfo = pveInstanceList[i];
                instanceItem.gameObject.SetActive(true);
                instanceItem.SetPveInstanceInfo(pveInstanceInfo);
                instanceItem.SetItemIndex(i);
                instanceItem.SetInstanceSpriteClickEvent(onInstanceSpriteClick);
            }
            else
            {
                instanceItem.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// index must be a valid slot; selecting shows the chapter's description and moves the arrow to
    /// it, while deselecting clears the label.
    /// </summary>
    public void SetSelectedInstanceItem(int index, bool selectedState)
    {
        if (selectedState)
        {
            ChapterList[index].SetItemSelectedState(true);
            ChapterInfoLabel.text = ChapterList[index].PveInstanceInfo.ConfPveInstanceInfo.Describe;

            SetArrowEffect(index);
        }
        else
        {
            ChapterList[index].SetItemSelectedState(false);
            ChapterInfoLabel.text = String.Empty;
        }
    }

    /// <summary>
    /// Icons are looked up by ItemIconPath; an empty path or a key missing from spriteDic leaves
    /// the sprite null for SetItem.
    /// </summary>
    public void SetDropItemInfo(List<PveInstanceTask.PveInstanceDropItemInfo> dropItemList, Dictionary<string, SpriteInfo> spriteDic)
    {
        for (int i = 0; i < DropItemSpriteList.Length; i++)
        {
            PveInstanceLevelsBonusItemController dropItem = DropItemSpriteList[i];
            if (i < dropItemList.Count)
            {
                dropItem.SetValid(true);
                string itemName = dropItemList[i].ItemName;
                bool isFragment = dropItemList[i].IsFragment;
                SpriteInfo spriteInfo = null;
                if (!string.IsNullOrEmpty(dropItemList[i].ItemIconPath))
                {
                    spriteDic.TryGetValue(dropItemList[i].ItemIconPath, out spriteInfo);
                }
                dropItem.SetItem(itemName, spriteInfo, isFragment);
            }
            else
            {
                dropItem.SetValid(false);
            }
        }
    }

    /// <summary>
    /// Hides the chapter panel, then on a later update optionally resets the scrollbar, moves by
    /// the chapter's ScrollViewMovement and shows the panel again, so the jump is not visible.
    /// </summary>
    public void StartScrollViewEffect(int index, bool resetScrollViewPos)
    {
        UIPanel panel = ChapterScrollView.gameObject.GetComponent<UIPanel>();
        panel.alpha = 0.0f;
        ExcuteNextUpdate(() => {
            if (resetScrollViewPos)
            {
                ChaptersScrollbar.value = 0;
            }
            ChapterScrollView.MoveRelative(new Vector3(-ChapterList[index].ScrollViewMovement, 0f, 0f));
            panel.alpha = 1.0f;
        });
    }

    public void DoEventOnInstanceItemClick(int index, Action onClick)
    {
        ChapterList[index].StartItemClickedEffect(onClick);
    }
    #endregion
    private void OnMainSceneButtonClick(GameObject go)
    {
        if (eventOnMainSceneButtonClick != null)
        {
            eventOnMainSceneButtonClick();
        }
    }
    private void OnEnterChapterButtonClick(GameObject go)
    {
        if (eventOnEnterChapterButtonClick != null)
        {
            eventOnEnterChapterButtonClick();
        }
    }

    /// <summary>
    /// Single arrow instance created on first use and passed between chapters.
    /// </summary>
    private GameObject arrowEffect
    {
        get
        {
            if (_arrowEffect == null)
            {
                _arrowEffect = Object.Instantiate(ArrowEffect) as GameObject;
            }
            return _arrowEffect;
        }
    }

    private GameObject newSignObj
    {
        get
        {
            if (_newSignObj == null)
            {
                _newSignObj = Object.Instantiate(NewSignObj) as GameObject;
            }
            return _newSignObj;
        }
    }

    /// <summary>
    /// The arrow is deactivated before the chapter takes it; the chapter decides how it is shown.
    /// </summary>
    private void SetArrowEffect(int index)
    {
        arrowEffect.SetActive(false);
        PveInstanceItemUIController chapter = ChapterList[index];
        chapter.SetArrowGameObject(arrowEffect);
    }

    public void SetNewSignEffect(int index)
    {
        NewSignObj.SetActive(false);
        PveInstanceItemUIController chapter = ChapterList[index];
        chapter.SetNewSignEffect(newSignObj);
    }

    /// <summary>
    /// Stops every coroutine on this component, including MoveScrollView.
    /// </summary>
    public void StopScrollViewEffect()
    {
        StopAllCoroutines();
    }
}
