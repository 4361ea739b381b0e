/*
 * Each member takes its number from a LibClientProtoProvider constant, so casting a value to int
 * gives the same id LibClient computes from a message's type. The values follow those constants
 * whenever they change, and the constants must be compile-time constants for an enum to use them.
 */
using Quaterex.ProjectM.LibClient;

namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// Request ids that FakeLibClient answers, each the id LibClientProtoProvider gives the same message.
    /// </summary>
    public enum ProMessageId
    {
        ProMessageId_ArenaInfoReq = LibClientProtoProvider.MsgId_ArenaInfoReq,
        ProMessageId_ArenaPVPFightReq = LibClientProtoProvider.MsgId_ArenaPVPFightReq,
        ProMessageId_CardEnhanceReq = LibClientProtoProvider.MsgId_CardEnhanceReq,
        ProMessageId_CardEvolutionReq = LibClientProtoProvider.MsgId_CardEvolutionReq,
        ProMessageId_CardFragmentCombineReq = LibClientProtoProvider.MsgId_CardFragmentCombineReq,
        ProMessageId_CardRebornReq = LibClientProtoProvider.MsgId_CardRebornReq,
        ProMessageId_CardSacrificeReq = LibClientProtoProvider.MsgId_CardSacrificeReq,
        ProMessageId_CardSellReq = LibClientProtoProvider.MsgId_CardSellReq,
        ProMessageId_CardSetLockReq = LibClientProtoProvider.MsgId_CardSetLockReq,
        ProMessageId_EquipDecomposeReq = LibClientProtoProvider.MsgId_EquipDecomposeReq,
        ProMessageId_ItemUseReq = LibClientProtoProvider.MsgId_ItemUseReq,
        /// <summary>
        /// The member is spelled JuXianZhuang while its constant is spelled Juxianzhuang; both
        /// refer to the same id.
        /// </summary>
        ProMessageId_JuXianZhuangActiveInfoReq = LibClientProtoProvider.MsgId_JuxianzhuangActiveInfoReq,
        ProMessageId_KongfuDecomposeReq = LibClientProtoProvider.MsgId_KongfuDecomposeReq,
        ProMessageId_PVPRecordListReq = LibClientProtoProvider.MsgId_PVPRecordListReq,
        ProMessageId_PVPRecordReplayReq = LibClientProtoProvider.MsgId_PVPRecordReplayReq,
        ProMessageId_ShopExchangeReq = LibClientProtoProvider.MsgId_ShopExchangeReq,
        ProMessageId_ShopListReq = LibClientProtoProvider.MsgId_ShopListReq,
        ProMessageId_ShopMysteryRefreshReq = LibClientProtoProvider.MsgId_ShopMysteryRefreshReq,
    }
}
