/*
 * Displays one technology's name, icon, level, current and next bonus, and upgrade price, and
 * handles its upgrade button. Static data comes from TechnologyStorage and player progress from
 * PlayerStorage. OnEnable creates the player's record if it is missing, fills the view, and then
 * subscribes to Player.ChangeTechAction so that each change refreshes the view. The action button
 * shows while the next level stays below MaximumTechnologyLevel; otherwise the max marker replaces
 * it. A click checks the funds, advances the first tutorial at its second step, then spends the
 * price and upgrades.
 */
using CodeBase.CommonCode;
using CodeBase.PlayerCode;
using CodeBase.Technologies;
using CodeBase.Tutorial;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace CodeBase.UserInterface
{
    public class SkillViewer : MonoBehaviour
    {
        [Header("Technology type")]
        [SerializeField] public TechnologyType viewerTechnologyType;
        
        [Header("STORAGES")]
        [SerializeField] private PlayerStorage playerStorage;
        [SerializeField] private TechnologyStorage technologyStorage;
        [SerializeField] private GameStorage gameStorage;
        
        [Header("TEXTS")]
        [SerializeField] private TMP_Text techName;
        [SerializeField] private Image techIcon;
        [SerializeField] private TMP_Text techLevel;
        [SerializeField] private TMP_Text presentValue;
        [SerializeField] private TMP_Text additionalValue;
        [SerializeField] private TMP_Text descriptionText;
        [SerializeField] private string levelPrefix;
        [SerializeField] private string newString;

        [Header("BUTTON")]
        [SerializeField] private Button actionButton;

        [SerializeField] private Transform maxButton;
        [SerializeField] private TechResourceViewer resViewer;
        [SerializeField] private Transform handTutorial;
        
        private TechnologyUnit concreteUnit;
        private Technology playerTechnology;
        /// <summary>
        /// The last price computed by SetPrice. The button's click handler reads it at click time.
        /// </summary>
        private ResourceUnit techCost;
        private string tmpString;
        
        private TutorialSystem tutorialSystem;
        
        [Inject]
        private void Construct(TutorialSystem _tutorialSystem)
        {
            tutorialSystem = _tutorialSystem;
        }
        
        private void OnValidate()
        {
            // Runs in the editor when values change. For example, it names the object "Level_"
            // followed by the enum name.
            string objectName = "Level_" + viewerTechnologyType;
            name = objectName;
        }
        
        private void OnEnable()
        {
            concreteUnit = technologyStorage.GetTech(viewerTechnologyType);
            var technologyPlayer = playerStorage.GetTechnology(viewerTechnologyType);
            // The record must exist before ChangeTechReaction runs, because that method reads it
            // back and dereferences it without a null check.
            if (technologyPlayer == null)
                playerStorage.AddTechnology(viewerTechnologyType);
            
            ChangeTechReaction(viewerTechnologyType);
            
            playerTechnology = playerStorage.GetTechnology(viewerTechnologyType);
            // With MaximumTechnologyLevel 5, levels 0 to 3 show the action button. Level 4 shows
            // the max marker, since 4 + 1 is not below 5.
            if (playerTechnology.TechnologyLevel + 1 < concreteUnit.MaximumTechnologyLevel)
            {
                actionButton.gameObject.SetActive(true);
                maxButton.gameObject.SetActive(false);
            }
            else
            {
                actionButton.gameObject.SetActive(false);
                maxButton.gameObject.SetActive(true);
            }
            
            // Subscribing last means no event can reach ChangeTechReaction before concreteUnit has
            // been set above.
            Player.ChangeTechAction += ChangeTechReaction;
        }

        private void OnDisable()
        {
            Player.ChangeTechAction -= ChangeTechReaction;
        }

        private void ChangeTechReaction(TechnologyType _technology)
        {
            // The event fires for every technology, so other types are ignored.
            if(viewerTechnologyType != _technology)
                return;
            
            playerTechnology = playerStorage.GetTechnology(_technology);
            ConfigureInfo();
            
            if (playerTechnology.TechnologyLevel + 1 < concreteUnit.MaximumTechnologyLevel)
            {
                if(!actionButton.gameObject.activeSelf)
                    actionButton.gameObject.SetActive(true);
                
                if(maxButton.gameObject.activeSelf)
                    maxButton.gameObject.SetActive(false);
            }
            else
            {
                if(actionButton.gameObject.activeSelf)
                    actionButton.gameObject.SetActive(false);
                
                if(!maxButton.gameObject.activeSelf)
                    maxButton.gameObject.SetActive(true);                    
            }
        }

        private void ConfigureInfo()
        {
            techName.text = concreteUnit.TechnologyName;
            techIcon.sprite = concreteUnit.MiniIcon;
            

            var techLvl = levelPrefix + playerTechnology.TechnologyLevel;
            // At the last level, newString is appended in parentheses and SetPrice is skipped, so
            // the price and the additional value keep their previous text. With levelPrefix "Lv "
            // at level 4, the text becomes "Lv 4(" + newString + ")".
            if (playerTechnology.TechnologyLevel + 1 >= concreteUnit.MaximumTechnologyLevel)
            {
                techLvl += "(" + newString + ")";
                ShowPresentValue();
                techLevel.text = techLvl;
            }

            else
            {
                SetPrice();
                ShowPresentValue();
                techLevel.text = techLvl;
            }
        }

        private void ShowPresentValue()
        {
            // The bonus is linear in the level: level 3 with Value 5 gives "+15%".
            var percent = playerTechnology.TechnologyLevel * concreteUnit.Value;
            var percentString = "+" + percent + "%";
            presentValue.text = percentString;
        }

        private void SetPrice()
        {
            // The price scales with the next level. A base Amount of 100 at Level 2 gives 100 * 3
            // = 300.
            var playerTechnologyLvl = playerTechnology.TechnologyLevel + 1;
            // This local shadows the field. The scaled price is stored in this.techCost, which the
            // click handler later reads.
            var techCost = technologyStorage.GetTech(viewerTechnologyType).Cost;
            this.techCost = new ResourceUnit(techCost.GetResourceType, techCost.ResourceCount * playerTechnologyLvl);

            // This uses the current level, not the next one: level 2 with Value 5 and ValueCharge
            // 1 gives 2 * 6 = "+12%".
            var percent = playerTechnology.TechnologyLevel * (concreteUnit.Value + concreteUnit.ValueCharge);
            var percentString = "+" + percent + "%";
            additionalValue.text = percentString;
            
            ShowPresentValue();
            ConfigureButton();
        }

        private void ConfigureButton()
        {
            resViewer.ShowResource(techCost);
            
            // Each new price replaces the listener, so one click spends one price.
            actionButton.onClick.RemoveAllListeners();
            actionButton.onClick.AddListener(()=>
                {
                    // If the funds are short, the click does nothing, and no tutorial step or
                    // upgrade happens.
                    var isEnough = playerStorage.IsEnough(techCost.GetResourceType, techCost.ResourceCount);
                    if(!isEnough)
                        return;

                    // At the second step of the first tutorial, the click hides the hand, starts
                    // the next tutorial and swaps in the max marker whatever the level. It then
                    // still spends the price and upgrades below.
                    if (tutorialSystem.CurrentTutorialUnit == gameStorage.LevelsUnit.Tutorials[0] &&
                        tutorialSystem.TutorialIndex == 1)
                    {
                        handTutorial.gameObject.SetActive(false);
                        tutorialSystem.StartNextTutorial();
                        
                        if(actionButton.gameObject.activeSelf)
                            actionButton.gameObject.SetActive(false);
                        if(!maxButton.gameObject.activeSelf)
                            maxButton.gameObject.SetActive(true);
                    }
                    
                    // The price is removed only after the funds check passed, and the level rises
                    // after the payment.
                    playerStorage.RemoveResource(techCost.GetResourceType, techCost.ResourceCount);
                    playerStorage.UpgradeTechnology(viewerTechnologyType);
                });
        }
    }
}
