namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Where the go-to button of a mail leads, as the mail's GotoFunction: the server sends its
    /// ConfMailInfo's MailGotoFunctionType, whose Mall (3) opens the mall's recruit page.
    /// </summary>
    public enum eMailGOTOType
    {
        NO_GOTO = 0,
        PVC_MAP = 1,
        MALL_SCORE = 2,
        MALL_RECRUIT = 3,
    }

    /// <summary>
    /// A reward box as the box controllers show it: 0 closed, 1 open and glowing, 2 empty.
    /// </summary>
    public enum PlayerBoxState
    {
        RewardUnreached = 0,
        RewardCanGet = 1,
        RewardAlreadyGot = 2,
    }

    /// <summary>
    /// A kongfu rob reward box once its reward is taken.
    /// </summary>
    public enum EKongfuBoxState
    {
        OPEN = 2,
    }

    /// <summary>
    /// A time-limited gacha score box once its reward is taken.
    /// </summary>
    public enum DropState
    {
        DropState_Taken = 2,
    }

    /// <summary>
    /// Failure Result of an auto-equip request: no free equipment to put on.
    /// </summary>
    public enum ResultType
    {
        ResultType_NoneOfFreeEquip = -1,
    }
}
