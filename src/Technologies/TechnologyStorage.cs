using System.Collections.Generic;
using System.Linq;
using CodeBase.PlayerCode;
using UnityEngine;

namespace CodeBase.Technologies
{
    [CreateAssetMenu(menuName = "TechnologyStorage")]
    public class TechnologyStorage : ScriptableObject
    {
        [SerializeField] private List<TechnologyUnit> technologies;

        public List<TechnologyUnit> GetTechnologies => technologies;

        /// <summary>
        /// The technologies as they stand now for the loaded player.
        /// </summary>
        public TechnologiesData Technologies => new TechnologiesData(this);

        public TechnologiesData DataProgress => Technologies;

        private void OnEnable()
        {
            Player.ChangeTechAction += ChangeTechReaction;
        }

        private void OnDisable()
        {
            Player.ChangeTechAction -= ChangeTechReaction;
        }

        /// <summary>
        /// Find returns null when no entry matches; with duplicate types the earliest listed wins.
        /// </summary>
        public TechnologyUnit GetTech(TechnologyType _technologyType) =>
            technologies.Find( _someTech => _someTech.GetTechnologyType == _technologyType);

        /// <summary>
        /// First() throws InvalidOperationException when no entry matches the type.
        /// </summary>
        public TechnologyUnit GetTech(Technology _playerTech) =>
            technologies.Where(_someTech => _someTech.GetTechnologyType == _playerTech.GetTechnologyType)
                                           .First();

        /// <summary>
        /// The loaded player's level of the technology; 0 while the player has not got it. Without
        /// a type it is the storage technology's level.
        /// </summary>
        public int GetTechLevel(TechnologyType _technologyType = TechnologyType.StorageTech)
        {
            Technology playerTechnology = FindObjectOfType<PlayerStorage>().GetTechnology(_technologyType);
            return playerTechnology == null ? 0 : playerTechnology.TechnologyLevel;
        }

        /// <summary>
        /// Tells every listener that the technology stands as it is now, so they can read its level.
        /// </summary>
        public void ChangeTechnology(TechnologyType _technologyType = TechnologyType.StorageTech)
        {
            Player.ChangeTechAction?.Invoke(_technologyType);
        }

        private void ChangeTechReaction(TechnologyType _technologyType)
        {
            GetTech(_technologyType)?.WasUpgraded.Invoke();
        }
    }
}
