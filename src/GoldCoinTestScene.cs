/*
 * Spawns coins in timed bursts and lets touch input send them to a collection point. Start wires
 * the finger detectors on the same GameObject, registers the gold and silver prefabs, and starts a
 * level-2 burst; OnDestroy unhooks the same handlers. GenerateGoldCoin runs as a coroutine that
 * instantiates coins under goldCoinsGroup and records each one in mCoinList. Tapping a coin, or
 * dragging near a coin that is still bouncing, sets its BounceEnd. When a coin's flight finishes,
 * GoldCoinFlyToCenterEnd removes it from the list and destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.CommonUtility;

public class GoldCoinTestScene : MonoBehaviour 
{
	[AutoBind("Assets/ArtistAssets/Prefabs/Scene/GoldCoin.prefab", BindRange.InProject)]
	public GameObject goldCoinPrefab;

	[AutoBind("Assets/ArtistAssets/Prefabs/Scene/SilverCoin.prefab", BindRange.InProject)]
	public GameObject silverCoinPrefab;

	[AutoBind("Assets/ArtistAssets/Prefabs/Scene/CoinShadow.prefab", BindRange.InProject)]
	public GameObject coinShadowPrefab;

	//统一管理实体金币的父对象
	[AutoBind("", BindRange.InSamePrefab)]
	public GameObject goldCoinsGroup;

	//射线检测相关
	private ScreenRaycaster scnRayCaster;

	//爆发的总轮数
	private int[] totalBurstRounds = new int[3] { 1, 3, 5 };

	//每次爆发的总周期
	private float singleRoundDuration = 0.5f;

	//生成函数暗哨触发系数
	private float goldCoinBurstInterval = 0.02f;

	//初始生成位置的基础半径
	private float burstStartRadius = 0.3f;
	//初始生成点集圆形的起始旋转角度
	private float bornPositionStartRotation = 0.0f;
	//爆出的角度范围限定
	private float coinBurstAngel = 80.0f;

	//生成金币计数器（无需初始化，判定是否需要生成金币）
	private float mBurstGoldTimer = 0.0f;
	//创建金币的最近一次时刻
	private float mLastGoldGenerateTime = 0.0f;
	//每次爆发的轮数记录
	private int burstRounds = 0;

	//当前战场的所有金币
	private List<GoldCoinController> mCoinList = new List<GoldCoinController>();

	//区分资源，用题目的复杂度换取生成的简单化和管理性能的高效化
	private List<GameObject> mCoinPrefabList = new List<GameObject>();

	//----------------------------------------
	// Monobehaviour UI callback functions
	// --------------------------------------
	void Start () 
	{
		scnRayCaster = this.gameObject.GetComponent<ScreenRaycaster>();

		FingerDownDetector fdd = this.GetComponent<FingerDownDetector>();
		fdd.OnFingerDown += OnFingerDown; // effective when finger touch

		FingerMotionDetector fmd = this.GetComponent<FingerMotionDetector>();
		fmd.OnFingerMove += OnFingerMove; // effective when finger moving

		//临时把金币类型归类
		mCoinPrefabList.Add(goldCoinPrefab);
		// Each spawn picks uniformly from this list, so every coin has an even chance of being
		// gold or silver.
		mCoinPrefabList.Add(silverCoinPrefab);

		BurstGoldCoins(2);
	}
	void OnDestroy()
	{
		FingerDownDetector fdd = this.GetComponent<FingerDownDetector>();
		fdd.OnFingerDown -= OnFingerDown; // effective when finger touch
		
		FingerMotionDetector fmd = this.GetComponent<FingerMotionDetector>();
		fmd.OnFingerMove -= OnFingerMove; // effective when finger moving
	}
	
	void OnFingerDown(FingerDownEvent e)
	{
		if(e.Selection != null)
		{
			GoldCoinController coin = e.Selection.GetComponent<GoldCoinController>();
			if (coin != null)
			{
				OnGoldCoinTouched(coin);
			}
		}
	}
	void OnFingerMove(FingerMotionEvent e)
	{
		RaycastHit hit;
		if (scnRayCaster.Raycast(e.Position, out hit))
		{
			Vector2 hitPos = new Vector2(hit.point.x, hit.point.y);

			foreach(GoldCoinController coinCtrl in mCoinList)
			{
				if (coinCtrl.BounceEnd)
				{
					continue;
				}
	
				Vector2 coinPos = new Vector2(coinCtrl.gameObject.transform.localPosition.x, coinCtrl.gameObject.transform.localPosition.y);
				// Only x and y are compared, so depth is ignored. Coins already flying are skipped
				// above, whereas OnFingerDown sets BounceEnd even on a coin that is already
				// flying.
				if (Vector2.Distance(hitPos, coinPos) < 0.5f)
				{
					OnGoldCoinTouched(coinCtrl);
				}
			}
		}
	}
	
	/// <summary>
	/// 触碰到金币事件回调。（暂定金币成功收集）
	/// </summary>
	/// <EditTime>2015/6/2</EditTime>
	/// <param name="_gcCtrl">Gc.</param>
	private void OnGoldCoinTouched(GoldCoinController _gcCtrl)
	{
		_gcCtrl.BounceEnd = true;
	}
	
	/// <summary>
	/// 触碰结束事件回调。
	/// </summary>
	/// <EditTime>2015/6/2</EditTime>
	/// <param name="e">e.</param>
	private void OnFingerUp(FingerUpEvent e)
	{
		
	}

	//外部接口控制抛出金币
	public void BurstGoldCoins(int _lv)
	{
		Vector3 oriPosi = PMCommonUtility.TransferSimulatorPointToScene(default(Vector2D));
		oriPosi.z -= 5.0f;
		Vector3 collPosi = new Vector3(-17.0f, -101.0f, -681.5f);
		// _lv indexes totalBurstRounds, so 1, 2 and 3 give 1, 3 and 5 rounds; any other value
		// throws IndexOutOfRangeException. The ring turns at 370 / 0.5 = 740 degrees per second.
		StartCoroutine(GenerateGoldCoin(totalBurstRounds[_lv - 1], oriPosi, collPosi,burstStartRadius,bornPositionStartRotation, 370.0f / singleRoundDuration,goldCoinBurstInterval));
	}

	/// <summary>
	/// Generates the gold coin.
	/// </summary>
	/// <returns>The gold coin.</returns>
	/// <param name="_totalRounds">Total rounds.</param>
	/// <param name="_oriPosition">Original position.</param>
	/// <param name="_collectPos">Collect position.</param>
	/// <param name="_bornPosStartRadius">Born position start radius.</param>
	/// <param name="_bornPosStartRotation">Born position start rotation.</param>
	/// <param name="_bornPosRotSpd">Born position rotation spd.</param>
	/// <param name="_burstInterval">Generate interval.</param>
	private IEnumerator GenerateGoldCoin(int _totalRounds, Vector3 _oriPosition, Vector3 _collectPos,
	                                     float _bornPosStartRadius, float _bornPosStartRotation, float _bornPosRotSpd,float _burstInterval)
	{
		// burstRounds and the timers are fields, reset here so each BurstGoldCoins call starts
		// from its first round.
		burstRounds = 0;
		mBurstGoldTimer = 0.0f;
		mLastGoldGenerateTime = 0.0f;
		while (burstRounds < _totalRounds)
		{
			mBurstGoldTimer += Time.deltaTime;
			// A round ends once its timer passes 0.5 s. The timer and the last spawn time then
			// restart at zero and any leftover time is dropped, so each round spawns about 25
			// coins at 0.02 s spacing.
			if (mBurstGoldTimer > singleRoundDuration)
			{
				burstRounds ++;
				mBurstGoldTimer = 0.0f;
				mLastGoldGenerateTime = 0.0f;
			}
			
			//随时间触发生成实例金币
			//在一阵爆发周期内生成多颗子弹，然后以轨迹形式飞到固定点
			while (mBurstGoldTimer - mLastGoldGenerateTime > _burstInterval)
			{
				// calculate rotation about z-axis
				mLastGoldGenerateTime += _burstInterval;
				// The inner loop catches up on missed spawns: a 0.05 s frame starting from 0
				// spawns coins at 0.02 and 0.04 and carries 0.01 into the next frame. The angle
				// grows by 740° per second, reaching 74° at 0.1 s. It places each coin on a ring
				// of radius 0.3 around the origin, with the y offset scaled by sin 80°.
				float rotAngel = bornPositionStartRotation + _bornPosRotSpd * mLastGoldGenerateTime;
				// 0.017453292 ~= π / 180，角度转弧度
				Vector3 bornPosition = new Vector3(_oriPosition.x + _bornPosStartRadius * Mathf.Cos(0.017453292f * rotAngel), 
				                                   _oriPosition.y - _bornPosStartRadius * Mathf.Sin(0.017453292f * rotAngel) * Mathf.Sin(0.017453292f * coinBurstAngel),
				                                   _oriPosition.z - _bornPosStartRadius * Mathf.Sin(0.017453292f * rotAngel));

				GameObject randomCoinPrefab = mCoinPrefabList[ThreadSafeRandom.ThisThreadsRandom.Next(mCoinPrefabList.Count)];
				GameObject goldCoin = Instantiate(randomCoinPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				
				goldCoin.transform.parent = goldCoinsGroup.transform;
				goldCoin.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
				
				GoldCoinController coinCtrl = goldCoin.GetComponent<GoldCoinController>();
				// Later spawns get a shorter bounce time. For example, 0.1 s into round 0 gives
				// 3.9 s, while the same moment in round 2 gives 2.9 s; InitGoldCoin then adds up
				// to 1 s more.
				coinCtrl.InitGoldCoin(_oriPosition, bornPosition, _collectPos, 4.0f - mLastGoldGenerateTime - burstRounds * singleRoundDuration);
				coinCtrl.OnCoinFlyEndEvent += GoldCoinFlyToCenterEnd;
				mCoinList.Add(coinCtrl);
			}
			yield return 0;
		}
	}
	
	private void GoldCoinFlyToCenterEnd(GoldCoinController _coinCtrl)
	{
		if (mCoinList.Contains(_coinCtrl))
		{
			mCoinList.Remove(_coinCtrl);
		}
		// Detaching first removes the coin from goldCoinsGroup at once, because Destroy only
		// removes the object at the end of the frame.
		_coinCtrl.gameObject.transform.parent = null;
		Destroy(_coinCtrl.gameObject);
	}

	void Update()
	{
	}
}
