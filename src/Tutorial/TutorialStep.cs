using System;
using UnityEngine;

namespace CodeBase.Tutorial
{
    [Serializable]
    public class TutorialStep
    {
        /// <summary>
        /// field: puts the attributes on the backing field, so Unity serializes the property.
        /// </summary>
        [field: Header("Type")]
[field: SerializeField] public TutorialType GetTutorialType { get; private set; }

        [field: Header("Tutorial")]
[field: SerializeField, TextArea(4, 8)] public string GetMessage { get; private set; }
    }
}
