/*
 * Asset holding the ordered tutorial step list, the saved tutorial data, and the last step message
 * and arrow target written by the tutorial system.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CodeBase.Tutorial
{
    [CreateAssetMenu(menuName = "TutorialStorage")]
    public class TutorialStorage : ScriptableObject
    {
        [SerializeField] private List<TutorialStep> tutorial;

        /// <summary>
        /// Indexes the list directly, so an index outside 0..Count-1 throws.
        /// </summary>
        public TutorialStep GetTutorialStep(int _step) => tutorial[_step];

        [field: SerializeField]
        public TutorialData TutorialData { get; private set; } = new TutorialData();

        //DEBUG

        [field: SerializeField]
        public string LastMessage { get; set; }
        [field: SerializeField]
        public Transform TutorialTarget { get; set; }
    }
}
