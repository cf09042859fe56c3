using System;

namespace CodeBase.CommonCode
{
    /// <summary>
    /// The game's base settings, kept in the GameStorage asset.
    /// </summary>
    [Serializable]
    public class GameBaseParameters
    {
    }
}
