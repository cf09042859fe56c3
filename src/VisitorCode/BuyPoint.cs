using System;
using System.Collections.Generic;
using UnityEngine;

namespace CodeBase.VisitorCode
{
    /// <summary>
    /// A point where a visitor pays the price its level data sets.
    /// </summary>
    public class BuyPoint : MonoBehaviour
    {
        [Header("Level data")]
        public LevelData levelData;

        [Serializable]
        public class LevelData
        {
            public List<LevelPhase> levelPhaseSettings;
        }

        [Serializable]
        public class LevelPhase
        {
            public int correctData;
        }
    }
}
