/*
 * An asset, created from the Unity create menu, that holds the game's base parameters and level
 * data set in the inspector and exposes them read-only.
 */
using UnityEngine;

namespace CodeBase.CommonCode
{
    [CreateAssetMenu]
    public class GameStorage : ScriptableObject
    {
        // Fields
        [SerializeField]
        private GameBaseParameters gameBaseParameters;
        [SerializeField]
        private LevelsUnit levelsUnit;

        // Properties
        public GameBaseParameters GameBaseParameters => gameBaseParameters;
        public LevelsUnit LevelsUnit => levelsUnit;
    }
}
