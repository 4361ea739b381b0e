/*
 * Controls one reward box on the opponent selection screen. It holds the box's win count, item id,
 * index and state, and shows one of three sprites for that state. A click on any of the three
 * sprites raises eventOnBoxItemClick with the box itself, and SetBoxItemClickEvent keeps a single
 * handler. The opened state plays a particle effect cloned lazily from a prefab and parented under
 * the box; the other two states stop it.
 */
using UnityEngine;
using System;
using Quaterex.ProjectM.LogicData;

public class KongfuOpponentSelectBoxItemController : UIControllerBase 
{
	[HideInInspector]
	public int WinCount{get; private set;}
	[HideInInspector]
	public int BoxItemId{get; private set;}
	[HideInInspector]
	public int BoxState{get; private set;}
	[AutoBind("EmptyBox")]
	public UISprite emptyBoxSprite;
	[AutoBind("OpenedBox")]
	public UISprite openedBoxSprite;
	[AutoBind("UnOpenBox")]
	public UISprite unOpenedBoxSprite;
	[AutoBind("WinCountLabel")]
	public UILabel winCountLabel;
	[UnbindDependence]
	[AutoBind("Assets/ArtistAssets/Effects/UI/5030_box.prefab", AutoBindAttribute.InitState.NotInit, BindRange.InProject)]
	public GameObject boxEffectSource;
	private ParticleSystem _boxEffect;
	[HideInInspector]
	public event Action<KongfuOpponentSelectBoxItemController> eventOnBoxItemClick;
	[HideInInspector]
	public int BoxIndex{get; private set;}

	private void Awake()
	{
		// All three state sprites share one handler, so a click works whichever sprite is visible.
		UIEventListener.Get(emptyBoxSprite.gameObject).onClick += OnBoxItemClick;
		UIEventListener.Get(openedBoxSprite.gameObject).onClick += OnBoxItemClick;
		UIEventListener.Get(unOpenedBoxSprite.gameObject).onClick += OnBoxItemClick;
	}

	public override void ClearContext()
	{
		eventOnBoxItemClick = null;
	}

	public void SetBoxItemClickEvent(Action<KongfuOpponentSelectBoxItemController> action)
	{
		// Replaces any earlier handler rather than adding to it.
		eventOnBoxItemClick = null;
		eventOnBoxItemClick += action;
	}


	public void SetWinCountInfo(int winCount)
	{
		WinCount = winCount;
		// Shows the win count followed by the string table text looked up for the key Win.
		winCountLabel.text = winCount.ToString() + 
			LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Win", string.Empty).Value;
	}

	public void SetBoxItemId(int itemId)
	{
		BoxItemId = itemId;
	}

	public void SetBoxIndex(int index)
	{
		BoxIndex = index;
	}

	public void SetBoxPosition(Vector3 position)
	{
		this.gameObject.transform.localPosition = position;
	}

	/// <summary>
	/// Created on first access, so even a StopOpenedEffect call from state 0 or 2 instantiates the
	/// effect once.
	/// </summary>
	ParticleSystem boxEffect
	{
		get
		{
			if(_boxEffect == null)
			{
				var newGO = Instantiate(boxEffectSource) as GameObject;
				newGO.transform.parent = this.gameObject.transform;
				newGO.transform.localPosition = Vector3.zero;
				newGO.SetActive(true);
				_boxEffect = newGO.GetComponent<ParticleSystem>();
			}
			return _boxEffect;
		}
	}
	public void StartOpenedEffect()
	{
		boxEffect.gameObject.SetActive(true);
		boxEffect.Play(true);
	}

	public void StopOpenedEffect()
	{
		boxEffect.Clear(true);
		boxEffect.Stop(true);
		boxEffect.gameObject.SetActive(false);
	}

	/// <summary>
	/// State 0 shows the unopened sprite, 1 the opened sprite with its effect, and 2 the empty
	/// sprite, with the effect change deferred through ExcuteNextUpdate. Any other value only
	/// stores BoxState.
	/// </summary>
	public void SetBoxState(int state)
	{
		BoxState = state;
		switch(state)
		{
		case 0:
			unOpenedBoxSprite.gameObject.SetActive(true);
			openedBoxSprite.gameObject.SetActive(false);
			emptyBoxSprite.gameObject.SetActive(false);
			ExcuteNextUpdate( ()=>{
				StopOpenedEffect();
			}, 1);
			break;
		case 1:
			unOpenedBoxSprite.gameObject.SetActive(false);
			openedBoxSprite.gameObject.SetActive(true);
			emptyBoxSprite.gameObject.SetActive(false);		
			ExcuteNextUpdate(()=>{
				StartOpenedEffect();
			}, 1);
			break;
		case 2:
			unOpenedBoxSprite.gameObject.SetActive(false);
			openedBoxSprite.gameObject.SetActive(false);
			emptyBoxSprite.gameObject.SetActive(true);
			ExcuteNextUpdate( ()=>{
				StopOpenedEffect();
			}, 1);
			break;
		default:
			break;
		}
	}

	private void OnBoxItemClick(GameObject go)
	{
		if(eventOnBoxItemClick != null)
			eventOnBoxItemClick(this);
	}
}
