/*
 * Plays a single card flip. InitFlippingCard fills the card face, then either arms a back-facing
 * card with a scale pop-in tween and a live collider, or, for a replay, shows the face straight
 * away. StartFlip turns the back edge-on over half the duration. OnBacksideRotationEnd then swaps
 * to the face and turns it flat over the other half, and OnTopsideRotationEnded raises
 * OnFlippingEndedEvent. The two callbacks are reached by iTween's oncomplete messages by method
 * name, so renaming them breaks the chain.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;

/// <summary>
/// 单张卡牌翻牌动画
/// 请工程化同学在表现层高级设置里对SpriteType.Symbol.Background指向的图集的sprite名字对应上卡牌正面的名字
/// 如果当前sprite没找到，将自动由图集中的默认第一个sprite顶替
/// 请使用中/法配表里SpriteConfig表中 规范Sprite名字.Background ， 如： SpriteConfig中填 sprite名字为 4006.Background
/// </summary>
public class FlippingCardController : UIControllerBase
{
    #region 外部赋值
    [AutoBind("BackSide")]
    public UISprite backSide;

    [AutoBind("TopSide")] public UISprite topSideBG;

    [AutoBind("Icon", BindRange.InChildren)]
    public UISprite topSideItemIcon;

    [AutoBind("Name", BindRange.InChildren)]
    public UILabel topSideItemName;
    
    [AutoBind("Number", BindRange.InChildren)]
    public UILabel topSideItemCount;
    
    [AutoBind("SpriteFragment", BindRange.InChildren)]
    public UISprite topSideFragment;
    #endregion
    
    /// <summary>
    /// Cached in Awake. InitFlippingCard fetches it again if it is still null.
    /// </summary>
    private TweenScale mTweenScale;

    /// <summary>
    /// 翻牌动画整体的持续时间（由下往上弹出，正面翻转到反面，背面翻转到正面）
    /// </summary>
    float mFlippingDuration = 0.5f;
    /// <summary>
    /// 翻牌动画播放完毕通知(如连抽动画，需要通知整体容器进入下一个)
    /// </summary>
    public event OnFlippingEndedHandler OnFlippingEndedEvent;
    public delegate void OnFlippingEndedHandler(FlippingCardController _cardCtrl);

    #region 初始化
    /// <summary>
    /// 初始化动态数据，填充各项显示属性
    /// </summary>
    /// <param name="spInfo">怪图标数据</param>
    /// <param name="_itemName">正面资源名字</param>
	/// <param name="_isFragment">是否显示精灵碎片标记</param>
    /// <param name="_itemCount">物品数量</param>
    /// <param name="_flippingDuration">翻牌动画持续时间</param>
    public void InitFlippingCard(SpriteInfo spInfo, string _itemName, bool _isFragment, int _itemCount, float _flippingDuration, bool _isReplay)
    {
        //动态数据填充
        mFlippingDuration = _flippingDuration;
		// The fragment marker is toggled whether or not sprite data was given. A null spInfo
		// leaves the previous icon in place.
		NGUITools.SetActive(topSideFragment.gameObject, _isFragment);
        if (spInfo != null)
        {
            topSideItemIcon.atlas = spInfo.atlas;
            topSideItemIcon.spriteName = spInfo.spriteName;
        }
        topSideItemName.text = _itemName;
        topSideItemCount.text = string.Format("{0}", _itemCount);

        //动画参数初始化，设置各项预备属性
        if (mTweenScale == null)
        {
            mTweenScale = GetComponent<TweenScale>();
        }

        // In replay mode the scale tween is reset but disabled and the scale is forced to 1, so
        // the card appears at full size without popping in.
        mTweenScale.ResetToBeginning();
        mTweenScale.enabled = !_isReplay;
        if (_isReplay)
            this.gameObject.transform.localScale = Vector3.one;

        backSide.transform.localRotation = Quaternion.Euler(Vector3.zero);
        NGUITools.SetActive(backSide.gameObject, !_isReplay);
        NGUITools.SetActive(topSideBG.gameObject, _isReplay);
        // A non-replay face starts rotated 90 degrees on Y, edge-on and invisible, and the second
        // half of the flip rotates it back to 0.
        topSideBG.transform.localRotation = Quaternion.Euler(new Vector3(0f, _isReplay ? 0 : 90, 0f));

        // Only a face-down card takes clicks, so a replayed card cannot be flipped again.
        this.gameObject.GetComponent<BoxCollider>().enabled = !_isReplay;
    }
    #endregion

    #region 动画过程控制
    /// <summary>
    /// 开始翻牌动画(由外部调用, 顺序执行两段动画)
    /// </summary>
    public void StartFlip()
    {
        // Stops any running pop-in so it cannot change the scale during the flip, and fixes the
        // scale at 1.
        mTweenScale.enabled = false;
        this.gameObject.transform.localScale = Vector3.one;
        
        //卡牌反面的X轴翻转90度 动画
        iTween.RotateTo(backSide.gameObject, iTween.Hash("rotation", new Vector3(0f, 90f, 0f), "time", mFlippingDuration / 2f, "oncomplete", "OnBacksideRotationEnd", "oncompletetarget", this.gameObject));
    }
    /// <summary>
    /// 卡牌反面的X轴翻转90度 动画完毕后，执行回调
    /// </summary>
    public void OnBacksideRotationEnd()
    {
        // At the halfway point the back is edge-on, so swapping sides here hides the switch. With
        // the default 0.5 s, each half takes 0.25 s.
        NGUITools.SetActive(backSide.gameObject, false);
        NGUITools.SetActive(topSideBG.gameObject, true);
        //卡牌正面的X轴翻转90度 动画
        iTween.RotateTo(topSideBG.gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 0f), "time", mFlippingDuration / 2f, "oncomplete", "OnTopsideRotationEnded", "oncompletetarget", this.gameObject));
    }
    /// <summary>
    /// 卡牌正面的X轴翻转90度 动画完毕后，执行回调
    /// </summary>
    public void OnTopsideRotationEnded()
    {
        // Leaves the face flat before notifying, so listeners see the card in its final pose.
        topSideBG.transform.localRotation = Quaternion.Euler(Vector3.zero);
        //通知翻转动画完成事件
        if (OnFlippingEndedEvent != null)
            OnFlippingEndedEvent(this);
    }
    #endregion

    #region MonoBehaviour
    void Awake()
    {
        mTweenScale = GetComponent<TweenScale>();
    }

    #endregion
}
