/*
 * Declares the protobuf-net contracts for shops: a list request and reply keyed by an integer shop
 * type, and an exchange request and reply for one shop item. It also declares refresh, summon and
 * occurrence messages for the mystery merchant and the guild shop. ShopListAck carries a refresh
 * cost, counters, timers and a repeated ShopItem list. ShopExchangeReq names a shop type, item ID,
 * count and optional index, and ShopExchangeAck returns updated counts and sell-out state for that
 * item. Three request classes have no fields and are told apart only by their type, and every
 * class holds an extension store so unrecognised fields survive a round trip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace Quaterex.ProjectM
{
	namespace Protocol
	{
        /// <summary>
        /// 商店列表
        /// </summary>
        [Serializable, ProtoContract(Name = @"ShopListReq")]
        public class ShopListReq : IExtensible
        {
            /// <summary>
            /// Required field 1, written even when zero; ShopListAck, ShopExchangeReq and
            /// ShopExchangeAck each declare the same ShopType field.
            /// </summary>
            private int _ShopType;
            /// <summary>
            /// 商店类型
            /// </summary>
            [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
            public int ShopType
            {
                get { return _ShopType; }
                set { _ShopType = value; }
            }

            /// <summary>
            /// Holds fields with numbers this class does not declare, so they are not lost when the
            /// message is read and written again.
            /// </summary>
            private IExtension extensionObject;

            #region Implementation of IExtensible:

            /// <summary>
            /// Hands the field by reference to the shared protobuf-net helper, which creates the
            /// store only when createIfMissing is true and caches it here.
            /// </summary>
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            #endregion
        }

        /// <summary>
        /// 商店列表
        /// </summary>
        [Serializable, ProtoContract(Name = @"ShopListAck")]
        public class ShopListAck : IExtensible
        {
            private int _ShopType;
            /// <summary>
            /// 商店类型
            /// </summary>
            [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
            public int ShopType
            {
                get { return _ShopType; }
                set { _ShopType = value; }
            }
            /// <summary>
            /// Required and without an initializer, so it stays null until assigned or decoded; its
            /// contents are whatever ProCurrencyInfo's own contract defines.
            /// </summary>
            private ProCurrencyInfo _NeedCurrency;
            /// <summary>
            /// 刷新需要花费
            /// </summary>
            [ProtoMember(2, IsRequired = true, DataFormat = DataFormat.Default)]
            public ProCurrencyInfo NeedCurrency
            {
                get { return _NeedCurrency; }
                set { _NeedCurrency = value; }
            }
            /// <summary>
            /// Readonly list that protobuf-net fills by appending decoded entries. It is empty
            /// rather than null when field 3 is absent, and it keeps the order of the entries on
            /// the wire.
            /// </summary>
            private readonly List<ShopItem> _Item = new List<ShopItem>();
            /// <summary>
            /// 商品列表
            /// </summary>
            [ProtoMember(3, DataFormat = DataFormat.Default)]
            public List<ShopItem> Item
            {
                get { return _Item; }
            }

            /// <summary>
            /// Fields 4 through 8 are optional and zero by default, so a reply listing items with
            /// no counters or timers decodes with all of them at zero.
            /// </summary>
            private int _FreeRefreshNum = default(int);
            /// <summary>
            /// 免费刷新次数
            /// </summary>
            [DefaultValue(default(int))]
            [ProtoMember(4, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
            public int FreeRefreshNum
            {
                get { return _FreeRefreshNum; }
                set { _FreeRefreshNum = value; }
            }
            /// <summary>
            /// Separate counter from FreeRefreshNum; nothing in this class links the two or bounds
            /// either.
            /// </summary>
            private int _GoldRefreshNum = default(int);
            /// <summary>
            /// 金币刷新次数
            /// </summary>
            [DefaultValue(default(int))]
            [ProtoMember(5, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
            public int GoldRefreshNum
            {
                get { return _GoldRefreshNum; }
                set { _GoldRefreshNum = value; }
            }
            /// <summary>
            /// A long value whose unit this class does not state; zero is omitted, so an absent
            /// field 6 reads as zero.
            /// </summary>
            private long _NextFreeRefreshTime = default(long);
            /// <summary>
            /// 下次免费刷新时间
            /// </summary>
            [DefaultValue(default(long))]
            [ProtoMember(6, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
            public long NextFreeRefreshTime
            {
                get { return _NextFreeRefreshTime; }
                set { _NextFreeRefreshTime = value; }
            }
            /// <summary>
            /// Third refresh counter beside the free and gold ones, in field 7, with the same
            /// zero-omitted rule.
            /// </summary>
            private int _ContributeRefreshNum = default(int);
            /// <summary>
            /// 英雄贡献刷新次数
            /// </summary>
            [DefaultValue(default(int))]
            [ProtoMember(7, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
            public int ContributeRefreshNum
            {
                get { return _ContributeRefreshNum; }
                set { _ContributeRefreshNum = value; }
            }
            /// <summary>
            /// Holds a remaining span, not an end timestamp: a value of 1800 read now means the
            /// merchant leaves 1800 seconds later, so the value ages once received.
            /// </summary>
            private long _MysteryBussinessmanLeaveTime = default(long);
            /// <summary>
            /// 神秘商人剩余持续时间（秒）
            /// </summary>
            [DefaultValue(default(long))]
            [ProtoMember(8, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
            public long MysteryBussinessmanLeaveTime
            {
                get { return _MysteryBussinessmanLeaveTime; }
                set { _MysteryBussinessmanLeaveTime = value; }
            }

            /// <summary>
            /// Nested entry type for the Item list, referenced from outside as
            /// ShopListAck.ShopItem; its contract name on the wire is ShopItem.
            /// </summary>
            [Serializable, ProtoContract(Name = @"ShopItem")]
            public class ShopItem : IExtensible
            {
                /// <summary>
                /// Required item key; ShopExchangeReq and ShopExchangeAck carry the same ID as
                /// ShopItemId.
                /// </summary>
                private int _ShopItemId;
                /// <summary>
                /// 商品ID
                /// </summary>
                [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
                public int ShopItemId
                {
                    get { return _ShopItemId; }
                    set { _ShopItemId = value; }
                }
                /// <summary>
                /// Under TwosComplement the -1 marker is written as a ten-byte varint. Zero is the
                /// omitted default, so an absent field decodes as zero, not as unlimited.
                /// </summary>
                private int _TodayExchangeNum = default(int);
                /// <summary>
                /// 今日兑换次数, 兑换次数为-1时代表不限兑换次数
                /// </summary>
                [DefaultValue(default(int))]
                [ProtoMember(2, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
                public int TodayExchangeNum
                {
                    get { return _TodayExchangeNum; }
                    set { _TodayExchangeNum = value; }
                }
                /// <summary>
                /// Same -1 rule as the daily count. Zero and absent look the same to a reader while
                /// -1 stays distinct, so a missing field must not be treated as unlimited.
                /// </summary>
                private int _TotalExchangeNum = default(int);
                /// <summary>
                /// 总兑换次数, 兑换次数为-1时代表不限兑换次数
                /// </summary>
                [DefaultValue(default(int))]
                [ProtoMember(3, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
                public int TotalExchangeNum
                {
                    get { return _TotalExchangeNum; }
                    set { _TotalExchangeNum = value; }
                }
                /// <summary>
                /// False is the default and is not written, so only sold-out entries put field 4 on
                /// the wire.
                /// </summary>
                private bool _IsSellout = default(bool);
                /// <summary>
                /// 是否售完
                /// </summary>
                [DefaultValue(default(bool))]
                [ProtoMember(4, IsRequired = false, DataFormat = DataFormat.Default)]
                public bool IsSellout
                {
                    get { return _IsSellout; }
                    set { _IsSellout = value; }
                }
                /// <summary>
                /// Position value with no summary; ShopExchangeReq sends a ShopItemIndex in field 4
                /// and ShopExchangeAck returns one in field 8. Index 0 is omitted on write, so the
                /// first position and a missing index decode the same.
                /// </summary>
                private int _Index = default(int);
                [DefaultValue(default(int))]
                [ProtoMember(5, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
                public int Index
                {
                    get { return _Index; }
                    set { _Index = value; }
                }

                /// <summary>
                /// Per-entry extension store, separate from the one on the enclosing reply.
                /// </summary>
                private IExtension extensionObject;

                #region Implementation of IExtensible:

                IExtension IExtensible.GetExtensionObject(bool createIfMissing)
                {
                    return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
                }

                #endregion
            }

            /// <summary>
            /// Reply-level extension store; each ShopItem in Item keeps its own.
            /// </summary>
            private IExtension extensionObject;

            #region Implementation of IExtensible:

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            #endregion
        }

        /// <summary>
        /// 商品兑换
        /// </summary>
        [Serializable, ProtoContract(Name = @"ShopExchangeReq")]
        public class ShopExchangeReq : IExtensible
        {
            /// <summary>
            /// Fields 1 to 3 are required, so shop type, item ID and count are always written, even
            /// when zero.
            /// </summary>
            private int _ShopType;
            /// <summary>
            /// 商店类型
            /// </summary>
            [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
            public int ShopType
            {
                get { return _ShopType; }
                set { _ShopType = value; }
            }
            private int _ShopItemId;
            /// <summary>
            /// 商品ID
            /// </summary>
            [ProtoMember(2, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
            public int ShopItemId
            {
                get { return _ShopItemId; }
                set { _ShopItemId = value; }
            }
            /// <summary>
            /// No range check here: a zero or negative count is still encoded, and a negative one
            /// costs ten bytes as a TwosComplement varint.
            /// </summary>
            private int _ExchangeCount;
            /// <summary>
            /// 兑换数量
            /// </summary>
            [ProtoMember(3, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
            public int ExchangeCount
            {
                get { return _ExchangeCount; }
                set { _ExchangeCount = value; }
            }
            /// <summary>
            /// Optional and zero by default, so a request for the entry at position 0 sends no
            /// field 4 at all, and the receiver reads 0 either way.
            /// </summary>
            private int _ShopItemIndex = default(int);
            /// <summary>
            /// 商品数组的index，仅用来作为校验使用
            /// </summary>
            [DefaultValue(default(int))]
            [ProtoMember(4, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
            public int ShopItemIndex
            {
                get { return _ShopItemIndex; }
                set { _ShopItemIndex = value; }
            }

            /// <summary>
            /// Keeps unknown request fields across a read and write.
            /// </summary>
            private IExtension extensionObject;

            #region Implementation of IExtensible:

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            #endregion
        }

        /// <summary>
        /// 商品兑换回复
        /// </summary>
        [Serializable, ProtoContract(Name = @"ShopExchangeAck")]
        public class ShopExchangeAck : IExtensible
        {
            /// <summary>
            /// Only Result and ShopType are required; fields 3 to 8 are optional. A reply carrying
            /// just a result code decodes with item ID, counts and index at zero and IsSellout
            /// false.
            /// </summary>
            private int _Result;
            /// <summary>
            /// 结果
            /// </summary>
            [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
            public int Result
            {
                get { return _Result; }
                set { _Result = value; }
            }
            private int _ShopType;
            /// <summary>
            /// 商店类型
            /// </summary>
            [ProtoMember(2, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
            public int ShopType
            {
                get { return _ShopType; }
                set { _ShopType = value; }
            }
            /// <summary>
            /// Optional here though required in the request, so a reply that omits it reads back as
            /// item ID zero.
            /// </summary>
            private int _ShopItemId = default(int);
            /// <summary>
            /// 商品ID
            /// </summary>
            [DefaultValue(default(int))]
            [ProtoMember(3, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
            public int ShopItemId
            {
                get { return _ShopItemId; }
                set { _ShopItemId = value; }
            }
            /// <summary>
            /// Updated daily count in field 4, matching ShopItem field 2. The same -1 unlimited
            /// value applies, and zero and absent decode alike.
            /// </summary>
            private int _TodayExchangeNum = default(int);
            /// <summary>
            /// 今日兑换次数, 兑换次数为-1时代表不限兑换次数
            /// </summary>
            [DefaultValue(default(int))]
            [ProtoMember(4, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
            public int TodayExchangeNum
            {
                get { return _TodayExchangeNum; }
                set { _TodayExchangeNum = value; }
            }
            /// <summary>
            /// Field 5 mirrors ShopItem field 3 under the same rules.
            /// </summary>
            private int _TotalExchangeNum = default(int);
            /// <summary>
            /// 总兑换次数, 兑换次数为-1时代表不限兑换次数
            /// </summary>
            [DefaultValue(default(int))]
            [ProtoMember(5, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
            public int TotalExchangeNum
            {
                get { return _TotalExchangeNum; }
                set { _TotalExchangeNum = value; }
            }
            /// <summary>
            /// Field 6 has no counterpart in the request or in ShopItem; zero is omitted.
            /// </summary>
            private int _GetItemNum = default(int);
            /// <summary>
            /// 获得物品数量
            /// </summary>
            [DefaultValue(default(int))]
            [ProtoMember(6, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
            public int GetItemNum
            {
                get { return _GetItemNum; }
                set { _GetItemNum = value; }
            }
            /// <summary>
            /// Field 7 mirrors ShopItem.IsSellout; false is not written.
            /// </summary>
            private bool _IsSellout = default(bool);
            /// <summary>
            /// 是否售完
            /// </summary>
            [DefaultValue(default(bool))]
            [ProtoMember(7, IsRequired = false, DataFormat = DataFormat.Default)]
            public bool IsSellout
            {
                get { return _IsSellout; }
                set { _IsSellout = value; }
            }
            /// <summary>
            /// Index echo without a summary, field 8 here versus field 4 in the request; position 0
            /// is omitted and reads as zero.
            /// </summary>
            private int _ShopItemIndex = default(int);
            [DefaultValue(default(int))]
            [ProtoMember(8, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
            public int ShopItemIndex
            {
                get { return _ShopItemIndex; }
                set { _ShopItemIndex = value; }
            }

            private IExtension extensionObject;

            #region Implementation of IExtensible:

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            #endregion
        }

        /// <summary>
        /// 请求神秘商店刷新
        /// </summary>
        [Serializable, ProtoContract(Name = @"ShopMysteryRefreshReq")]
        public class ShopMysteryRefreshReq : IExtensible
        {
            /// <summary>
            /// Both flags are required, so each is written even when false. The two flags are
            /// independent, and this class does not reject any of the four combinations.
            /// </summary>
            private bool _IsItemRefresh;
            /// <summary>
            /// 是否刷新商品，若不刷新要购买商品，必须在来第2中购买参数
            /// </summary>
            [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.Default)]
            public bool IsItemRefresh
            {
                get { return _IsItemRefresh; }
                set { _IsItemRefresh = value; }
            }
            /// <summary>
            /// With both flags required, every instance encodes to four bytes, a one-byte tag and a
            /// one-byte value for each flag, plus any extension data.
            /// </summary>
            private bool _IsGoldRefresh;
            /// <summary>
            /// 是否刷新神秘商人的持续时间，若不刷新默认是半个小时，同样也是用来验证是否是钱买物品的依据（只要这个参数为true，则验证为不买物品）
            /// </summary>
            [ProtoMember(2, IsRequired = true, DataFormat = DataFormat.Default)]
            public bool IsGoldRefresh
            {
                get { return _IsGoldRefresh; }
                set { _IsGoldRefresh = value; }
            }

            private IExtension extensionObject;

            #region Implementation of IExtensible:

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            #endregion
        }

        /// <summary>
        /// 请求抽取工会商店物品(为了防作弊，服务器本来知道这个指令是何人发送的，不要再单独加userId)
        /// </summary>
        [Serializable, ProtoContract(Name = @"GuildShopRefreshReq")]
        public class GuildShopRefreshReq : IExtensible
        {
            /// <summary>
            /// No declared fields, so an instance without extension data serializes to zero bytes
            /// and the request is identified only by its type.
            /// </summary>
            private IExtension extensionObject;

            #region Implementation of IExtensible:

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            #endregion
        }

        /// <summary>
        /// 请求神秘商人刷新
        /// </summary>
        [Serializable, ProtoContract(Name = @"MysteryBussinessmanRefreshReq")]
        public class MysteryBussinessmanRefreshReq : IExtensible
        {
            /// <summary>
            /// Same empty shape as GuildShopRefreshReq: zero bytes on the wire unless extension
            /// data was kept.
            /// </summary>
            private IExtension extensionObject;

            #region Implementation of IExtensible:

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            #endregion
        }

        /// <summary>
        /// 请求永久召唤神秘商人
        /// </summary>
        [Serializable, ProtoContract(Name = @"MysteryBussinessmanForeverSummonReq")]
        public class MysteryBussinessmanForeverSummonReq : IExtensible
        {
            /// <summary>
            /// Also fieldless; MysteryBussinessmanForeverSummonAck below carries a result and a
            /// remaining time.
            /// </summary>
            private IExtension extensionObject;

            #region Implementation of IExtensible:

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            #endregion
        }

        /// <summary>
        /// 永久召唤神秘商人回复
        /// </summary>
        [Serializable, ProtoContract(Name = @"MysteryBussinessmanForeverSummonAck")]
        public class MysteryBussinessmanForeverSummonAck : IExtensible
        {
            /// <summary>
            /// Required result code, written even when zero; the remaining time in field 2 is
            /// optional and reads as zero when absent.
            /// </summary>
            private int _Result;
            /// <summary>
            /// 结果
            /// <para>Common.Success</para>
            /// <para>Common.NotVIP</para>
            /// <para>Common.CostNotEnough</para>
            /// </summary>
            [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
            public int Result
            {
                get { return _Result; }
                set { _Result = value; }
            }
            /// <summary>
            /// Same remaining-seconds field as ShopListAck field 8, but numbered 2 here, so each
            /// contract must keep its own number.
            /// </summary>
            private long _MysteryBussinessmanLeaveTime = default(long);
            /// <summary>
            /// 神秘商人剩余持续时间（秒）
            /// </summary>
            [DefaultValue(default(long))]
            [ProtoMember(2, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
            public long MysteryBussinessmanLeaveTime
            {
                get { return _MysteryBussinessmanLeaveTime; }
                set { _MysteryBussinessmanLeaveTime = value; }
            }

            private IExtension extensionObject;

            #region Implementation of IExtensible:

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            #endregion
        }

        /// <summary>
        /// 神秘商人出现通知
        /// </summary>
        [Serializable, ProtoContract(Name = @"MysteryBussinessmanOccurNtf")]
        public class MysteryBussinessmanOccurNtf : IExtensible
        {
            /// <summary>
            /// The only field is optional, so a notice whose remaining time is zero serializes to
            /// zero bytes, the same as an empty notice.
            /// </summary>
            private long _MysteryBussinessmanLeaveTime = default(long);
            /// <summary>
            /// 神秘商人剩余持续时间（秒）
            /// </summary>
            [DefaultValue(default(long))]
            [ProtoMember(1, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
            public long MysteryBussinessmanLeaveTime
            {
                get { return _MysteryBussinessmanLeaveTime; }
                set { _MysteryBussinessmanLeaveTime = value; }
            }

            private IExtension extensionObject;

            #region Implementation of IExtensible:

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            #endregion
        }
    }
}
