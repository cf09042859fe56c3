/*
 * World-space status bar over a character. It shows a slider for a parameter against a maximum
 * given by Init, plus a splash text. Only a hero bar subscribes to GameManager.HeroSplashAction
 * for splash texts. Non-hero bars turn toward the camera every LateUpdate, and every bar has its
 * roll zeroed there. OnEnable hides the slider until SetStatusBar shows it. Init should run before
 * SetStatusBar, since the slider maximum stays 0 until it does.
 */
using CodeBase.CommonCode;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace CodeBase.UserInterface
{
    public class StatusBarController : MonoBehaviour
    {
        [Header("CONFIGURE")]
        [SerializeField] private float interactionTime;
        [SerializeField] private bool hideIfFool;
        [SerializeField] private float timeToHide;
        [SerializeField] private bool isHero;
        
        [Header("SLIDER")]
        [SerializeField] private Transform sliderContainer;
        [SerializeField] private Slider barSlider;
        
        [Header("SPLASH TEXT")]
        [SerializeField] private Transform splashContainer;
        [SerializeField] private Transform splashTransform;
        [SerializeField] private TMP_Text splashText;

        private int maximumParameter;
        private CameraController mainCam;
        
        [Inject]
        private void Construct(CameraController _cameraController)
        {
            mainCam = _cameraController;
        }

        private void LateUpdate()
        {
            // LookAt points the bar's forward axis at the camera. Zeroing z afterwards keeps the
            // bar level, and the hero bar still gets that correction.
            if (!isHero)
                transform.LookAt(mainCam.transform.position);
            var r = transform.localRotation.eulerAngles;
            transform.localRotation = Quaternion.Euler(r.x, r.y, 0);
        }

        private void OnEnable()
        {
            HideStatusBar();
            // Only the hero's bar shows the hero's splash texts.
            if (isHero)
                GameManager.HeroSplashAction += ShowSplash;
        }

        private void OnDisable()
        {
            // Removing a handler that was never added does nothing, so non-hero bars can run this
            // too.
            GameManager.HeroSplashAction -= ShowSplash;
        }

        private void OnDestroy()
        {
            gameObject.SetActive(false);
        }

        public void Init(int _maximumParameter, int _level = 0)
        {
            // Stored and applied as the slider's maxValue on each later SetStatusBar call.
            maximumParameter = _maximumParameter;
        }

        public void SetStatusBar(int _currentParameter)
        {
            barSlider.maxValue = maximumParameter;
            barSlider.value = _currentParameter;

            // With a maximum of 100 and hideIfFool set, a value of 100 hides the slider and 60
            // shows it. Without hideIfFool, the slider is always shown.
            if (hideIfFool && _currentParameter >= maximumParameter)
            {
                timeToHide = 0;
                if(sliderContainer != null)
                    sliderContainer.gameObject.SetActive(false);
            }
            else
            {
                ShowSlider();
            }
        }

        private void ShowSlider()
        {
            if (sliderContainer != null)
                sliderContainer.gameObject.SetActive(true);
        }

        public void HideStatusBar()
        {
            if (sliderContainer != null)
                sliderContainer.gameObject.SetActive(false);
        }

        public void ShowSplash(string _splashText)
        {
            splashContainer.gameObject.SetActive(true);
            splashText.text = _splashText;
		
            var localScale = splashContainer.transform.localScale;
            // Each splash enlarges the container by 0.2 on x and y, and the growth adds up: from
            // scale 1, the third splash gives 1.6. Nothing in this class scales it back down.
            localScale = new Vector3(localScale.x + 0.2f, localScale.y + 0.2f, localScale.z);
            splashContainer.transform.localScale = localScale;
        }
    }
}
