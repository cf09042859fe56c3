/*
 * Serializable pair of a technology type and the level reached; UpgradeTechnology raises the level
 * by one, with no upper bound.
 */
using UnityEngine;

namespace CodeBase.Technologies
{
    [System.Serializable]
    public class Technology
    {
        [field: SerializeField] [field: Header(" Тип технологии")]
        public TechnologyType GetTechnologyType { get; set; }
        [field: SerializeField]
        public int TechnologyLevel { get; set; }

        public void UpgradeTechnology()
        {
            ++TechnologyLevel;
        }
    }
}
