namespace Twitch
{
    public enum CraftAvatarResult : byte
    {
        Success,
        SucceedProtected,
        Critical,
        /// <summary>
        /// An alias of Critical. It does not shift the later values: Success 0, SucceedProtected 1,
        /// Critical 2, Failure 3. Backed by a byte, so there can be at most 256 values.
        /// </summary>
        SucceedCritical = Critical,
        Failure,
        FailWithFragment,
        FailWithFragmentAndSacrifice,
        Tragedy,
        FoulPlay,
        Incompatible,
        WeaponCraftWin,
        PART_LEVEL_UP,
        PART_LEVEL_UP_WITH_GOOD_FUSE,
        PART_LEVEL_UP_WITH_EXCELENT_FUSE,
        PART_TIER_UP,
        PART_TIER_UP_WITH_GOOD_FUSE,
        PART_TIER_UP_WITH_EXCELENT_FUSE,
    }
}
