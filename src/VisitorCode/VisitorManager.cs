/*
 * Keeps pools of ordinary and special visitors. In Awake it creates a level-dependent number of
 * each through Zenject's DiContainer, so every instance gets its dependencies injected, and spawns
 * each one at the entry point. On every LevelStartAction it restarts a coroutine that, once the
 * tutorial is passed, respawns inactive ordinary visitors one per cycle and then special ones.
 * When no inactive visitor is found, it creates one more and ends that loop.
 */
using System.Collections;
using System.Collections.Generic;
using CodeBase.CommonCode;
using CodeBase.LevelLogics;
using CodeBase.PlayerCode;
using CodeBase.ShopCode;
using UnityEngine;
using Zenject;

namespace CodeBase.VisitorCode
{
    public class VisitorManager : MonoBehaviour
    {
        [Header("COMPONENTS")]
        [SerializeField] private Transform visitorEnterPoint;
        [SerializeField] private Transform visitorContainer;
        [Header("PREFABS")]
        [SerializeField] private VisitorController visitorPrefab;
        [SerializeField] private SpecialVisitorController specialVisitorPrefab;
        [Header("CONFIGURATIONS")]
        [SerializeField] private int maxCount;
        /// <summary>
        /// The most respawns each loop of SpawnVisitorCoroutine makes per level start.
        /// </summary>
        [SerializeField] private int iterationCount;
        [SerializeField] private float cycleDuration;
        [SerializeField] private int maxSpecialCount;
        [SerializeField] private PlayerStorage playerStorage;
        
        private List<VisitorController> visitors = new();
        private List<SpecialVisitorController> specialVisitors = new();
        /// <summary>
        /// Created once in Awake from cycleDuration and reused for every wait.
        /// </summary>
        private WaitForSeconds cycleWait;
        
        private QueuePoint tmpPoint;
        private VisitorController tmpVisitor;
        private SpecialVisitorController tmpSpecialVisitor;
        private int currentCount;
        private int currentSpecialCount;
        
        [Inject]
        private DiContainer diContainer;

        private void Awake()
        {
            cycleWait = new WaitForSeconds(cycleDuration);
            
            PrepareVisitors();
        }

        private void OnEnable()
        {
            GameManager.LevelStartAction += LevelStartReaction;
        }
        
        private void OnDisable()
        {
            GameManager.LevelStartAction -= LevelStartReaction;
        }

        /// <summary>
        /// Only levels 2 to 4 add extra ordinary visitors; for example, maxCount 4 on Level3 gives
        /// 9. The special count is always maxSpecialCount.
        /// </summary>
        private void SetCurrentCount()
        {
            switch (playerStorage.CurrentLevel.levelID)
            {
                case(int)Levels.Level2: currentCount = maxCount + 3;
                    currentSpecialCount = maxSpecialCount;
                    return;
                case(int)Levels.Level3: currentCount = maxCount + 5;
                    currentSpecialCount = maxSpecialCount;
                    return;
                case(int)Levels.Level4: currentCount = maxCount + 7;
                    currentSpecialCount = maxSpecialCount;
                    return;
                default: 
                    currentCount = maxCount;
                    currentSpecialCount = maxSpecialCount;
                    return;
            }
        }

        /// <summary>
        /// Each visitor is spawned as soon as it is created, so the whole pool starts active and
        /// free. The spawn coroutine only reuses visitors that later deactivate themselves in
        /// LeaveShop.
        /// </summary>
        private void PrepareVisitors()
        {
            SetCurrentCount();
            for (int i = 0; i < currentSpecialCount; i++)
            {
                // Instantiating through the DiContainer runs the visitor's [Inject] Construct;
                // without it the shop and particle pool references stay empty.
                tmpSpecialVisitor = diContainer.InstantiatePrefabForComponent<SpecialVisitorController>(specialVisitorPrefab);
                tmpSpecialVisitor.Spawn(visitorEnterPoint);
                tmpSpecialVisitor.transform.SetParent(visitorContainer);
                specialVisitors.Add(tmpSpecialVisitor);
            }
            for (int i = 0; i < currentCount; i++)
                AddVisitor();
        }

        private void AddVisitor()
        {
            tmpVisitor = diContainer.InstantiatePrefabForComponent<VisitorController>(visitorPrefab);
            tmpVisitor.Spawn(visitorEnterPoint);
            tmpVisitor.transform.SetParent(visitorContainer);
            visitors.Add(tmpVisitor);
        }

        private void AddSpecialVisitor()
        {
            tmpSpecialVisitor = diContainer.InstantiatePrefabForComponent<SpecialVisitorController>(specialVisitorPrefab);
            tmpSpecialVisitor.Spawn(visitorEnterPoint);
            tmpSpecialVisitor.transform.SetParent(visitorContainer);
            specialVisitors.Add(tmpSpecialVisitor);
        }

        private void LevelStartReaction()
        {
            // Stopping first means a repeated level start restarts the spawn cycle and never runs
            // two cycles side by side.
            StopAllCoroutines();
            StartCoroutine(SpawnVisitorCoroutine());
        }

        private IEnumerator SpawnVisitorCoroutine()
        {
            yield return cycleWait;
            // Checked once after the first wait; if the tutorial is not passed, this level start
            // spawns nobody.
            if (!playerStorage.IsTutorialPassed) yield break;
            for (int i = 0; i < iterationCount; i++)
            {
                // A linear search for the first inactive visitor; -1 means every pooled visitor is
                // in use.
                int tmpIndex = -1;

                for (int j = 0; j < visitors.Count; j++)
                {
                    if (visitors[j].gameObject.activeSelf == false)
                    {
                        tmpIndex = j;
                        break;
                    }
                }

                // When all are busy, the pool grows by one new visitor that is already spawned,
                // and the loop ends early. With iterationCount 5 and three active visitors, one is
                // added and no more ordinary visitors come this cycle.
                if (tmpIndex == -1)
                {
                    AddVisitor();
                    break;
                }

                visitors[tmpIndex].Spawn(visitorEnterPoint);
                yield return cycleWait;
            }
            // One more wait separates the ordinary visitors from the special ones, which follow
            // the same reuse-or-grow rule.
            yield return cycleWait;
            for (int i = 0; i < iterationCount; i++)
            {
                int tmpIndex = -1;

                for (int j = 0; j < specialVisitors.Count; j++)
                {
                    if (specialVisitors[j].gameObject.activeSelf == false)
                    {
                        tmpIndex = j;
                        break;
                    }
                }

                if (tmpIndex == -1)
                {
                    AddSpecialVisitor();
                    break;
                }

                specialVisitors[tmpIndex].Spawn(visitorEnterPoint);

                yield return cycleWait;
            }
        }
    }
}
