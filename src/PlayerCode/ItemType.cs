namespace CodeBase.PlayerCode
{
    public enum ItemType
    {
        /// <summary>
        /// None is zero and is what an unset ItemType field holds.
        /// </summary>
        None = 0,
        Shotgun = 1,
        Knife = 2
    }
}
