/*
 * Shows the hero's cargo as "count/max" text, shows a trash can once the hold is full, and pulses
 * the container in a looping scale tween while any cargo is held. Updates come from
 * GameManager.HeroCargoAction and are also pulled from the player storage and the current level's
 * material limit each time the object is enabled.
 */
using UnityEngine;
using CodeBase.CommonCode;
using CodeBase.PlayerCode;
using DG.Tweening;
using TMPro;

namespace CodeBase.UserInterface
{
    public class CargoViewer : MonoBehaviour
    {
        [Header("Configure")] 
        [SerializeField] private PlayerStorage playerStorage;
        [SerializeField] private Technologies.TechnologyStorage technologyStorage;
        
        [Header("References")] 
        [SerializeField] private RectTransform viewerContainer;
        [SerializeField] private TMP_Text viewerText;
        [SerializeField] private GameObject trashCan;

        private void Awake()
        {
            // Subscribed in Awake and removed in OnDestroy, so updates still arrive while the
            // object is disabled.
            GameManager.HeroCargoAction += ShowCargo;
        }

        private void OnEnable()
        {
            ShowCargo(playerStorage.Count, technologyStorage.DataProgress.LevelInfo.LevelMaterialCount);
        }

        private void OnDisable()
        {
            // Kills the endless pulse tween so it does not keep running while the viewer is
            // hidden.
            viewerContainer.DOKill();
        }

        private void OnDestroy()
        {
            GameManager.HeroCargoAction -= ShowCargo;
        }

        private void ShowCargo(int _count, int _max)
        {
            viewerText.text = _count + "/" + _max;
            // Full at or above the limit: with a limit of 5, both 5/5 and 6/5 show the trash can.
            if (_count >= _max)
                trashCan.SetActive(true);
            else
                trashCan.SetActive(false);

            if (_count == 0)
            {
                // The running tween must be killed first, or it would overwrite the reset scale on
                // its next update.
                viewerContainer.DOKill();
                viewerContainer.localScale = Vector3.one;
            }
            else if(viewerContainer.localScale.x != 1.1f)
            {
                viewerContainer.DOKill();
                // Loops forever, growing from the current scale to 1.1 and back, 0.75 seconds per
                // leg.
                viewerContainer.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.75f).SetLoops(-1, LoopType.Yoyo);                
            }
        }
    }
}
