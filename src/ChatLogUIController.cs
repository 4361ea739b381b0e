/*
 * Runs the chat window. It forwards button clicks and channel toggle choices as events, shows the
 * send cooldown, and writes chat lines into a UITextList. Awake wires the three buttons, the five
 * channel toggles and the input's change callback, and ClearContext drops the subscribers of all
 * four events. InitChatLog clears the list and re-adds each ChatLogItem through AddChatLogs, which
 * formats Word, System and Guild messages with NGUI colour markup. A send passes the typed text
 * through the config loader's mask-word check before it raises the send event, then clears the
 * input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

public class ChatLogUIController : UIControllerBase
{
    [AutoBind]
    public UIToggle WordTipsToggle;
    [AutoBind]
    public UIToggle GuildTipsToggle;
    [AutoBind]
    public UIToggle SocietyTipsToggle;
    [AutoBind]
    public UIToggle PrivateTipsToggle;
    [AutoBind]
    public UIToggle SystemTipsToggle;
    [AutoBind]
    public UIButton CloseButton;
    [AutoBind]
    public UIButton SendEnableButton;
    [AutoBind]
    public UIButton SendDisableButton;
    [AutoBind]
    public UIScrollBar ChatLogScrollBar;
    [AutoBind]
    public UITextList ChatLogUITextList;
   
    [AutoBind]
    public UIInput ChatInput;
    [AutoBind]
    public UILabel GapTimeLabel;
    [AutoBind]
    public GameObject ChatLogUIItemUIPrefab;

    private const int ChatLogMaxLength = 50;
    /// <summary>
    /// Cooldown length in seconds, used for the countdown text; the checks in UpdateSendButtonState
    /// compare against the literal 10.
    /// </summary>
    private const int SendGapTime = 10;

    private ChatLogItem.ChatLogType _lastChatLogType;
    private string _mode = string.Empty;

    /// <summary>
    /// Emptied together with the text list in ClearChatLogs.
    /// </summary>
    private Queue<ChatLogItemUIController> chatLogItemUICtrls = new Queue<ChatLogItemUIController>();

    private List<ChatLogItemUIController> chatLogItemUICtrlPool = new List<ChatLogItemUIController>();

    public event Action EventOnCloseButtonClick;
    public event Action<string> EventOnSendEnableButtonClick;
    public event Action EventOnSendDisableButtonClick;
    /// <summary>
    /// Receives the toggle that was just switched on.
    /// </summary>
    public event Action<UIToggle> EventOnChannelTipsToggleChange;

	private void Awake()
    {
        UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;
        UIEventListener.Get(SendEnableButton.gameObject).onClick += OnSendEnableButtonClick;
        UIEventListener.Get(SendDisableButton.gameObject).onClick += OnSendDisableButtonClick;
        EventDelegate.Add(WordTipsToggle.onChange, OnWordTipsToggleChange);
        EventDelegate.Add(SocietyTipsToggle.onChange, OnSocietyTipsToggleChange);
        EventDelegate.Add(PrivateTipsToggle.onChange, OnPrivateTipsToggleChange);
        EventDelegate.Add(SystemTipsToggle.onChange, OnSystemTipsToggleChange);
        EventDelegate.Add(GuildTipsToggle.onChange, OnGuildTipsToggleChange);
        EventDelegate.Add(ChatInput.onChange, OnInputUIChange);
    }

    #region 继承来的方法
    public override void ClearContext()
    {
        EventOnCloseButtonClick = null;
        EventOnSendEnableButtonClick = null;
        EventOnSendDisableButtonClick = null;
        EventOnChannelTipsToggleChange = null;
    }
    #endregion

    #region 公开方法

    /// <summary>
    /// lastSecond is the time since the last send; 3.7 gives (int)3.7 = 3 and a label of 7.
    /// </summary>
    public void UpdateSendButtonState(float lastSecond,bool isCanSned = false)
    {
        if(lastSecond <= 10)
        {
            // At exactly 10 the label reads 0 while sending is still disabled; above 10 the label
            // keeps its last text.
            GapTimeLabel.text = (SendGapTime - (int)lastSecond).ToString();
        }

        // Whatever is passed as isCanSned is replaced by this comparison.
        isCanSned = lastSecond > 10;
        SendEnableButton.gameObject.SetActive(isCanSned);
        SendDisableButton.gameObject.SetActive(!isCanSned);

        return;
    }

    public void InitChatLog(List<ChatLogItem> chatLogs)
    {
        // Clears first, so the list holds only the logs given in this call.
        ClearChatLogs();
        foreach (var chatLogItem in chatLogs)
        {
            AddChatLogs(chatLogItem);
        }
    }

    public void WordTipsToggleSelect()
    {
        WordTipsToggle.value = true;
    }

    public void AddChatLogs(ChatLogItem chatLogItem)
    {
        // Pins the label to the top-left before each line is added.
        ChatLogUITextList.textLabel.pivot = UIWidget.Pivot.TopLeft;
        // Any other message type leaves content empty, and an empty line is still added.
        string content = string.Empty;

        if(chatLogItem.ChatMessageType == ChatLogItem.ChatLogType.Word)
        {
            // The [RRGGBB]...[-] tags are NGUI colour markup: the channel name in red, the sender
            // in cyan, then the message.
            content = string.Format("[FF0000][{0}][-] [00FFFF]{1}[-]:{2}"
                , chatLogItem.GetChanleName()
                , chatLogItem.UserMessage.FromUserName
                , chatLogItem.GetContent());
        }
        else if(chatLogItem.ChatMessageType == ChatLogItem.ChatLogType.System)
        {
            content = string.Format("[FF0000][{0}][-]:{1}"
            , chatLogItem.GetChanleName()
            , chatLogItem.GetContent());
        }
        else if(chatLogItem.ChatMessageType == ChatLogItem.ChatLogType.Guild)
        {
            // Guild lines show the sender's guild title in place of the channel name.
            content = string.Format("[FF0000][{0}][-] [00FFFF]{1}[-]:{2}",
                PlayerContext.GetGuildTitleStr(chatLogItem.FormGuildTitle),
                chatLogItem.UserMessage.FromUserName,
                chatLogItem.GetContent());
        }

        ChatLogUITextList.Add(content);
    }
    #endregion
    #region 私有的方法
    
    private void ClearChatLogs()
    {
        ChatLogUITextList.Clear();
        chatLogItemUICtrls.Clear();
    }
    #endregion

    #region 事件处理

    private void OnInputUIChange()
    {
        // "\r\n" is removed before "\n" so a CRLF pair is removed whole and the input stays on one
        // line; a lone "\r" is kept.
        var text = ChatInput.value.Replace("\r\n", string.Empty).Replace("\n", string.Empty);
        ChatInput.value = text;
    }

    private void OnCloseButtonClick(GameObject go)
    {
        if(EventOnCloseButtonClick != null)
        {
            EventOnCloseButtonClick();
        }
    }

    private void OnSendEnableButtonClick(GameObject go)
    {
        if (EventOnSendEnableButtonClick != null)
        {            
            // Masking, sending and clearing the input happen only when a handler is attached;
            // otherwise the typed text stays.
            string text = LogicDataHelper.ConfigDataLoader.CheckAndReplaceMaskWordInfo(ChatInput.value);
            EventOnSendEnableButtonClick(text);
            ChatInput.value = null;
        }
    }



    private void OnSendDisableButtonClick(GameObject go)
    {
        if (EventOnSendDisableButtonClick != null)
        {
            EventOnSendDisableButtonClick();
        }
    }

    private void OnWordTipsToggleChange()
    {
        // onChange fires both when the toggle turns on and when it turns off; only turning on is
        // forwarded, with the toggle as argument.
        if (!WordTipsToggle.value)
        {
            return;
        }

        if (EventOnChannelTipsToggleChange != null)
        {
            EventOnChannelTipsToggleChange(WordTipsToggle);
        }
    }

    private void OnSocietyTipsToggleChange()
    {
        // Same rule as the word toggle: only switching on is reported.
        if (!SocietyTipsToggle.value)
        {
            return;
        }

        if (EventOnChannelTipsToggleChange != null)
        {
            EventOnChannelTipsToggleChange(SocietyTipsToggle);
        }
    }

    private void OnPrivateTipsToggleChange()
    {
        if (!PrivateTipsToggle.value)
        {
            return;
        }

        if (EventOnChannelTipsToggleChange != null)
        {
            EventOnChannelTipsToggleChange(PrivateTipsToggle);
        }
    }

    private void OnSystemTipsToggleChange()
    {
        if (!SystemTipsToggle.value)
        {
            return;
        }

        if (EventOnChannelTipsToggleChange != null)
        {
            EventOnChannelTipsToggleChange(SystemTipsToggle);
        }
    }
    private void OnGuildTipsToggleChange()
    {
        // Same rule for the guild toggle.
        if(!GuildTipsToggle.value)
        {
            return;
        }

        if (EventOnChannelTipsToggleChange != null)
        {
            EventOnChannelTipsToggleChange(GuildTipsToggle);
        }
    }
    private void OnChannelTipsToggleChange()
    {
        if (EventOnChannelTipsToggleChange != null)
        {
            EventOnChannelTipsToggleChange(WordTipsToggle);
        }
    }
    #endregion
}
