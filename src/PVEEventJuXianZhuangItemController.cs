/*
 * Event entry that adds a remaining-time label, whose text the caller formats, and a special flag.
 */
using UnityEngine;
using Quaterex.ProjectM.Config;

public class PVEEventJuXianZhuangItemController : PVEEventItemController
{

	public UILabel remainTimeLabel;

	public void SetRemainTime(string timeInfo)
	{
		remainTimeLabel.text = timeInfo;
	}

	[HideInInspector]
	public bool IsSpecial{
		get;set;
	}
}
