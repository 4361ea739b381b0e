/*
 * One opponent row in the selection list. It shows the opponent's name, level and up to three
 * character heads, and raises eventOnRobButtonClick with the row itself when its rob button is
 * clicked. SetRobButtonClickEvent keeps a single handler, and ClearContext removes it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.LogicData;


public class KongfuOpponentSelectEnemyItemController : UIControllerBase 
{
	[HideInInspector]
	public uint OpponentIndex{get; set;}
	[HideInInspector]
	public string PlayerName{get; set;}
	[AutoBind("LevelInfo")]
	public GameObject levelInfo;
	[AutoBind("LvValueLabel")]
	public UILabel levelLabel;
	[AutoBind("OpponentNameLabel")]
	public UILabel opponentNameLabel;
	[AutoBind("CharacterHeadSprite1")]
	public UISprite characterHeadSprite_1;
	[AutoBind("CharacterHeadSprite2")]
	public UISprite characterHeadSprite_2;
	[AutoBind("CharacterHeadSprite3")]
	public UISprite characterHeadSprite_3;
	[AutoBind("RobButton")]
	public UIButton robButton;
	[HideInInspector]
	public event Action<KongfuOpponentSelectEnemyItemController> eventOnRobButtonClick;
	
	void Awake()
	{
		UIEventListener.Get(robButton.gameObject).onClick += OnRobButtonClick;
	}

	public override void ClearContext()
	{
		eventOnRobButtonClick = null;
	}

	public void SetPlayerName(string name)
	{
		this.opponentNameLabel.text = name;
		this.PlayerName = name;
	}

	public void SetRobButtonClickEvent(Action<KongfuOpponentSelectEnemyItemController> action)
	{
		// Replaces any earlier handler rather than adding to it.
		eventOnRobButtonClick = null;
		eventOnRobButtonClick += action;
	}

	public void SetPlayerLevel(uint level)
	{
		// The line break puts Lv. above the number, so level 12 shows Lv. on one line and 12 below
		// it.
		levelLabel.text = "Lv.\n" + level.ToString();
	}

	/// <summary>
	/// Hides all three heads, then shows one per sprite, up to three; a null entry shows its head
	/// with the atlas cleared. With two sprites, the third head stays hidden.
	/// </summary>
	public void SetPlayerCards(List<SpriteInfo> spriteList)
	{
		var spriteArray =new UISprite[]{
			characterHeadSprite_1, characterHeadSprite_2, characterHeadSprite_3
		};
		foreach(var item in spriteArray)
		{
			item.gameObject.SetActive(false);
		}

		for(int i = 0, count = Math.Min(spriteArray.Length, spriteList.Count); i < count; i++)
		{
			spriteArray[i].gameObject.SetActive(true);
			if(spriteList[i] != null)
			{
				spriteArray[i].atlas = spriteList[i].atlas;
				spriteArray[i].spriteName = spriteList[i].spriteName;
			}
			else
			{
				spriteArray[i].atlas = null;
			}
		}
	}

	
	private void OnRobButtonClick(GameObject go)
	{
		if(eventOnRobButtonClick != null)
			eventOnRobButtonClick(this);
	}
}
