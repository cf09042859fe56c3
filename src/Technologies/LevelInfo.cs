/*
 * Immutable level material count; TechnologiesData fills it with backpack capacity or 0.
 */
namespace CodeBase.Technologies
{
    public class LevelInfo
    {
        public LevelInfo(int _levelMaterialCount)
        {
            LevelMaterialCount = _levelMaterialCount;
        }

        public int LevelMaterialCount { get; }
    }
}
