using System;
using System.Collections.Generic;
using CodeBase.Tutorial;
using UnityEngine;

namespace CodeBase.CommonCode
{
    /// <summary>
    /// The tutorials of the game in the order they are played: the first one is the first tutorial.
    /// </summary>
    [Serializable]
    public class LevelsUnit
    {
        [field: SerializeField] public List<TutorialStorage> Tutorials { get; private set; }
    }
}
