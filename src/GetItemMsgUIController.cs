/*
 * Shows a reward text message in place of an item layout. GetItemUIController wires its confirm
 * button.
 */
using UnityEngine;

public class GetItemMsgUIController : UIControllerBase
{
    [AutoBind]
    public UIButton ConfirmButton;

    [AutoBind]
    public UILabel RewardMsg;

    private void Awake()
    {
    }

    public void InitWithItemMsg(string msg)
    {
        RewardMsg.text = msg;
    }
}
