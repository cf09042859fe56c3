namespace CodeBase.PlayerCode
{
    /// <summary>
    /// The level the loaded profile is on, as PlayerStorage.CurrentLevel hands it out.
    /// </summary>
    public struct PlayerLevel
    {
        public int levelID;
    }
}
