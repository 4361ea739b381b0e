/*
 * Moves one coin each frame in two phases: first a series of short hops along quadratic Bezier
 * arcs heading away from the burst origin, then a single Bezier flight to the collection point.
 * InitGoldCoin must run first; it places the coin, randomizes its timings and builds the first
 * arc. The flight starts when the coin's lifetime passes mWholeBounceDuration or when BounceEnd is
 * set to true. Once the flight passes its end, the coin raises OnCoinFlyEndEvent so its owner can
 * remove it.
 */
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.CommonUtility;

/// <summary>
/// 单个金币控制类
/// </summary>
public class GoldCoinController : MonoBehaviour 
{
	[AutoBind("CoinShadow")] public MeshRenderer shadowRender;
	[AutoBind("Coin")] public GameObject coinObj;

	//金币的运行时间
	private float mLifeTimer = 0.0f;
	//单个跳动周期计时器
	private float mCurrBounceTimer = 0.0f;
	private float mCollectFlyTimer = 0.0f;
	
	//是否已经到达最后弹动的地点
	private bool mBounceEnd = false;
	//个时间点的位置
	private Vector3 mOriginPosition;	//战斗UI中心
	private Vector3 mBornPosition;		//出生位置
	private Vector3 mCollectionPosition;	//汇聚位置
	//金币落下的起点
	private Vector3 mStartPoint;
	//控制点
	private Vector3 mControlPoint;
	//落点
	private Vector3 mEndPoint;

	//整个弹动周期	初始化时赋值
	private float mWholeBounceDuration = 0.0f;
	//单次弹跳的周期时间
	private float mSingleBounceDuration = 0.0f;
	private float mCollectFlyDuration = 0.0f;

	//控制金币影子的变形系数，限定范围减小，可以维持金币的影子总是在平面上。
	private float mMinScaleX = 0.45f;
	private float mScaleXDiff = 1.49f;
	private float mMaxScaleY = 3.86f;
	
	//角速度
	private float mRotateSpeed = 360.0f;
	
	//弹动垂直距离
	private float mBounceDistance = 0.6f;
	//金币的抛物线顶点高度
	private float mBounceHeight = 0.6f;
	//金币的高度限定
	private float mHeightLimit = -96f;
	//影子刷新频率，越小刷新越频繁
	private int mShadowUpdateInterval = 3;
	//影子自增变化计数器
	private int mShadowUpdateTimer = 0;

	public event OnCoinFlyEndHandler OnCoinFlyEndEvent;
	public delegate void OnCoinFlyEndHandler(GoldCoinController _gcCtrl);

	public bool BounceEnd
	{
		get {return mBounceEnd;}
		// Setting true builds the same flight as the timeout branch in Update: the control point
		// sits 1 unit further from the origin in x and 2 units lower, and the shadow is hidden.
		// Unlike that branch, it also shrinks the coin to 0.6 scale. Setting true again while the
		// coin is flying restarts the flight from its current position.
		set 
		{
			mBounceEnd = value;
			if (mBounceEnd) 
			{
				mCollectFlyTimer = 0.0f;
				this.gameObject.transform.localScale = new Vector3 (0.6f, 0.6f, 0.6f);

				mStartPoint = this.gameObject.transform.localPosition;
				//这个控制点须在初始化时传入子弹（整齐设计的）(-1.0f)
				mControlPoint = new Vector3 (mStartPoint.x>mOriginPosition.x?mStartPoint.x+1f:mStartPoint.x-1f, mStartPoint.y - 2f, mStartPoint.z);
				mEndPoint = mCollectionPosition;

				shadowRender.enabled = false;
			}
		}
	}

	/// <summary>
	/// 初始化金币位置。
	/// </summary>
	/// <param name="_oriPos">Original position.</param>
	/// <param name="_bornPos">Born position.</param>
	public void InitGoldCoin(Vector3 _oriPos, Vector3 _bornPos, Vector3 _collPos,float _wholeBounceDuration)
	{
		mOriginPosition = _oriPos;
		mBornPosition = _bornPos;
		mCollectionPosition = _collPos;
		this.gameObject.transform.localPosition = mBornPosition;

		// Randomized per coin: the bounce phase lasts the given duration plus 0 to 1 s, each hop
		// lasts 0.35–0.45 s, and the flight lasts 0.5–0.8 s. For example, a duration of 3.0 ends
		// the bounce phase between 3.0 and 4.0 s.
		mWholeBounceDuration = _wholeBounceDuration + 1.0f * (float)ThreadSafeRandom.ThisThreadsRandom.NextDouble();
		mSingleBounceDuration = 0.35f + 0.1f * (float)ThreadSafeRandom.ThisThreadsRandom.NextDouble();
		mCollectFlyDuration = 0.5f + 0.3f * (float)ThreadSafeRandom.ThisThreadsRandom.NextDouble();
		mBounceDistance = 0.7f + 0.2f * (float)ThreadSafeRandom.ThisThreadsRandom.NextDouble();
		mBounceHeight = 0.8f + 0.2f * (float)ThreadSafeRandom.ThisThreadsRandom.NextDouble();
		mRotateSpeed = 360.0f + 100f * (float)ThreadSafeRandom.ThisThreadsRandom.NextDouble();
		
		SetNextBounceBezierPoints ();
	}

	/// <summary>
	/// 金币在整个弹跳过程中，根据弹跳系数控制下一个子弹跳的区间。
	/// </summary>
	private void SetNextBounceBezierPoints()
	{
		mStartPoint = this.gameObject.transform.localPosition;
		mEndPoint = mStartPoint + mBounceDistance * (mBornPosition - mOriginPosition).normalized;
		// Keeps landing points below mHeightLimit. With the limit at -96 and a bounce height of
		// 0.9, an end y of -95 becomes -96.9; any y at or below -96 is left as it is.
		if(mEndPoint.y > mHeightLimit)
		{
			mEndPoint.y = mHeightLimit - mBounceHeight;
		}
		mControlPoint = new Vector3((mStartPoint.x + mEndPoint.x)* 0.5f, mEndPoint.y + mBounceHeight, (mStartPoint.z + mEndPoint.z) * 0.5f);
	}
	
	private void Start () {
		
	}
	
	private void Update () 
	{
		mLifeTimer += Time.deltaTime;
		mCurrBounceTimer += Time.deltaTime;

		//金币的旋转类型收到mRotateSpeed和单次弹起等级的影响
		float rotateAngle = mRotateSpeed * mLifeTimer;
		//金币的旋转，围绕屏幕坐标轴的z轴旋转
		coinObj.transform.localRotation = Quaternion.Euler(new Vector3(-90.0f, rotateAngle, 0.0f));
		
		if (!mBounceEnd)
		{
			//影子位置信息
			if (mLifeTimer > mWholeBounceDuration)
			{
				mBounceEnd = true;
				mCollectFlyTimer = 0.0f;

				mStartPoint = this.gameObject.transform.localPosition;
				//这个控制点须在初始化时传入子弹（整齐设计的）(-1.0f)
				mControlPoint = new Vector3 (mStartPoint.x>mOriginPosition.x?mStartPoint.x+1f:mStartPoint.x-1f, mStartPoint.y - 2f, mStartPoint.z);
				mEndPoint = mCollectionPosition;

				shadowRender.enabled = false;
			}
			else if (mCurrBounceTimer >= mSingleBounceDuration)
			{
				//每次弹跳方向不同，且逐次衰减
				mBounceDistance -= 0.2f * (float)ThreadSafeRandom.ThisThreadsRandom.NextDouble();
				// mBounceDistance has no floor, so after enough hops it can reach zero or below,
				// and the next arc then lands in place or back toward the origin. Subtracting the
				// period instead of zeroing the timer carries this frame's overshoot into the next
				// hop.
				SetNextBounceBezierPoints();
				mCurrBounceTimer -= mSingleBounceDuration;
			}
			
			//bezier曲线正常运行主体
			float t = mCurrBounceTimer / mSingleBounceDuration;
			this.gameObject.transform.localPosition = Bezier3(t);
			Vector3 shadowPos = t * mEndPoint + (1.0f - t) * mStartPoint;
			Vector3 shadowOffset = new Vector3(0.0f, -0.25f, -shadowPos.z - 678.0f);
			shadowRender.gameObject.transform.localPosition = shadowPos - this.gameObject.transform.localPosition + shadowOffset;
			
			mShadowUpdateTimer ++;
			// The shadow is rescaled every third frame. Its multiplier is 1.0 at t = 0 or 1 and
			// 0.9 at mid-arc. Before the multiplier, its x scale runs from 0.45 to 1.94 as the
			// coin spins.
			if (mShadowUpdateTimer >= mShadowUpdateInterval)
			{
				//根据时间点位置信息变化影子的缩放比
				float shadowScaleMulti = 0.9f + Mathf.Abs(t - 0.5f) * 0.2f;
				float newScaleX = (mMinScaleX + mScaleXDiff * Mathf.Abs(Mathf.Cos(rotateAngle))) * shadowScaleMulti;
				float newScaleY = mMaxScaleY * shadowScaleMulti;
				shadowRender.gameObject.transform.localScale = new Vector3(newScaleX, newScaleY, 1);

				mShadowUpdateTimer -= mShadowUpdateInterval;
			}
		}
		//到达终点后待回收的状态
		else
		{
			mCollectFlyTimer += Time.deltaTime;

			float t = mCollectFlyTimer / mCollectFlyDuration;
			//精力飞向战斗中央
			this.gameObject.transform.localPosition = Bezier3(t);

			// The curve keeps going past t = 1, so the event fires on every frame after that until
			// a handler destroys the coin or unsubscribes.
			if (t > 1.0f && OnCoinFlyEndEvent != null)
			{
				OnCoinFlyEndEvent(this);
			}
		}
	}

	/// <summary>
	/// Bezier3的函数实现
	/// </summary>
	/// <returns>The bezier3.</returns>
	/// <param name="_t">T.</param>
	private Vector3 Bezier3(float _t)
	{
		// Quadratic Bezier: t = 0 gives mStartPoint, t = 1 gives mEndPoint, and t = 0.5 gives a
		// quarter of each endpoint plus half the control point.
		return (1.0f - _t) * (1.0f - _t) * mStartPoint

			+ 2.0f * _t * (1.0f - _t) * mControlPoint

			+ _t * _t * mEndPoint;
	}
}
