/*
 * Static comparison methods that fit Comparison<T> and List<T>.Sort, returning a negative, zero or
 * positive value. A descending key is made by swapping the operands (b.X.CompareTo(a.X)); an
 * ascending key keeps them as a, b. The single-key card and equipment orders compare their key and
 * then hand ties to the region's default method, while the *Dec and KongfuSortBySunstartDec
 * methods chain their own ascending keys without calling the default. Because List.Sort is not
 * stable, the final id comparisons are what fix the order of entries that are otherwise equal.
 */
using Quaterex.ProjectM.ClientLogicData;

namespace Quaterex.ProjectM
{
    /// <summary>
    /// The orders of the card, equipment, martial skill and mall lists. Each order falls back on
    /// the list's default order and finally on the ids, so equal entries keep a fixed place.
    /// The *Dec orders list the lowest sub-star first, as the decompose screens want.
    /// </summary>
    public static class SortComparisons
    {
        #region Card
        /// <summary>
        /// Cards with the lower BattleTeamSlotIndex come first. After that, Star, SubStar and Level
        /// are descending, and CardId and CardInstanceId ascending. For example, with equal slots,
        /// Star 5 against Star 4 gives 4.CompareTo(5) = -1, so the 5-star card comes first.
        /// </summary>
        public static int CardSortByDefalut(ClientCardInfo a, ClientCardInfo b)
        {
            int result = a.BattleTeamSlotIndex.CompareTo(b.BattleTeamSlotIndex);
            if (result == 0) result = b.Star.CompareTo(a.Star);
            if (result == 0) result = b.SubStar.CompareTo(a.SubStar);
            if (result == 0) result = b.Level.CompareTo(a.Level);
            if (result == 0) result = a.CardId.CompareTo(b.CardId);
            if (result == 0) result = a.CardInstanceId.CompareTo(b.CardInstanceId);
            return result;
        }

        public static int CardSortByProfession(ClientCardInfo a, ClientCardInfo b)
        {
            // The ProfessionType values are cast to int, so professions are sorted by their
            // numeric enum values in ascending order.
            int result = ((int)a.ConfCardInfo.ProfessionType).CompareTo((int)b.ConfCardInfo.ProfessionType);
            return result != 0 ? result : CardSortByDefalut(a, b);
        }

        public static int CardSortByHP(ClientCardInfo a, ClientCardInfo b)
        {
            // Higher HPMax comes first; ties fall through to the full default order.
            int result = b.HPMax.CompareTo(a.HPMax);
            return result != 0 ? result : CardSortByDefalut(a, b);
        }

        public static int CardSortBySubStar(ClientCardInfo a, ClientCardInfo b)
        {
            int result = b.SubStar.CompareTo(a.SubStar);
            return result != 0 ? result : CardSortByDefalut(a, b);
        }

        public static int CardSortByLevel(ClientCardInfo a, ClientCardInfo b)
        {
            int result = b.Level.CompareTo(a.Level);
            return result != 0 ? result : CardSortByDefalut(a, b);
        }

        public static int CardSortByAttack(ClientCardInfo a, ClientCardInfo b)
        {
            int result = b.Attack.CompareTo(a.Attack);
            return result != 0 ? result : CardSortByDefalut(a, b);
        }

        public static int CardSortBySubStarDec(ClientCardInfo a, ClientCardInfo b)
        {
            // Ascending throughout: SubStar 1 against 3 gives -1, so the lower sub-star card comes
            // first, then the lower Level, then the ids.
            int result = a.SubStar.CompareTo(b.SubStar);
            if (result == 0) result = a.Level.CompareTo(b.Level);
            if (result == 0) result = a.CardId.CompareTo(b.CardId);
            if (result == 0) result = a.CardInstanceId.CompareTo(b.CardInstanceId);
            return result;
        }
        #endregion

        #region Equip
        public static int EquipSortByDefault(ClientEquipInfo a, ClientEquipInfo b)
        {
            // For bool, false compares below true, so an equipped a against an unequipped b gives
            // false.CompareTo(true) = -1 and the equipped item comes first.
            int result = b.IsEquip.CompareTo(a.IsEquip);
            if (result == 0) result = b.SubStar.CompareTo(a.SubStar);
            if (result == 0) result = b.EnhanceLevel.CompareTo(a.EnhanceLevel);
            if (result == 0) result = a.EquipId.CompareTo(b.EquipId);
            if (result == 0) result = a.InstanceId.CompareTo(b.InstanceId);
            return result;
        }

        public static int EquipSortByType(ClientEquipInfo a, ClientEquipInfo b)
        {
            // EquipType is compared as an int, ascending; ties use EquipSortByDefault.
            int result = ((int)a.EquipType).CompareTo((int)b.EquipType);
            return result != 0 ? result : EquipSortByDefault(a, b);
        }

        public static int EquipSortByHP(ClientEquipInfo a, ClientEquipInfo b)
        {
            // Higher HPAdd comes first, as AttackAdd does below and EnhanceLevel does in
            // EquipSortLevel.
            int result = b.HPAdd.CompareTo(a.HPAdd);
            return result != 0 ? result : EquipSortByDefault(a, b);
        }

        public static int EquipSortBySubStar(ClientEquipInfo a, ClientEquipInfo b)
        {
            int result = b.SubStar.CompareTo(a.SubStar);
            return result != 0 ? result : EquipSortByDefault(a, b);
        }

        public static int EquipSortLevel(ClientEquipInfo a, ClientEquipInfo b)
        {
            int result = b.EnhanceLevel.CompareTo(a.EnhanceLevel);
            return result != 0 ? result : EquipSortByDefault(a, b);
        }

        public static int EquipSortByAttack(ClientEquipInfo a, ClientEquipInfo b)
        {
            int result = b.AttackAdd.CompareTo(a.AttackAdd);
            return result != 0 ? result : EquipSortByDefault(a, b);
        }

        public static int EquipSortBySubStarDec(ClientEquipInfo a, ClientEquipInfo b)
        {
            // Lowest SubStar comes first, then lowest EnhanceLevel; the equipped state is not
            // considered.
            int result = a.SubStar.CompareTo(b.SubStar);
            if (result == 0) result = a.EnhanceLevel.CompareTo(b.EnhanceLevel);
            if (result == 0) result = a.EquipId.CompareTo(b.EquipId);
            if (result == 0) result = a.InstanceId.CompareTo(b.InstanceId);
            return result;
        }
        #endregion

        #region Kongfu
        public static int KongfuSortByDefault(ClientKongfuInfo a, ClientKongfuInfo b)
        {
            // Same key chain as EquipSortByDefault: equipped first, then SubStar and EnhanceLevel
            // descending, then ids ascending.
            int result = b.IsEquip.CompareTo(a.IsEquip);
            if (result == 0) result = b.SubStar.CompareTo(a.SubStar);
            if (result == 0) result = b.EnhanceLevel.CompareTo(a.EnhanceLevel);
            if (result == 0) result = a.KongfuId.CompareTo(b.KongfuId);
            if (result == 0) result = a.InstanceId.CompareTo(b.InstanceId);
            return result;
        }

        public static int KongfuSortBySunstartDec(ClientKongfuInfo a, ClientKongfuInfo b)
        {
            // Ascending SubStar, then EnhanceLevel, then ids; the equipped state is ignored.
            int result = a.SubStar.CompareTo(b.SubStar);
            if (result == 0) result = a.EnhanceLevel.CompareTo(b.EnhanceLevel);
            if (result == 0) result = a.KongfuId.CompareTo(b.KongfuId);
            if (result == 0) result = a.InstanceId.CompareTo(b.InstanceId);
            return result;
        }
        #endregion

        public static int MallItemComparisons(ClientMallItemInfo a, ClientMallItemInfo b)
        {
            // Lower SortID comes first; equal SortIDs fall back to ascending MallItemID.
            int result = a.SortID.CompareTo(b.SortID);
            return result != 0 ? result : a.MallItemID.CompareTo(b.MallItemID);
        }
    }
}
