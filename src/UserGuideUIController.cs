using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows named tutorial panels and keeps one shared hand prefab instance pinned to each panel's
/// "Finger" child.
/// </summary>
public class UserGuideUIController : UIControllerBase
{

    #region 当前手的预设
    //手的预设
    [UnbindDependenceAttribute]
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/Effect/PropertyHandPrefab.prefab", BindRange.InProject)]
    public GameObject bindHandObj = null;
    /// <summary>
    /// Created lazily by the handObj property on first use.
    /// </summary>
    private GameObject _handObj = null;
    #endregion

    //部分UGUI引导新手教程需要停下提示的页面
    #region UserGuideUI
    //部分UGUI引导新手教程需要停下提示的页面
    //该成员变量只负责在编辑器下手动拖引导教程的界面
    //尚未与prefab绑定的引导教程UI界面
    //获得界面名称对应的关系字典
    public GameObject[] UserGuideObjList = null;
    /// <summary>
    /// Built lazily from UserGuideObjList keyed by object name; duplicate names throw on Add.
    /// </summary>
    private Dictionary<string, GameObject> _userGuideObjDic = null;
    //当前选中的界面
    private GameObject currUsedGuildUIObj = null;
    #endregion


    //晓曼上手的演示和引导的提示界面
    #region XiaomanUI
    //该成员变量只负责在编辑器下手动拖引导教程的界面
    //尚未与prefab绑定的引导教程UI界面
    //获得界面名称对应的关系字典
    public GameObject[] XiaomanObjList = null;
    private Dictionary<string, GameObject> _xiaomanObjDic = null;
    //当前选中的界面
    private GameObject currUsedXiaomanObj = null;
    #endregion


    void Awake()
    {

	}
	
	// Update is called once per frame
	void Update ()
    {
        //让手的Finger保持为currUsedGuildUIObj界面上的Finger的位置
        if (currUsedGuildUIObj != null && handObj.activeSelf)
        {
            // Assumes the active panel has a "Finger" child; without one FindChild returns null
            // and this line throws every frame the hand is visible.
            Transform fingerTransform = currUsedGuildUIObj.transform.FindChild("Finger");
            GameObject fingerObj = fingerTransform.gameObject;
            handObj.transform.localPosition = fingerObj.transform.localPosition;
        }
	}

    //调用该方法激活界面
    public void SetUserGuideUI(string userGuideUIName, string xiaomanUIName)
    {
        //让之前的界面都失活
        if(null != currUsedGuildUIObj)
        {
            currUsedGuildUIObj.SetActive(false);
            currUsedGuildUIObj = null;
        }
        if(null != currUsedXiaomanObj)
        {
            currUsedXiaomanObj.SetActive(false);
            currUsedXiaomanObj = null;
        }

        //激活现有的界面
        GameObject userGuideObj = null;
        // Null or empty names, or names not in the dictionary, leave that panel slot empty.
        if (false == string.IsNullOrEmpty(userGuideUIName) && userGuideObjDic.TryGetValue(userGuideUIName, out userGuideObj))
        {
            userGuideObj.SetActive(true);
            currUsedGuildUIObj = userGuideObj;
            //该界面激活时需要手的交互，增加提示的手势
        }
        GameObject xiaomanObj = null;
        if (false == string.IsNullOrEmpty(xiaomanUIName) && xiaomanObjDic.TryGetValue(xiaomanUIName, out xiaomanObj))
        {
            xiaomanObj.SetActive(true);
            currUsedXiaomanObj = xiaomanObj;
        }

        //手的位置和朝向
        if (null != currUsedGuildUIObj)
        {
            Transform fingerTransform = currUsedGuildUIObj.transform.FindChild("Finger");
            if (fingerTransform != null)
            {
                GameObject fingerObj = fingerTransform.gameObject;
                //父对象
                handObj.transform.parent = fingerObj.transform.parent;
                //手的位置
                handObj.transform.localPosition = fingerObj.transform.localPosition;
                //手的大小
                handObj.transform.localScale = Vector3.one;
                //手的朝向
                handObj.transform.localRotation = fingerObj.transform.localRotation;
                //手的层级
                handObj.transform.FindChild("Hand").GetComponent<UISprite>().depth = 20;
                //显示出来
                handObj.SetActive(true);
            }
            else
            {
                // A panel without a "Finger" child hides the hand, which also stops Update from
                // tracking it.
                handObj.SetActive(false);
            }
        }
        
    }

    #region 提供获取引导界面的参数或字典对象的方法

    //动态调用预设时的host
    private GameObject handObj
    {
        get
        {
            if (_handObj == null)
            {
                // Instantiated once and reused across panels; requires bindHandObj to be assigned.
                _handObj = UnityEngine.Object.Instantiate(this.bindHandObj) as GameObject;
            }

            return (_handObj);
        }
    }

    //系统初始化时需要引导的UI界面对象
    private Dictionary<string, GameObject> userGuideObjDic
    {
        get
        {
            //尚未初始化时，生成一份新的
            if (null == _userGuideObjDic)
            {
                _userGuideObjDic = new Dictionary<string, GameObject>();
                // Requires UserGuideObjList to be non-null; a null list throws here on first
                // access.
                foreach (var item in UserGuideObjList)
                {
                    _userGuideObjDic.Add (item.name, item);
                }
            }

            return (_userGuideObjDic);
        }
    }

    //系统初始化时默认是没有晓曼上手的演示和引导的提示界面的
    private Dictionary<string, GameObject> xiaomanObjDic
    {
        get
        {
            //尚未初始化时，生成一份新的
            if (null == _xiaomanObjDic)
            {
                _xiaomanObjDic = new Dictionary<string, GameObject>();
                foreach (var item in XiaomanObjList)
                {
                    _xiaomanObjDic.Add(item.name, item);
                }
            }

            return (_xiaomanObjDic);
        }
    }

    #endregion
}
