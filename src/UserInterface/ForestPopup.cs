/*
 * Fills a popup with one randomly chosen animal, carcass and meat sprite each time the object is
 * enabled. The OK button hides only the inner container. Disabling the object completes the active
 * tutorial step if that step waits for a popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using CodeBase.Tutorial;

namespace CodeBase.UserInterface
{
    public class ForestPopup : MonoBehaviour
    {
        [Header("References")] 
        [SerializeField] private GameObject popupContainer;
        [SerializeField] private Button okButton;
        [SerializeField] private Image animalIcon;
        [SerializeField] private Image carcassIcon;
        [SerializeField] private Image meatIcon;
        [SerializeField] private List<Sprite> animalSprites;
        [SerializeField] private List<Sprite> carcassSprites;
        [SerializeField] private List<Sprite> meatSprites;

        /// <summary>
        /// Set by Zenject through Construct; OnDisable uses it without a check, so injection has to
        /// happen before the object is disabled.
        /// </summary>
        private TutorialSystem tutorialSystem;

        [Inject]
        private void Construct(TutorialSystem _tutorialSystem)
        {
            tutorialSystem = _tutorialSystem;
        }

        private void OnEnable()
        {
            // Each list is sampled on its own, so the three icons need not match one another.
            ShowPopup(animalSprites.PickRandom(), carcassSprites.PickRandom(), meatSprites.PickRandom());
        }

        private void OnDisable()
        {
            // With no active step, the null-conditional gives null, which is not equal to
            // ShowPopup, so nothing is completed.
            if(tutorialSystem.ActiveTutorialStep?.CompletionType == CompletionType.ShowPopup)
                tutorialSystem.StepCompleted();
            
            HidePopup();
        }

        private void ShowPopup(Sprite _animal, Sprite _carcass, Sprite _meat)
        {
            animalIcon.sprite = _animal;
            carcassIcon.sprite = _carcass;
            meatIcon.sprite = _meat;
            popupContainer.SetActive(true);
            ConfigureButton();
        }

        private void HidePopup()
        {
            popupContainer.SetActive(false);
        }

        private void ConfigureButton()
        {
            // Clears earlier listeners first, so showing the popup again does not stack extra
            // HidePopup calls.
            okButton.onClick.RemoveAllListeners();
            // OK hides only popupContainer; the component stays enabled, so the tutorial step is
            // completed later, when this object is disabled.
            okButton.onClick.AddListener(HidePopup);
        }
    }
}
