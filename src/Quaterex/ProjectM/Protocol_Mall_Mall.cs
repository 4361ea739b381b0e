/*
 * Declares the protobuf-net contracts for the mall: a list request keyed by item type, a list
 * reply, and a purchase request and reply. The list reply holds the type, an optional discount
 * window and a repeated set of ProMallItem entries. A purchase request names a mall item ID and a
 * count, and the purchase reply returns a result code and remaining purchase counts. Each class
 * keeps an extension object so that unknown fields survive a read and write. The numbers in the
 * ProtoMember attributes, not the property names, identify fields on the wire.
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
        /// 商城物品列表请求
        /// </summary>
        [Serializable, ProtoContract(Name = @"MallItemListReq")]
        public class MallItemListReq : IExtensible
        {
            /// <summary>
            /// Required field 1, so protobuf-net writes it even when it is zero. TwosComplement
            /// encodes it as a plain varint, so a negative type would cost ten bytes.
            /// </summary>
            private int _MallItemType;
            /// <summary>
            /// 商城物品类型
            /// </summary>
            [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
            public int MallItemType
            {
                get { return _MallItemType; }
                set { _MallItemType = value; }
            }

            /// <summary>
            /// Lazily filled store for fields received with numbers this class does not declare, so
            /// they are kept when the message is written again.
            /// </summary>
            private IExtension extensionObject;

            #region Implementation of IExtensible:

            /// <summary>
            /// Passes the field by reference so the shared Extensible helper can create the store
            /// on first use when createIfMissing is true and keep it on this instance.
            /// </summary>
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            #endregion
        }

        /// <summary>
        /// 商城物品列表回复
        /// </summary>
        [Serializable, ProtoContract(Name = @"MallItemListAck")]
        public class MallItemListAck : IExtensible
        {
            /// <summary>
            /// Readonly and exposed without a setter, because protobuf-net appends each decoded
            /// entry to this existing list. The property is therefore never null, an absent field 1
            /// leaves it empty, and an empty list writes nothing.
            /// </summary>
            private readonly List<ProMallItem> _ItemList = new List<ProMallItem>();
            /// <summary>
            /// 商城物品列表
            /// </summary>
            [ProtoMember(1, DataFormat = DataFormat.Default)]
            public List<ProMallItem> ItemList
            {
                get { return _ItemList; }
            }
            /// <summary>
            /// Required field 2, written even when zero, unlike the optional fields after it.
            /// </summary>
            private int _MallItemType;
            /// <summary>
            /// 商城物品类型
            /// </summary>
            [ProtoMember(2, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
            public int MallItemType
            {
                get { return _MallItemType; }
                set { _MallItemType = value; }
            }
            /// <summary>
            /// Optional discount start. Zero matches DefaultValue, so it is omitted when writing
            /// and a reply without field 3 reads back as zero; an unset start and a zero start
            /// cannot be told apart.
            /// </summary>
            private long _DiscountMallStartTime = default(long);
            [DefaultValue(default(long))]
            [ProtoMember(3, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
            public long DiscountMallStartTime
            {
                get { return _DiscountMallStartTime; }
                set { _DiscountMallStartTime = value; }
            }
            /// <summary>
            /// Pairs with DiscountMallStartTime as field 4 under the same zero-omitted rule.
            /// Nothing here checks that the end comes after the start.
            /// </summary>
            private long _DiscountMallEndTime = default(long);
            [DefaultValue(default(long))]
            [ProtoMember(4, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
            public long DiscountMallEndTime
            {
                get { return _DiscountMallEndTime; }
                set { _DiscountMallEndTime = value; }
            }

            /// <summary>
            /// Nested entry type for ItemList, referenced from outside as
            /// MallItemListAck.ProMallItem; its contract name on the wire stays ProMallItem.
            /// </summary>
            [Serializable, ProtoContract(Name = @"ProMallItem")]
            public class ProMallItem : IExtensible
            {
                /// <summary>
                /// Required field 1 of each entry; it has the same name and type as the ID carried
                /// by MallItemPurchaseReq and MallItemPurchaseAck.
                /// </summary>
                private int _MallItemId;
                /// <summary>
                /// 商城物品ID
                /// </summary>
                [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
                public int MallItemId
                {
                    get { return _MallItemId; }
                    set { _MallItemId = value; }
                }
                /// <summary>
                /// Required but without an initializer, so it starts as null until a value is
                /// assigned or read from field 2.
                /// </summary>
                private string _MallItemName;
                /// <summary>
                /// 商城物品名字
                /// </summary>
                [ProtoMember(2, IsRequired = true, DataFormat = DataFormat.Default)]
                public string MallItemName
                {
                    get { return _MallItemName; }
                    set { _MallItemName = value; }
                }
                /// <summary>
                /// Initialized to string.Empty to match DefaultValue(""). An empty tag is not
                /// written, and an entry read without field 3 gets an empty string rather than
                /// null.
                /// </summary>
                private string _MallItemTag = string.Empty;
                /// <summary>
                /// 商城物品标签
                /// </summary>
                [DefaultValue("")]
                [ProtoMember(3, IsRequired = false, DataFormat = DataFormat.Default)]
                public string MallItemTag
                {
                    get { return _MallItemTag; }
                    set { _MallItemTag = value; }
                }
                /// <summary>
                /// Zero is also the omitted default, so a zero original price and a missing field 4
                /// look the same to a reader, which fits the zero-means-none rule in the summary.
                /// </summary>
                private int _OriginalPrice = default(int);
                /// <summary>
                /// 原价（0为无此原价）
                /// </summary>
                [DefaultValue(default(int))]
                [ProtoMember(4, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
                public int OriginalPrice
                {
                    get { return _OriginalPrice; }
                    set { _OriginalPrice = value; }
                }
                /// <summary>
                /// Optional like the original price: a current price of zero is not written, so a
                /// receiver sees zero whether it was set to zero or never set.
                /// </summary>
                private int _CurrentPrice = default(int);
                /// <summary>
                /// 当前价格
                /// </summary>
                [DefaultValue(default(int))]
                [ProtoMember(5, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
                public int CurrentPrice
                {
                    get { return _CurrentPrice; }
                    set { _CurrentPrice = value; }
                }
                /// <summary>
                /// Optional ordering key, carried as-is; nothing in this class sorts ItemList by
                /// it.
                /// </summary>
                private int _SortID = default(int);
                /// <summary>
                /// SortID
                /// </summary>
                [DefaultValue(default(int))]
                [ProtoMember(6, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
                public int SortID
                {
                    get { return _SortID; }
                    set { _SortID = value; }
                }
                /// <summary>
                /// ItemType and ItemId in fields 7 and 8 are separate from MallItemType and
                /// MallItemId; both default to zero and are omitted at zero.
                /// </summary>
                private int _ItemType = default(int);
                /// <summary>
                /// ItemType
                /// </summary>
                [DefaultValue(default(int))]
                [ProtoMember(7, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
                public int ItemType
                {
                    get { return _ItemType; }
                    set { _ItemType = value; }
                }
                private int _ItemId = default(int);
                /// <summary>
                /// ItemId
                /// </summary>
                [DefaultValue(default(int))]
                [ProtoMember(8, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
                public int ItemId
                {
                    get { return _ItemId; }
                    set { _ItemId = value; }
                }
                private int _ItemNum = default(int);
                /// <summary>
                /// Item数量（礼包类的数量是武将个数……）
                /// </summary>
                [DefaultValue(default(int))]
                [ProtoMember(9, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
                public int ItemNum
                {
                    get { return _ItemNum; }
                    set { _ItemNum = value; }
                }
                /// <summary>
                /// Paired with TodayPurchaseNum in field 11. Each is an independent optional int,
                /// so the class does not enforce that the remaining count stays at or below this
                /// maximum.
                /// </summary>
                private int _TodayPurchaseMax = default(int);
                /// <summary>
                /// 今日最大可购买次数（0表示无全服购买次数限制）
                /// </summary>
                [DefaultValue(default(int))]
                [ProtoMember(10, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
                public int TodayPurchaseMax
                {
                    get { return _TodayPurchaseMax; }
                    set { _TodayPurchaseMax = value; }
                }
                /// <summary>
                /// Zero here carries the no-limit meaning from its summary, yet zero is also what
                /// an absent field 11 decodes to, so a reader cannot tell a sent zero from an
                /// omitted one.
                /// </summary>
                private int _TodayPurchaseNum = default(int);
                /// <summary>
                /// 今日可购买次数（0表示无今日购买剩余限制）
                /// </summary>
                [DefaultValue(default(int))]
                [ProtoMember(11, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
                public int TodayPurchaseNum
                {
                    get { return _TodayPurchaseNum; }
                    set { _TodayPurchaseNum = value; }
                }
                /// <summary>
                /// Same pattern as the daily pair but for the total count; field 12 is skipped on
                /// write when zero.
                /// </summary>
                private int _TotalPurchaseMax = default(int);
                /// <summary>
                /// 总共最大可购买次数（0表示无全服购买剩余限制）
                /// </summary>
                [DefaultValue(default(int))]
                [ProtoMember(12, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
                public int TotalPurchaseMax
                {
                    get { return _TotalPurchaseMax; }
                    set { _TotalPurchaseMax = value; }
                }
                /// <summary>
                /// This is field 13 here. MallItemPurchaseAck declares TodayPurchaseNum and
                /// TotalPurchaseNum too, but as fields 4 and 5, so numbers must not be copied
                /// between the two contracts.
                /// </summary>
                private int _TotalPurchaseNum = default(int);
                /// <summary>
                /// 总共剩余购买次数（0表示无总剩余购买限制）
                /// </summary>
                [DefaultValue(default(int))]
                [ProtoMember(13, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
                public int TotalPurchaseNum
                {
                    get { return _TotalPurchaseNum; }
                    set { _TotalPurchaseNum = value; }
                }
                /// <summary>
                /// Field 14 holds only the threshold: the class performs no comparison, and a zero
                /// threshold is left off the wire.
                /// </summary>
                private int _PurchasePlayerLevelLimit = default(int);
                /// <summary>
                /// 购买玩家等级最小限制（0无此限制）
                /// </summary>
                [DefaultValue(default(int))]
                [ProtoMember(14, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
                public int PurchasePlayerLevelLimit
                {
                    get { return _PurchasePlayerLevelLimit; }
                    set { _PurchasePlayerLevelLimit = value; }
                }
                /// <summary>
                /// Field 15 follows the same zero-omitted rule as the level threshold above it.
                /// </summary>
                private int _PurchaseVIPLevelLimit = default(int);
                /// <summary>
                /// 购买玩家Vip最小限制（0无此限制）
                /// </summary>
                [DefaultValue(default(int))]
                [ProtoMember(15, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
                public int PurchaseVIPLevelLimit
                {
                    get { return _PurchaseVIPLevelLimit; }
                    set { _PurchaseVIPLevelLimit = value; }
                }
                /// <summary>
                /// 道具上架结束时间(秒数分钟间隔,例如12:43:46->ItemOnlineTime=12:43)
                /// </summary>
                [DefaultValue(default(long))]
                [ProtoMember(16, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
                public long ItemOnlineEndTime
                {
                    // Auto-property with no explicit initializer. Its implicit value of zero
                    // matches DefaultValue, so the omit-at-zero rule works the same as for the
                    // fields with backing variables.
                    get;
                    set;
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
            /// Extension store for the reply itself, separate from the per-entry stores inside
            /// ItemList.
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
        /// 商城物品购买请求
        /// </summary>
        [Serializable, ProtoContract(Name = @"MallItemPurchaseReq")]
        public class MallItemPurchaseReq : IExtensible
        {
            /// <summary>
            /// Required field 1; the count travels in field 2, and both are written even at zero.
            /// </summary>
            private int _MallItemId;
            /// <summary>
            /// 商城物品ID
            /// </summary>
            [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
            public int MallItemId
            {
                get { return _MallItemId; }
                set { _MallItemId = value; }
            }
            /// <summary>
            /// Required int with no range check here, so a zero or negative count is still encoded;
            /// a negative one takes ten bytes as a TwosComplement varint.
            /// </summary>
            private int _PurchaseCount;
            /// <summary>
            /// 购买数量
            /// </summary>
            [ProtoMember(2, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
            public int PurchaseCount
            {
                get { return _PurchaseCount; }
                set { _PurchaseCount = value; }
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
        /// 商城物品购买回复
        /// </summary>
        [Serializable, ProtoContract(Name = @"MallItemPurchaseAck")]
        public class MallItemPurchaseAck : IExtensible
        {
            /// <summary>
            /// Required, so the result code is written even when its value is zero, while every
            /// other field in this reply is optional.
            /// </summary>
            private int _Result;
            /// <summary>
            /// 结果
            /// <para>Result.Success</para>
            /// <para>Result.CostNotEnough</para>
            /// <para>Result.NotEnoughBagCell</para>
            /// <para>Result.MallItemNotExist</para>
            /// <para>Result.MallItemSaleOver</para>
            /// <para>Result.LevelNotEnough</para>
            /// <para>Result.VIPNotEnough</para>
            /// </summary>
            [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
            public int Result
            {
                get { return _Result; }
                set { _Result = value; }
            }
            /// <summary>
            /// Fields 2 to 5 are optional and zero by default, so a reply that carries only a
            /// result decodes with type, ID and both counts all zero.
            /// </summary>
            private int _MallItemType = default(int);
            /// <summary>
            /// 商城物品类型
            /// </summary>
            [DefaultValue(default(int))]
            [ProtoMember(2, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
            public int MallItemType
            {
                get { return _MallItemType; }
                set { _MallItemType = value; }
            }
            private int _MallItemId = default(int);
            /// <summary>
            /// 商城物品ID
            /// </summary>
            [DefaultValue(default(int))]
            [ProtoMember(3, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
            public int MallItemId
            {
                get { return _MallItemId; }
                set { _MallItemId = value; }
            }
            /// <summary>
            /// Field 4 here versus field 11 in ProMallItem: the same quantity under a different
            /// number, and zero decodes the same as absent.
            /// </summary>
            private int _TodayPurchaseNum = default(int);
            /// <summary>
            /// 今日剩余可购买次数
            /// </summary>
            [DefaultValue(default(int))]
            [ProtoMember(4, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
            public int TodayPurchaseNum
            {
                get { return _TodayPurchaseNum; }
                set { _TodayPurchaseNum = value; }
            }
            /// <summary>
            /// Field 5. A remaining count of zero is not written, so a reader cannot separate none
            /// left from not sent.
            /// </summary>
            private int _TotalPurchaseNum = default(int);
            /// <summary>
            /// 总共剩余可购买次数
            /// </summary>
            [DefaultValue(default(int))]
            [ProtoMember(5, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
            public int TotalPurchaseNum
            {
                get { return _TotalPurchaseNum; }
                set { _TotalPurchaseNum = value; }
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
