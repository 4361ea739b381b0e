/*
 * Sets the text of one chat log label, and GetHight returns 0.
 */
using UnityEngine;

public class ChatLogItemUIController : MonoBehaviour
{
    [AutoBind]
    public UILabel ChatLogUIItem;

    public void SetContent(string content)
    {
        ChatLogUIItem.text = content;
    }

    internal float GetHight()
    {
        return 0;  
    }
}
