using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CodeBase.Technologies
{
    [CreateAssetMenu(menuName = "TechnologyStorage")]
    public class TechnologyStorage : ScriptableObject
    {
        [SerializeField] private List<TechnologyUnit> technologies;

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
    }
}
