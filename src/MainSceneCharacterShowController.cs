/*
 * Places up to five character models on five fixed platforms and plays idle or celebration
 * animations on them. Init takes ownership of the given objects, parents them to the platforms in
 * order, and schedules each one's animation with a staggered delay. ClearContext destroys those
 * objects, so a caller should not keep using them afterwards. Init must run before any other
 * method that reads characterList, because the list is created only there. The index-based methods
 * use the same order as the list passed to Init.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainSceneCharacterShowController : UIControllerBase
{
    [AutoBind()]
    public Camera mainCamera;

    [AutoBind("ShowPlatform01")]
    public Transform showPlatform01;
    [AutoBind("ShowPlatform02")]
    public Transform showPlatform02;
    [AutoBind("ShowPlatform03")]
    public Transform showPlatform03;
    [AutoBind("ShowPlatform04")]
    public Transform showPlatform04;
    [AutoBind("ShowPlatform05")]
    public Transform showPlatform05;
    
    // 角色对象.
    private List<GameObject> characterList;

    /// <summary>
    /// Destroys the character objects themselves, not only the references; they cannot be reused
    /// after this.
    /// </summary>
    public override void ClearContext()
    {
        foreach (GameObject go in characterList)
        {
            UnityEngine.Object.Destroy(go);
        }
        characterList.Clear();
    }

    public void Init(List<GameObject> _characters, List<int> rewardCharIdxList)
    {
        // Stops delayed animations still pending from an earlier Init so they do not fire on
        // characters that were just replaced.
        StopAllCoroutines();
        List<Transform> locationList = new List<Transform>() { showPlatform01, showPlatform02, showPlatform03, showPlatform04, showPlatform05 };
        if (characterList == null)
        {
            characterList = new List<GameObject>();
        }
        else
        {
            characterList.Clear();
        }
        // Characters past the fifth are ignored because there are only five platforms.
        for (int i = 0; i < _characters.Count && i < 5; i++)
        {
            characterList.Add(_characters[i]);
        }
        int locationIdx = 0;
        foreach (GameObject go in characterList)
        {
            Transform characterTransform = go.transform;
            // The list order decides the platform: the first character goes to ShowPlatform01, the
            // second to ShowPlatform02, and so on.
            characterTransform.parent = locationList[locationIdx++];
            characterTransform.localPosition = Vector3.zero;
            characterTransform.localScale = Vector3.one;
            characterTransform.localEulerAngles = Vector3.zero;
            // Applies the Show shader type to each model when it is placed.
            go.GetComponent<PMCharacterController>().AddShaderTypeToModel(PMShaderManager.EShaderType.Show);
        }
        // 设置动画或者秀动作.
        UpdateCharacterAnimationState(rewardCharIdxList);
    }

    /// <summary>
    /// Indices in rewardCharIdxList refer to positions in characterList. Each character's effect
    /// starts 0.3 s after the previous one; index 3, for example, waits 0.9 s.
    /// </summary>
    protected void UpdateCharacterAnimationState(List<int> rewardCharIdxList)
    {
        for (int i = 0; i < characterList.Count; i++)
        {
            GameObject tmpObj = characterList[i];
            float delay = (float)i * 0.3f;
            // tmpObj and delay are declared inside the loop, so each lambda captures its own
            // character and delay, not the last ones.
            if (rewardCharIdxList.Contains(i))
            {
                ExcuteNextUpdate(() => {
                    PMCharacterController ctrl = tmpObj.GetComponent<PMCharacterController>();
                    ctrl.ShowAnimation(FightProcessType.FightProcessType_Invalid);
                    StartCoroutine(ShowCelebrateWithDelay(tmpObj, delay));
                }, 2);
            }
            else
            {
                ExcuteNextUpdate(() => {
                    PMCharacterController ctrl = tmpObj.GetComponent<PMCharacterController>();
                    ctrl.ShowAnimation(FightProcessType.FightProcessType_Invalid);
                    StartCoroutine(ResetAnimationWithDelay(tmpObj, delay));
                }, 2);
            }
        }
    }

    /// <summary>
    /// Turning the object off and on again runs its disable and enable callbacks before the
    /// animation is set once more.
    /// </summary>
    private System.Collections.IEnumerator ResetAnimationWithDelay(GameObject charObj, float delay)
    {
        yield return new WaitForSeconds(delay);

        charObj.SetActive(false);
        charObj.SetActive(true);
        PMCharacterController pMCharacterControllerCache = charObj.GetComponent<PMCharacterController>();
        pMCharacterControllerCache.ShowAnimation(FightProcessType.FightProcessType_Invalid);
    }

    /// <summary>
    /// Same restart as ResetAnimationWithDelay, but it ends with the celebration animation.
    /// </summary>
    private System.Collections.IEnumerator ShowCelebrateWithDelay(GameObject charObj, float delay)
    {
        yield return new WaitForSeconds(delay);

        charObj.SetActive(false);
        charObj.SetActive(true);
        PMCharacterController pMCharacterControllerCache = charObj.GetComponent<PMCharacterController>();
        pMCharacterControllerCache.ShowCelebrateAnimation();
    }

    public void OnCharacterDrag(int idx, Vector2 delta)
    {

    }

    public void OnCharacterShowPress(int idx, bool isPress)
    {

    }

    /// <summary>
    /// Indices at or past the character count are ignored.
    /// </summary>
    public void ShowCelebrateAnimation(int idx)
    {
        if (idx >= characterList.Count) return;
        characterList[idx].SetActive(false);
        characterList[idx].SetActive(true);
        PMCharacterController pMCharacterControllerCache = characterList[idx].GetComponent<PMCharacterController>();
        pMCharacterControllerCache.ShowCelebrateAnimation();
    }

    /// <summary>
    /// Restarts the character as ShowCelebrateAnimation does and then plays the requested fight
    /// process animation.
    /// </summary>
    public void CharacterShowAnimation(int idx, FightProcessType type)
    {
        if (idx >= characterList.Count) return;
        characterList[idx].SetActive(false);
        characterList[idx].SetActive(true);
        PMCharacterController pMCharacterControllerCache = characterList[idx].GetComponent<PMCharacterController>();
        pMCharacterControllerCache.ShowAnimation(type);
    }
    #region 特殊拖动逻辑
    private void SmoothRotate(int idx)
    {
    }
    #endregion
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void ShowAndHide(bool isActive)
    {
        if (isActive)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }
    /// <summary>
    /// 获得角色展示模型是否处于激活状态，true激活，false非激活.
    /// </summary>
    public bool GetCharacterModeActive()
    {
        // activeSelf reads only this object's own flag; the result is true even when an inactive
        // parent keeps the models hidden.
        return this.gameObject.activeSelf;
    }
    /// <summary>
    /// 获取角色的模型的屏幕位置.
    /// </summary>
    public void GetCharacterScreenPositions(ref Vector3[] positions)
    {
        // The caller's array must hold at least one slot per character. Each result is in pixels,
        // with z giving the depth from the camera.
        for (int i = 0; i < characterList.Count; i++)
        {
            positions[i] = mainCamera.WorldToScreenPoint(characterList[i].transform.position);
        }
    }
}
