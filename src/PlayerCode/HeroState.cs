namespace CodeBase.PlayerCode
{
    public enum HeroState
    {
        /// <summary>
        /// None is zero: the hero walks freely.
        /// </summary>
        None = 0,
        Focused = 1
    }
}
