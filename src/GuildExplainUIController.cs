/*
 * Shows or hides a panel by toggling its GameObject, and forwards clicks on its close button to
 * any subscribers of EventOnCloseButtonClick. The panel never hides itself when the button is
 * clicked.
 */
using UnityEngine;
using System;

public class GuildExplainUIController : UIControllerBase {

	[AutoBind]
	public UIButton CloseButton;

	[HideInInspector]
	public event Action EventOnCloseButtonClick;

	public void Awake()
	{
		UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;

	}

    internal void Show()
    {
        gameObject.SetActive(true);
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

	private void OnCloseButtonClick(GameObject go)
	{
		if(EventOnCloseButtonClick != null)
		{
			EventOnCloseButtonClick();
		}
	}
}
