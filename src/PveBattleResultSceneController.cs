/*
 * Sets up the 3D part of the PVE battle result screen. Awake sizes the orthographic scene camera
 * from the screen's aspect ratio. It then raycasts from seven evenly spaced UI positions to find
 * where character models should stand. InitBattleResultScene later parents the supplied models
 * under the models root at those points, in experience-list order. PlayFighterUpgradeEffect
 * attaches a short-lived particle effect to one model, picked by that placement index.
 * ClearContext destroys the placed models so the scene can be reused.
 */
using Quaterex.ProjectM;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using System.Collections.Generic;
using UnityEngine;

public class PveBattleResultSceneController : MonoBehaviour
{
    [AutoBind("ModelsRoot", BindRange.InSamePrefab)]
    public GameObject mModelsRoot;
    [AutoBind("SceneCamera", BindRange.InSamePrefab)]
    public Camera mSceneCamera;
    [UnbindDependence]
    public GameObject charUpgradeEffectPrefab;

    List<ProFightCardExp> mExpInfoList = null;
    /// <summary>
    /// Awake always fills this with exactly seven entries, one per UI slot. A slot whose ray hits
    /// nothing holds Vector3.zero.
    /// </summary>
    List<Vector3> mCharPositions = new List<Vector3>(7);
    Vector3 screenPos01 = new Vector3(-364.0f, -160f, 0);       // the position of first char model on UI

    List<GameObject> mParticleObjects = new List<GameObject>();
    List<GameObject> mCharModels = new List<GameObject>();

    void Awake()
    {
        // Runs before the raycasts, so the camera size is already set when they are cast.
        OnChangeSceneCameraSize();
        UIRoot _uiRoot = GameObject.FindObjectOfType(typeof(UIRoot)) as UIRoot;
        // Converts screen pixels to UI units. For example, a manualHeight of 640 on a
        // 1280-pixel-high screen gives 0.5, so one UI unit spans two pixels.
        float _scaleFactor = _uiRoot.manualHeight * 1.0f / Screen.height;
        ScreenRaycaster _screenRaycaster = gameObject.GetComponent<ScreenRaycaster>();
        for (int i = 0; i < 7; i++)
        {
            // Slot i sits 99 UI units right of the first. With scale 0.5, slot 0 lands at x = -364
            // / 0.5 + width/2 = width/2 - 728 pixels. Adding half the screen moves the
            // centre-based UI coordinates to the screen's bottom-left origin.
            Vector3 _rayOrigin = new Vector3((screenPos01.x + i * 99) / _scaleFactor + Screen.width / 2, screenPos01.y / _scaleFactor + Screen.height / 2, 0);
            RaycastHit _hit;
            if (_screenRaycaster.Raycast(_rayOrigin, out _hit))
            {
                mCharPositions.Add(_hit.point);
            }
            else
            {
                mCharPositions.Add(Vector3.zero);
            }
        }
    }

    // place model in virtual light scene
    public void InitBattleResultScene(List<ProFightCardExp> _expList, Dictionary<ulong, GameObject> _modelObjs)
    {
        mExpInfoList = _expList;

        int _charCount = 0;
        #region place model
        foreach (ProFightCardExp _expInfo in _expList)
        {
            ulong _cardId = _expInfo.CardInstanceId;
            // A card with no supplied model is logged and skipped. Because _charCount only
            // advances for placed models, the next model takes this slot and no gap is left.
            if (!_modelObjs.ContainsKey(_cardId))
            {
                ClientCardInfo _cardInfo = GameClient.instance.playerContext.GetClientCardInfoById(_cardId);
                string _modelName = _cardInfo.ConfAvatarInfo.BodyModelRes;
                Debug.LogError("battle result scene model " + _modelName + " not found");
                continue;
            }
            GameObject _model = _modelObjs[_cardId];
            _model.transform.parent = mModelsRoot.transform;
            // Only seven positions exist, so at most seven models can be placed.
            _model.transform.localPosition = mCharPositions[_charCount];
            ++_charCount;
            // mCharModels is in placement order, which is the index PlayFighterUpgradeEffect
            // takes. This can differ from the experience-list index when cards were skipped.
            mCharModels.Add(_model);
        }
        #endregion
    }

    public void PlayFighterUpgradeEffect(int _idx)
    {
        GameObject _obj = GameObject.Instantiate(charUpgradeEffectPrefab) as GameObject;
        _obj.transform.parent = mCharModels[_idx].transform;
        _obj.transform.localPosition = Vector3.zero;
        ParticleSystem _particle = _obj.GetComponentInChildren<ParticleSystem>();
        if (_particle == null)
        {
            // GetComponentInChildren skips inactive objects. When the prefab's particle system is
            // inactive, the search is repeated with inactive children included, and the first one
            // found is played.
            var _particleSystemsBackup = _obj.GetComponentsInChildren<ParticleSystem>(true);
            _particle = _particleSystemsBackup[0] as ParticleSystem;
        }
        _particle.Play(true);
        // The effect object removes itself after 1.5 seconds, so callers never clean it up.
        GameObject.Destroy(_obj, 1.5f);
    }

    // reset the state when we go to another scene
    public void ClearContext()
    {
        // clear reference
        mCharModels.Clear();
        // remove char models on scene
        while (mModelsRoot.transform.childCount > 0)
        {
            GameObject _model = mModelsRoot.transform.GetChild(0).gameObject;
            // Destroy only takes effect at the end of the frame, so the model is detached first.
            // Otherwise childCount would not drop and this loop would never end.
            _model.transform.parent = null;
            GameObject.Destroy(_model);
        }
        // remove particle on scene
        while (mParticleObjects.Count > 0)
        {
            GameObject _particleObj = mParticleObjects[0];
            mParticleObjects.RemoveAt(0);
            _particleObj.transform.parent = null;
            GameObject.Destroy(_particleObj);
        }
        mExpInfoList = null;
    }

    // Use this for initialization
    void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

    void OnChangeSceneCameraSize()
    {
        // Aspect ratio times ten, truncated. 1920x1080 gives 17, 3:2 gives 15 and 4:3 gives 13.
        // Any other value leaves the camera's size unchanged.
        int _aspect = (int)((float)Screen.width / Screen.height * 10);
        if (_aspect == 15)
        {
            mSceneCamera.orthographicSize = 3.5f;
        }
        else if (_aspect == 13)
        {
            mSceneCamera.orthographicSize = 4f;
        }
        else if (_aspect == 17)
        {
            mSceneCamera.orthographicSize = 3f;
        }
    }
}
