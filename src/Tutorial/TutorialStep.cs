/*
 * Holds the inspector-set data for one tutorial step: its type, how it completes, which action it
 * listens for, an optional message and arrow settings. The target transform can be swapped at run
 * time, such as for the player through SetPlayerReference.
 */
using System;
using UnityEngine;

namespace CodeBase.Tutorial
{
    [Serializable]
    public class TutorialStep
    {
        [field: Header("Type")]
[field: SerializeField] public TutorialType GetTutorialType { get; private set; }
        [field: SerializeField] public CompletionType CompletionType { get; private set; }
        [field: SerializeField] public TutorialActionType ActionListener { get; private set; }

        [field: Header("Tutorial")]
[field: SerializeField, TextArea(4, 8)] public string GetMessage { get; private set; }

        [field: Header("Arrow")]
        [field: SerializeField] public bool IsArrowTarget { get; private set; }
        [field: SerializeField] public float ArrowOffset { get; private set; }
        [field: SerializeField] public bool NeedPlayerReference { get; private set; }
        [field: SerializeField] public Transform TutorialTarget { get; set; }

        /// <summary>
        /// Both a null and an empty message count as nothing to send.
        /// </summary>
        public bool HaveMessageToSend => !string.IsNullOrEmpty(GetMessage);

        public void SetPlayerReference(Transform _player) => TutorialTarget = _player;
    }
}
