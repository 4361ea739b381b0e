namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// The Result of an ack: 0 is success, any other value is a failure code of that request.
    /// </summary>
    public enum ResultCode
    {
        RESULT_OK = 0,
    }

    /// <summary>
    /// Type of a PlayerAnnouncementNtf: its Content shown as it is, or a system announcement
    /// looked up by its Id.
    /// </summary>
    public enum AnnounceType
    {
        DirectOutput = 0,
        Event = 1,
    }

    /// <summary>
    /// What an item update comes from.
    /// </summary>
    public enum SourceId
    {
        SourceId_PveCommonFightAward = 1,
    }

    public class ShopInfo
    {
        /// <summary>
        /// The ShopType of a shop list request and its ack. The mystery shop is the card soul
        /// shop; the normal shop is the PVP credit shop (ShopListUITask exchanges in shops 1 to 4).
        /// </summary>
        public enum ShopType
        {
            ShopType_Normal = 1,
            ShopType_Mystery = 2,
            ShopType_PvpCredit = 1,
            ShopType_Guild = 3,
            ShopType_MysteryBussinessman = 4,
        }
    }
}
