public enum EDamageType
{
    eNone = 0,
    eOrdinary = 1,
    eHealing = 2,
    eCriticalStrike = 3,
    eHurtByActiveSkill = 4,
    ePoison = 5,
    eBlock = 6,
    eBlock_n_eCriticalStrike = 7,
    eDodge = 8,
    /// <summary>
    /// _NUM counts the real types; add new types before it and raise it to match.
    /// </summary>
    _NUM = 9,
}
