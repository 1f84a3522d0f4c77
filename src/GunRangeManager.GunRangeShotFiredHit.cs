public partial class GunRangeManager
{
    public enum GunRangeShotFiredHit
    {
        /// <summary>
        /// Value 0 and the default, so an unset result reads as Nothing.
        /// </summary>
        Nothing,
        Player,
        PlayerHead,
        PlayerNuts,
        Target,
    }
}
