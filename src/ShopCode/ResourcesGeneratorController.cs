/*
 * Spawns resources of one type from a pool at a set interval and hands each to a storage while
 * that storage is not full. Awake stops the loop when the storage fills and restarts it on gold
 * changes. OnEnable and OnDisable subscribe to upgrades so the speed upgrade resets the delay. A
 * null generationCoroutine means no loop is running.
 */
using System.Collections;
using System.Collections.Generic;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using CodeBase.Technologies;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

namespace CodeBase.ShopCode
{
    public class ResourcesGeneratorController : MonoBehaviour
    {
        #region Fields

        [Header("Stats")] 
        [SerializeField] 
        private ResourceType generatorType;

        [Header("Points")] [SerializeField] 
        private Transform generationPoint;

        [Header("Storages")] [SerializeField] 
        private StorageController generatorStorage;
        
        [SerializeField] 
        private TechnologyStorage technologyStorage;

        [SerializeField] 
        private PlayerStorage playerStorage;
        
        [Header("Additions")] [SerializeField] 
        private ParticleSystem raiseParticle;

        [Inject] private ResourcesPool resourcesPool;

        private WaitForSeconds processDelay;

        private Vector3 generationPosition;

        private Coroutine generationCoroutine;

        /// <summary>
        /// Keeps the exact delegate added for each technology so OnDisable can remove that same
        /// one.
        /// </summary>
        private readonly Dictionary<TechnologyUnit, UnityAction> upgradeReactions = new Dictionary<TechnologyUnit, UnityAction>();

        #endregion

        #region UnityMethods

        private void OnValidate()
        {
            if(playerStorage == null)
                playerStorage = FindObjectOfType<PlayerStorage>();
        }

        private void Awake()
        {
            generatorStorage.StorageFilled.AddListener(() =>
            {
                // Stops every coroutine on this component, then clears the handle so TryGenerate
                // can start a fresh loop later.
                StopAllCoroutines();
                generationCoroutine = null;
            });
            playerStorage.GoldChanged.AddListener(() =>
            {
                if (generatorStorage.IsFilled) return;
                    TryGenerate();
            });
        }

        private void OnEnable()
        {
            technologyStorage.GetTechnologies.ForEach(_technology =>
                _technology.WasUpgraded.AddListener(upgradeReactions[_technology] = () => SetParameters(_technology)));

            // First landing offset: x and z in -1..1, y in 0..0.02, so a raw 0.5 gives y 0.01 and
            // crystals land near the point's height.
            generationPosition = new Vector3(Random.Range(-1f, 1f), Random.Range(0, 1f) / 50, Random.Range(-1f, 1f));
        }
        
        private void OnDisable()
        {
            technologyStorage.GetTechnologies.ForEach(_technology =>
                _technology.WasUpgraded.RemoveListener(upgradeReactions[_technology]));
            // Disabling stops the loop, so the next gold change starts it again.
            generationCoroutine = null;
        }

        private void Start()
        {
            // Sets processDelay from the current speed level before the first loop yields it.
            SetParameters(technologyStorage.GetTech(TechnologyType.SpeedSupplyMaterials));
            if (!generatorStorage.IsFilled)
                TryGenerate();
        }

        #endregion

        private void SetParameters(TechnologyUnit _tech)
        {
            // Only the generation-speed upgrade changes the delay. The skill value at the player's
            // level is used as seconds between spawns, so 1.5 gives one crystal every 1.5 s.
            if (_tech.GetTechnologyType == TechnologyType.SpeedSupplyMaterials)
                processDelay = new WaitForSeconds(_tech.GetSkillValue(technologyStorage.GetTechLevel(_tech.GetTechnologyType)));
        }

        private IEnumerator GenerationProcess()
        {
            while (true)
            {
                ResourceMover spawnCrystal = resourcesPool.GetResource(generatorType);

                spawnCrystal.transform.position = generationPoint.position;

                // Jumps 0.5 units high once over 0.75 s to the offset spot; a new offset is picked
                // only when the jump ends, so crystals spawned faster than that share one spot.
                spawnCrystal.transform.DOJump(generationPoint.position + generationPosition, 0.5f, 1, 0.75f).OnComplete(() =>
                        generationPosition = new Vector3(Random.Range(-1f, 1f), Random.Range(0, 1f) / 50f,
                            Random.Range(-1f, 1f)));
                
                generatorStorage.ObservedResourcesMethod(spawnCrystal);
                raiseParticle.Play();
                yield return processDelay;
            }
        }

        private void TryGenerate()
        {
            // One loop at a time: a gold change while generating leaves the running loop as it is.
            generationCoroutine ??= StartCoroutine(GenerationProcess());
            // A first good that fills the storage has already stopped the loop it started.
            if (generatorStorage.IsFilled) generationCoroutine = null;
        }
    }
}
