/*
 * Shows level progress as a slider and a whole-number percentage, updated by the progress event
 * and reset to zero each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace CodeBase.UserInterface
{
    public class LevelProgress : MonoBehaviour
    {
        [Header("References")] 
        [SerializeField] private Slider levelSlider;
        [SerializeField] private TMP_Text progressText;

        private void OnEnable()
        {
            EventBus.SubscribeEvent<EventBus.EventProgressLevel>(Progress);
            PrepareSlider();
        }

        private void OnDisable()
        {
            EventBus.UnsubscribeEvent<EventBus.EventProgressLevel>(Progress);
        }

        private void Progress(float _progress)
        {
            levelSlider.value = _progress;
            // The text is read back from the slider after assignment, so it shows the
            // slider-clamped value: with a 0–1 range, 0.456 gives 45.6, rounded to "46 %", and 1.2
            // gives "100 %".
            progressText.text = Mathf.RoundToInt(levelSlider.value * 100).ToString() + " %";
        }

        private void PrepareSlider()
        {
            levelSlider.value = 0;
            progressText.text = "0 %";
        }
    }
}
