/*
 * Serializable tutorial progress holds a stage that is read-only from outside and five private
 * flags. Each flag is set through its own one-line method that stores the given value.
 */
using System;
using UnityEngine;

namespace CodeBase.Tutorial
{
    [Serializable]
    public class TutorialData
    {
        /// <summary>
        /// The field: target serializes the compiler-generated backing field, so the private
        /// setter's value is saved too.
        /// </summary>
        [field: SerializeField]
        public TutorialType GetTutorialStage { get; private set; }

        [SerializeField] private bool cargoWasMade;
        [SerializeField] private bool cargoTaskTutor;
        [SerializeField] private bool buttonTutorialStage;
        [SerializeField] private bool resourcesTutor;
        [SerializeField] private bool resourcesAreAvailable;

        public void CargoWasMade(bool _value) => cargoWasMade = _value;

        public void ActivateCargoTaskTutor(bool _value) => cargoTaskTutor = _value;

        public void ButtonTutorialStage(bool _value) => buttonTutorialStage = _value;

        public void ActivateResourcesTutor(bool _value) => resourcesTutor = _value;

        public void ResourcesAreAvailable(bool _value) => resourcesAreAvailable = _value;
    }
}
