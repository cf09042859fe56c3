/*
 * Main game HUD panel. It shows the clear-cargo button while GameManager reports resources, hides
 * the movement hint after the first move, and completes a LooseItems tutorial step. It also shows
 * timed info messages through static actions and runs a settings panel whose music, sound and
 * vibration toggles are kept in PlayerPrefs. Awake wires the buttons, subscribes and loads the
 * settings; OnDestroy removes every static subscription.
 */
using System;
using System.Collections;
using CodeBase.CommonCode;
using CodeBase.Tutorial;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using CodeBase.PlayerCode;

namespace CodeBase.UserInterface
{
    public class GamePanelController : MonoBehaviour , IInterfacePanel
    {
        [Header("Controllers")] 
        [SerializeField] private UIPanelType uiPanelType;
        [SerializeField] private Transform panelContainer;
        [SerializeField] private PlayerStorage playerStorageSO;
        
        [Header("Tutorial")] 
        [SerializeField] private Transform interfaceContainer;
        [SerializeField] private Transform moveTutorial;
        [SerializeField] private Button clearCargo;
        [SerializeField] private Transform handTutorial;
        
        [Header("Settings")]
        [SerializeField] private Button settingsButton;
        [SerializeField] private Button closeSettingsButton;
        [SerializeField] private Toggle musicTogle;
        [SerializeField] private Toggle soundTogle;
        [SerializeField] private Toggle vibrationTogle;
        [SerializeField] private RectTransform settingsPanel;
        [SerializeField] private RectTransform settingsContainer;
        [SerializeField] private Image backgroundImage;
        
        [Header("Info")]
        [SerializeField] private Transform infoContainer;
        [SerializeField] private float timeToShowInfo;
        [SerializeField] private TMP_Text infoText;
        private bool canShow;

        /// <summary>
        /// Static so any code can show or hide info without a reference; the handlers are added in
        /// Awake and removed in OnDestroy.
        /// </summary>
        public static Action<InfoType, string> ShowInfoAction;
        /// <summary>
        /// Hides any shown info message at once; bound to HideInfo in Awake.
        /// </summary>
        public static Action HideInfoAction;

        /// <summary>
        /// Holds the running timer so a new or hidden message can stop it before it switches the
        /// container off.
        /// </summary>
        private Coroutine infoCoroutine;
        private InfoType concreteInfoType;
        
        private TutorialSystem tutorialSystem;

        [Inject]
        private void Construct(TutorialSystem _tutorialSystem)
        {
            tutorialSystem = _tutorialSystem;
        }
        
        private void Awake()
        {
            ConfigureButton();
            
            GameManager.HaveResourcesAction += HaveResourcesReaction;
            GameManager.NoResourcesAction += NoResourcesReaction;
            GameManager.FirstMoveAction += HideMoveTutorial;
            
            ShowInfoAction += ShowInfo;
            HideInfoAction += HideInfo;
            
            GetSettings();
        }

        private void OnEnable()
        {
            // Unity's implicit bool check skips subscribing if the tutorial system was not
            // injected.
            if(tutorialSystem)
                tutorialSystem.StartTutorialStepAction += StartTutorialStepReaction;
        }

        private void OnDisable()
        {
            tutorialSystem.StartTutorialStepAction -= StartTutorialStepReaction;
        }
        
        private void OnDestroy()
        {
            GameManager.HaveResourcesAction -= HaveResourcesReaction;
            GameManager.NoResourcesAction -= NoResourcesReaction;
            GameManager.FirstMoveAction -= HideMoveTutorial;
            
            ShowInfoAction -= ShowInfo;
            HideInfoAction -= HideInfo;
        }


        #region Event Handlers

        private void HaveResourcesReaction()
        {
            clearCargo.gameObject.SetActive(true);
            // Resources appearing counts as finishing a tutorial step that waits for items to be
            // picked up.
            if(tutorialSystem.ActiveTutorialStep?.CompletionType == CompletionType.LooseItems)
                tutorialSystem.StepCompleted();
        }

        private void NoResourcesReaction()
        {
            clearCargo.gameObject.SetActive(false);
        }

        private void HideMoveTutorial()
        {
            moveTutorial.gameObject.SetActive(false);
        }

        private void StartTutorialStepReaction(TutorialType _tutorialType)
        {
            
        }
        
        private void ShowInfo(InfoType _infoType, string _info)
        {
            // Restarting the timer gives each message its full time: with timeToShowInfo at 3, a
            // second message at 2 seconds stays visible until 5 seconds.
            if (infoCoroutine != null)
                StopCoroutine(infoCoroutine);

            // The coroutine runs up to its first yield right away, so the container is active
            // before the text is set in the same frame.
            infoCoroutine = StartCoroutine(ShowInfoCoroutine());
            concreteInfoType = _infoType;
            infoText.text = _info;
        }

        private IEnumerator ShowInfoCoroutine()
        {
            infoContainer.gameObject.SetActive(true);
            yield return new WaitForSeconds(timeToShowInfo);
            infoContainer.gameObject.SetActive(false);
        }

        private void HideInfo()
        {
            if (infoCoroutine != null)
                StopCoroutine(infoCoroutine);
            // Stopping the coroutine first keeps an older timer from acting on a later message.
            infoContainer.gameObject.SetActive(false);
        }
        #endregion
        
        

        private void ConfigureButton()
        {
            settingsButton.onClick.AddListener(() => SettingsDisplayStatus(true));
            closeSettingsButton.onClick.AddListener(() => SettingsDisplayStatus(false));
            clearCargo.onClick.AddListener(() => GameManager.ClearCargoAction?.Invoke());
            
            // Each toggle writes to PlayerPrefs as soon as it changes; SetSettings writes the same
            // values again when the panel closes.
            musicTogle.onValueChanged.AddListener(_value => { PlayerPrefs.SetInt("Music", _value ? 1 : 0); });
            soundTogle.onValueChanged.AddListener(_value => { PlayerPrefs.SetInt("Sound", _value ? 1 : 0); });
            vibrationTogle.onValueChanged.AddListener(_value =>
                PlayerPrefs.SetInt("Vibration", _value ? 1 : 0));
        }

        private void SettingsDisplayStatus(bool _active)
        {
            settingsContainer.gameObject.SetActive(_active);

            if (_active)
                GetSettings();
            else
                SetSettings();
        }

        private void GetSettings()
        {
            // Also called from Awake, so the background image starts enabled before the settings
            // panel is ever opened.
            backgroundImage.enabled = true;
            // Defaults when nothing is stored: music and sound on, vibration off. Setting isOn
            // fires onValueChanged, which writes the same value back.
            musicTogle.isOn = PlayerPrefs.GetInt("Music", 1) == 1;
            soundTogle.isOn = PlayerPrefs.GetInt("Sound", 1) == 1;
            vibrationTogle.isOn = PlayerPrefs.GetInt("Vibration", 0) == 1;
        }

        private void SetSettings()
        {
            // Resets the time scale to normal when settings close; nothing in this class lowers
            // it.
            Time.timeScale = 1;
            backgroundImage.enabled = false;
            PlayerPrefs.SetInt("Music", musicTogle.isOn ? 1 : 0);
            PlayerPrefs.SetInt("Sound", soundTogle.isOn ? 1 : 0);
            PlayerPrefs.SetInt("Vibration", vibrationTogle.isOn ? 1 : 0);
        }


        #region IInterfacePanel

        public UIPanelType UIPanelType => uiPanelType;

        /// <summary>
        /// Toggles only the container, so this component keeps its subscriptions while hidden.
        /// </summary>
        public void Show() => panelContainer.gameObject.SetActive(true);
        public void Hide() => panelContainer.gameObject.SetActive(false);
        public void Init()
        {
            // Init only logs a marker; it does no setup.
            print("G_init");
        }
        #endregion
    }
}
