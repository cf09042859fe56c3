using UnityEngine;

namespace CodeBase.Technologies
{
    /// <summary>
    /// Reads the technologies' values at the loaded player's levels.
    /// </summary>
    public class TechnologiesData
    {
        private readonly TechnologyStorage technologyStorage;

        public TechnologiesData(TechnologyStorage _technologyStorage)
        {
            technologyStorage = _technologyStorage;
        }

        public BackpackData Backpack => new BackpackData(ValueAtLevel(TechnologyType.Backpack));

        /// <summary>
        /// The cargo the hero may carry at this level: the backpack's capacity, or 0 while the
        /// Backpack is locked.
        /// </summary>
        public LevelInfo LevelInfo => new LevelInfo(IsUnlocked(TechnologyType.Backpack) ? Backpack.Capacity : 0);

        public bool IsUnlocked(TechnologyType _technologyType) => technologyStorage.GetTechLevel(_technologyType) > 0;

        private int ValueAtLevel(TechnologyType _technologyType) =>
            (int)Mathf.Round(technologyStorage.GetTech(_technologyType).GetSkillValue(technologyStorage.GetTechLevel(_technologyType)));
    }
}
