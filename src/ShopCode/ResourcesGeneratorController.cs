using System.Collections;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using CodeBase.Technologies;
using DG.Tweening;
using UnityEngine;

namespace CodeBase.ShopCode
{
    /// <summary>
    /// Spawns pooled crystals into its storage in a loop until the storage reports full. A gold
    /// change starts the loop again.
    /// </summary>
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

        private WaitForSeconds processDelay;

        private Vector3 generationPosition;

        #endregion

        #region UnityMethods

        private void OnValidate()
        {
            if(playerStorage == null)
                playerStorage = FindObjectOfType<PlayerStorage>();
        }

        private void Awake()
        {
            // Filling the storage stops the generation loop, along with any other coroutine
            // running on this component.
            generatorStorage.StorageFilled.AddListener(() => StopAllCoroutines());
            // Any gold change while the storage is not full starts generation again.
            playerStorage.GoldChanged.AddListener(() =>
            {
                if (generatorStorage.IsFilled) return;
                    TryGenerate();
            });
        }

        private void OnEnable()
        {
            technologyStorage.GetTechnologies.ForEach(_technology =>
                _technology.WasUpgraded.AddListener(() => SetParameters(_technology.TypeOfTechnology)));

            // Picks a random landing offset. x and z fall in -1..1 and y in 0..0.02
            // (Random.Range(0, 1) / 50), so crystals scatter almost flat around the point.
            generationPosition = new Vector3(Random.Range(-1f, 1f), Random.Range(0, 1f) / 50, Random.Range(-1f, 1f));
        }
        
        private void OnDisable()
        {
            technologyStorage.GetTechnologies.ForEach(_technology =>
                _technology.WasUpgraded.RemoveListener(() => SetParameters(_technology.TypeOfTechnology)));
        }

        #endregion

        private void SetParameters(TechnologyType _tech)
        {
            // Only the generation-speed upgrade changes the delay. Power is used as seconds
            // between spawns, so 1.5 gives one crystal every 1.5 s.
            if (_tech.PartOfTechnologyType.Equals(ResourcesGeneratorTechnologyParameter.ResourcesGenerationSpeed))
                processDelay = new WaitForSeconds(_tech.Power);
        }

        private IEnumerator GenerationProcess()
        {
            while (true)
            {
                ResourceController spawnCrystal = PoolsStorage.Instance.GetPoolByResourceType(generatorType)
                    .GetInstance<ResourceController>();

                spawnCrystal.transform.position = generationPoint.position;

                // Each crystal jumps 0.5 units high, once, over 0.75 s. The next offset is chosen
                // only when the jump ends.
                spawnCrystal.transform.DOJump(generationPoint.position + generationPosition, 0.5f, 1, 0.75f).OnComplete(() =>
                        generationPosition = new Vector3(Random.Range(-1f, 1f), Random.Range(0, 1f) / 50f,
                            Random.Range(-1f, 1f)));
                
                generatorStorage.ObservedResourcesMethod(spawnCrystal);
                raiseParticle.Play();
                // processDelay is null until an upgrade sets it, and yielding null waits one
                // frame.
                yield return processDelay;
            }
        }

        private void TryGenerate() => StartCoroutine(GenerationProcess());
    }
}
