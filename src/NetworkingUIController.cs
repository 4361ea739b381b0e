/*
 * Switches the networking background between a waiting message, a return-to-login prompt and
 * nothing shown, and forwards the return button's click to one event. Each Show method hides the
 * other root, so at most one of the two is visible.
 */
using UnityEngine;
using System;

/// <summary>
/// 联机界面背景控制器
/// </summary>
public class NetWorkingUIController : MonoBehaviour
{
	[AutoBind]
	public GameObject NetworkingRoot;
	[AutoBind]
	public UILabel MsgLabel;

	[AutoBind]
	public GameObject ReturnToLoginRoot;
	[AutoBind]
	public UIButton ReturnToLoginButton;

	[HideInInspector]
	public event Action EventOnReturnToLoginButtonClick;

	void Awake()
	{
		UIEventListener.Get(ReturnToLoginButton.gameObject).onClick += OnReturnToLoginButton;
	}

	public void HideAll()
	{
		ReturnToLoginRoot.SetActive(false);
		NetworkingRoot.SetActive(false);
	}

	public void ShowNetWorkingMsg()
	{
		ReturnToLoginRoot.SetActive(false);
		NetworkingRoot.SetActive(true);

	}

	public void ShowReturnToLogin()
	{
		NetworkingRoot.SetActive(false);
		ReturnToLoginRoot.SetActive(true);
	}

	internal void ClearContext()
	{
		EventOnReturnToLoginButtonClick = null;
	}

	private void OnReturnToLoginButton(GameObject go)
	{
		if(EventOnReturnToLoginButtonClick != null)
		{
			EventOnReturnToLoginButtonClick();
		}
	}
}
