/*
 * Closes the prayer info panel by deactivating its own GameObject when the close button is
 * clicked.
 */
using UnityEngine;

public class GuildPrayUIInfoController : UIControllerBase
{
    [AutoBind]
    public UIButton CloseButton;

    void Awake()
    {
        UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;
    }

    public void OnCloseButtonClick(GameObject _obj)
    {
        transform.gameObject.SetActive(false);
    }
}
