/*
 * Keeps a growing pool of ResourceMover objects per ResourceType and plays the flights of
 * resources between places, the player, storage units and visitors. Other code starts a flight by
 * invoking one of the public Action fields, which the pool binds to its own handlers while
 * enabled. Each handler takes an inactive instance of the right type, activates it at the start
 * point and hands it a destination and, for some handlers, a callback to run on arrival. Resource
 * amounts are not stored here: changes leave as signed deltas through ResourceChangeAction, at
 * launch or on arrival depending on the handler. An instance becomes free again once its game
 * object is inactive, except one handed out by GetResource, which leaves the pool's list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeBase.CommonCode;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using CodeBase.VisitorCode;
using UnityEngine;
using Zenject;

namespace CodeBase.ResourceCode {
public class ResourcesPool : MonoBehaviour
{
    /// <summary>
    /// Source of Resource configs: AddResource takes each prefab from it and
    /// GiveFromVisitorToStorageReaction resolves its type through it.
    /// </summary>
    [SerializeField, Header("Settings")] private ResourcesStorage resourcesStorage;
    /// <summary>
    /// Only its AssemblyPoint is read, by GiveFromPlaceToAssemblyReaction.
    /// </summary>
    [SerializeField] private PlayerCode.PlayerStorage playerStorage;
    /// <summary>
    /// New instances are created at this transform's position and rotation and parented to it;
    /// SpawnDrop and SpawnAndPlace detach theirs into world space.
    /// </summary>
    [SerializeField, Header("Resources container")] private Transform resourcesContainer;
    [SerializeField, Header("Pool Data")] private int startPoolCount;
    [SerializeField] private int maximumCoinCount;
    /// <summary>
    /// Seconds between shown copies in SpawnResources, cached once as a WaitForSeconds in
    /// PreparePool.
    /// </summary>
    [SerializeField] private float splashDelay;

    /// <summary>
    /// Each of these fields is bound to one handler below between OnEnable and OnDisable; invoking
    /// it with that handler's arguments starts the flight.
    /// </summary>
    public Action<ResourceType, Vector3, Vector3, StorageUnit, Transform> SpawnAndPlaceAction;
    public Action<ResourceType, Vector3, int> SpawnDropAction;
    public Action<ResourceType, Vector3, Vector3, int, bool> TakeResourceAction;
    public Action<ResourceType, Vector3, Vector3, int, Action<ResourceType, ResourceType, ResourceType>, bool, ResourceType, ResourceType, ResourceType> TakeAndPlaceResourceAction;
    public Action<ResourceType, Vector3, Vector3, int, Action> TakeResourceFromTableAction;
    public Action<Vector3, Vector3, int, Action<ResourceType,ResourceType, ResourceType>, ResourceType, ResourceType, ResourceType> TakeToyFromPointAction;
    public Action<ResourceType,Vector3, ITarget, int> GiveFromPlaceAction;
    public Action<ResourceType, Vector3, StorageUnit, int> GiveFromVisitorToStorageAction;
    public Action<ResourceType, Vector3, StorageUnit, int, ResourceType, ResourceType, ResourceType> GiveFromPlaceToHandAction;
    public Action<Vector3, StorageUnit, ResourceType, ResourceType, ResourceType> GiveFromPlaceToAssemblyAction;
    public Action<ResourceType, Vector3, Vector3, int> GiveFromPlaceToPlaceAction;
    public Action<Vector3, VisitorController, ResourceType, ResourceType, ResourceType> GiveFromPlaceToVisitorAction;
    /// <summary>
    /// Outgoing signed count changes, such as -1 per spent unit or +1 per landed unit; whatever
    /// keeps the counts listens here.
    /// </summary>
    public Action<ResourceType, int> ResourceChangeAction;
    
    /// <summary>
    /// Zenject container used to create the prefabs so their components get their dependencies
    /// injected.
    /// </summary>
    [Inject] private DiContainer diContainer;
    
    /// <summary>
    /// Every pooled instance of every type; an entry counts as free while its game object is
    /// inactive in the hierarchy.
    /// </summary>
    private List<ResourceMover> resourceControllers = new List<ResourceMover>();
    private WaitForSeconds resourceSplashDelay;

    /// <summary>
    /// Awake runs before OnEnable, so the cached delay exists before any handler can start
    /// SpawnResources.
    /// </summary>
    private void Awake()
    {
        PreparePool();
    }

    /// <summary>
    /// Subscribing here and removing the same handlers in OnDisable keeps the pool's handlers bound
    /// once each; without the removal every re-enable would add another binding and each invocation
    /// would spawn duplicate units.
    /// </summary>
    private void OnEnable()
    {
        GiveFromPlaceToHandAction += TakeFromPlaceResourceReaction;
        SpawnDropAction += SpawnDrop;
        SpawnAndPlaceAction += SpawnAndPlace;
        TakeResourceAction += TakeResourceReaction;
        TakeAndPlaceResourceAction += TakeAndPlaceResourceReaction;
        TakeResourceFromTableAction += TakeResourceFromTableReaction;
        TakeToyFromPointAction += TakeToyFromPointReaction;
        GiveFromVisitorToStorageAction += GiveFromVisitorToStorageReaction;
        GiveFromPlaceToAssemblyAction += GiveFromPlaceToAssemblyReaction;
        // This and GiveFromPlaceToHandAction both name TakeFromPlaceResourceReaction; the delegate
        // type picks the overload, here the one taking two positions, which adds +1 on arrival.
        GiveFromPlaceToPlaceAction += TakeFromPlaceResourceReaction;
        GiveFromPlaceToVisitorAction += GiveFromPlaceToVisitorReaction;
        GiveFromPlaceAction += GiveFromPlaceReaction;
    }

    private void OnDisable()
    {
        GiveFromPlaceToHandAction -= TakeFromPlaceResourceReaction;
        SpawnDropAction -= SpawnDrop;
        SpawnAndPlaceAction -= SpawnAndPlace;
        TakeResourceAction -= TakeResourceReaction;
        TakeAndPlaceResourceAction -= TakeAndPlaceResourceReaction;
        TakeResourceFromTableAction -= TakeResourceFromTableReaction;
        TakeToyFromPointAction -= TakeToyFromPointReaction;
        GiveFromVisitorToStorageAction -= GiveFromVisitorToStorageReaction;
        GiveFromPlaceToAssemblyAction -= GiveFromPlaceToAssemblyReaction;
        GiveFromPlaceToPlaceAction -= TakeFromPlaceResourceReaction;
        GiveFromPlaceToVisitorAction -= GiveFromPlaceToVisitorReaction;
        GiveFromPlaceAction -= GiveFromPlaceReaction;
    }

    /// <summary>
    /// Spends at launch, one per unit, so with count 3 and _needSpend true ResourceChangeAction
    /// fires -1 three times before any unit lands.
    /// </summary>
    private void TakeResourceReaction(ResourceType _resourceType, Vector3 _fromPosition, Vector3 _toPosition, int _count, bool _needSpend)
    {
        for (var index = 0; index < _count; index++)
        {
            var visibleResource = GetFreeResource(_resourceType);
            // Activating right after GetFreeResource is what marks the instance taken; without it
            // the next loop turn would get the same inactive instance back.
            visibleResource.gameObject.SetActive(true);
            visibleResource.transform.position = _fromPosition;
            
            if(_needSpend) Spend(_resourceType, 1);
                
            visibleResource.TakeResourceToPlayer(_toPosition);
        }
    }
    
    /// <summary>
    /// Like TakeResourceReaction, but _afterAction runs on each unit's arrival with the same three
    /// parts, so count 2 calls it twice.
    /// </summary>
    private void TakeAndPlaceResourceReaction(ResourceType _resourceType, Vector3 _fromPosition, Vector3 _toPosition, int _count, Action<ResourceType, ResourceType, ResourceType> _afterAction, bool _needSpend, ResourceType _head, ResourceType _body, ResourceType _legs)
    {
        for (var index = 0; index < _count; index++)
        {
            var visibleResource = GetFreeResource(_resourceType);
            
            visibleResource.gameObject.SetActive(true);
            visibleResource.transform.position = _fromPosition;
            
            if(_needSpend)Spend(_resourceType, 1);
            
            visibleResource.TakeResourceToPlayer(_toPosition, () =>
            {
                _afterAction?.Invoke(_head, _body, _legs);
            });
        }
    }
    
    /// <summary>
    /// Always spends one per unit at launch and calls _afterAction once per landed unit.
    /// </summary>
    private void TakeResourceFromTableReaction(ResourceType _resourceType, Vector3 _fromPosition, Vector3 _toPosition, int _count, Action _afterAction)
    {
        for (var index = 0; index < _count; index++)
        {
            var visibleResource = GetFreeResource(_resourceType);
            visibleResource.gameObject.SetActive(true);
            visibleResource.transform.position = _fromPosition;
            
            Spend(_resourceType, 1);
            
            visibleResource.TakeResourceToPlayer(_toPosition, () =>
            {
                _afterAction?.Invoke();
            });
        }
    }

    private void TakeToyFromPointReaction(Vector3 _fromPosition, Vector3 _toPosition, int _count, Action<ResourceType, ResourceType, ResourceType> _afterAction, ResourceType _head, ResourceType _body, ResourceType _legs)
    {
        // Index 0 gives the head, 1 the body and anything higher the legs, so count 5 yields head,
        // body, legs, legs, legs.
        ResourceType GetResourceByIndex(int _index)
        {
            switch (_index)
            {
                case 0:
                    return _head;
                case 1:
                    return _body;
                default: 
                    return _legs;
            }
        }

        for (var index = 0; index < _count; index++)
        {
            var visibleResource = GetFreeResource(GetResourceByIndex(index));
            visibleResource.gameObject.SetActive(true);
            visibleResource.transform.position = _fromPosition;
            // No count changes here; _afterAction gets all three parts on every arrival, not only
            // the part that landed.
            visibleResource.TakeResourceToPlayer(_toPosition, () =>
            {
                _afterAction?.Invoke(_head, _body, _legs);

            }, false);
        }
    }

    /// <summary>
    /// Lands each unit in the storage unit without changing any count; the type goes through
    /// resourcesStorage, so it needs an entry for it.
    /// </summary>
    private void GiveFromVisitorToStorageReaction(ResourceType _resourceType, Vector3 _fromPosition, StorageUnit _storageUnit, int _count)
    {
        for (var index = 0; index < _count; index++)
        {
            var visibleResource = GetFreeResource(resourcesStorage.GetConcreteResource(_resourceType).GetResourceType);
            visibleResource.gameObject.SetActive(true);
            visibleResource.transform.position = _fromPosition;
            visibleResource.TakeResourceToPlayer(_storageUnit);
        }
    }

    /// <summary>
    /// On each unit's arrival head, body and legs each drop by one, then the storage unit's Could
    /// flag is set and its toy shown; with count 2 every part drops by two.
    /// </summary>
    private void TakeFromPlaceResourceReaction(ResourceType _resourceType, Vector3 _fromPosition, StorageUnit _storageUnit, int _count, ResourceType _head, ResourceType _body, ResourceType _legs)
    {
        for (var index = 0; index < _count; index++)
        {
            var visibleResource = GetFreeResource(_resourceType);
            visibleResource.gameObject.SetActive(true);
            visibleResource.transform.position = _fromPosition;
            visibleResource.TakeResourceToPlayer(_storageUnit, () =>
            {
                ResourceChangeAction?.Invoke(_head, -1);
                ResourceChangeAction?.Invoke(_body, -1);
                ResourceChangeAction?.Invoke(_legs, -1);
                _storageUnit.Could = true;
                _storageUnit.ShowToy();
            });
        }
    }

    /// <summary>
    /// Sends the three parts as three separate units to the visitor's placement point, each calling
    /// UpdateRoutes on arrival, so it runs up to three times; no counts change.
    /// </summary>
    public void GiveFromPlaceToVisitorReaction(Vector3 _fromPosition, VisitorController _visitor,ResourceType _head, ResourceType _torso, ResourceType _legs)
    {

        var visibleHead = GetFreeResource(_head);
        visibleHead.gameObject.SetActive(true);
        visibleHead.transform.position = _fromPosition;
        visibleHead.TakeResourceToPlayer(_visitor.PlacementPoint, _visitor.UpdateRoutes);
        
        var visibleBody = GetFreeResource(_torso);
        visibleBody.gameObject.SetActive(true);
        visibleBody.transform.position = _fromPosition;
        visibleBody.TakeResourceToPlayer(_visitor.PlacementPoint, _visitor.UpdateRoutes);
                
        var visibleLegs = GetFreeResource(_legs);
        visibleLegs.gameObject.SetActive(true);
        visibleLegs.transform.position = _fromPosition;
        visibleLegs.TakeResourceToPlayer(_visitor.PlacementPoint, _visitor.UpdateRoutes);
    }
    
    /// <summary>
    /// Each part flies to the assembly point and, when it lands, SpawnResources shows one fresh
    /// unit of the same type there; the assembly position is read again when the callback runs.
    /// </summary>
    private void GiveFromPlaceToAssemblyReaction(Vector3 _fromPosition, StorageUnit _storageUnit, ResourceType _head, ResourceType _body, ResourceType _legs)
    {
        var visibleHead = GetFreeResource(_head);
        visibleHead.gameObject.SetActive(true);
        visibleHead.transform.position = _fromPosition;
        visibleHead.TakeResourceToPlayer(playerStorage.AssemblyPoint.position, () =>
        {
            StartCoroutine(SpawnResources(_head, playerStorage.AssemblyPoint.position, 1));
        } );
        
        var visibleBody = GetFreeResource(_body);
        visibleBody.gameObject.SetActive(true);
        visibleBody.transform.position = _fromPosition;
        visibleBody.TakeResourceToPlayer(playerStorage.AssemblyPoint.position, () =>
        {
            StartCoroutine(SpawnResources(_body, playerStorage.AssemblyPoint.position, 1));
        } );
        
        var visibleLegs = GetFreeResource(_legs);
        visibleLegs.gameObject.SetActive(true);
        visibleLegs.transform.position = _fromPosition;
        visibleLegs.TakeResourceToPlayer(playerStorage.AssemblyPoint.position, () =>
        {
            StartCoroutine(SpawnResources(_legs, playerStorage.AssemblyPoint.position, 1));
        } );

    }
    
    /// <summary>
    /// Adds +1 for each unit as it lands, not at launch.
    /// </summary>
    private void TakeFromPlaceResourceReaction(ResourceType _resourceType, Vector3 _fromPosition, Vector3 _toPosition, int _count)
    {
        for (var index = 0; index < _count; index++)
        {
            var visibleResource = GetFreeResource(_resourceType);
            visibleResource.gameObject.SetActive(true);
            visibleResource.transform.position = _fromPosition;
            visibleResource.TakeResourceToPlayer(_toPosition, () =>
            {
                ResourceChangeAction?.Invoke(_resourceType, 1);
            } );
        }
    }
    
    /// <summary>
    /// Hands each unit to the target with no count change.
    /// </summary>
    private void GiveFromPlaceReaction(ResourceType _resourceType, Vector3 _fromPosition, ITarget _target, int _count)
    {
        for (var index = 0; index < _count; index++)
        {
            var visibleResource = GetFreeResource(_resourceType);
            visibleResource.gameObject.SetActive(true);
            visibleResource.transform.position = _fromPosition;
            visibleResource.TakeResourceToPlayer(_target);   
        }
    }

    private void PreparePool()
    {
        // One WaitForSeconds is reused for every wait in SpawnResources instead of a new one per
        // wait.
        resourceSplashDelay = new WaitForSeconds(splashDelay);
    }
    
    private void AddResource(ResourceType _resourceType)
    {
        var resource = resourcesStorage.GetConcreteResource(_resourceType);
        // Creating through diContainer injects the prefab's dependencies; the instance starts
        // under resourcesContainer.
        var visibleResource = diContainer.InstantiatePrefab(resource.ConcreteResourceMover, resourcesContainer.position, resourcesContainer.rotation, resourcesContainer);
        visibleResource.layer = LayerMask.NameToLayer("Default");
        
        var resourceController = visibleResource.GetComponent<ResourceMover>();
        // GetFreeResource finds the new instance again by its CurrentType and inactive state right
        // after this.
        resourceController.Prepare(resource);
        resourceControllers.Add(resourceController);
    }

    private void ShowResource(ResourceType _resourceType, Vector3 _showPosition, int _count = 1)
    {
        var visibleResource = GetFreeResource(_resourceType);
        visibleResource.gameObject.SetActive(true);
        visibleResource.transform.position = _showPosition;
    }

    /// <summary>
    /// Detaches each unit from resourcesContainer so it moves in world space, then MoveIt(true)
    /// carries it.
    /// </summary>
    private void SpawnDrop(ResourceType _resourceType, Vector3 _position, int _count)
    {
        for (var index = 0; index < _count; index++)
        {
            var visibleResource = GetFreeResource(_resourceType);
            visibleResource.gameObject.SetActive(true);
            visibleResource.transform.position = _position;
            visibleResource.transform.SetParent(null);
            visibleResource.MoveIt(true);
        }
    }

    private void SpawnAndPlace(ResourceType _resourceType, Vector3 _from, Vector3 _to, StorageUnit _storageUnit, Transform _playerResPosition)
    {
        var visibleResource = GetFreeResource(_resourceType);
        visibleResource.gameObject.SetActive(true);
        visibleResource.transform.position = _from;
        visibleResource.transform.SetParent(null);
        visibleResource.MoveIt(_playerResPosition,_to, _storageUnit);
    }

    /// <summary>
    /// Shows one unit per step and waits splashDelay after each, the last included; the shown units
    /// are not sent anywhere.
    /// </summary>
    private IEnumerator SpawnResources(ResourceType _resourceType, Vector3 _position, int _count)
    {
        for (var index = 0; index < _count; index++)
        {
            var visibleResource = GetFreeResource(_resourceType);
            visibleResource.gameObject.SetActive(true);
            visibleResource.transform.position = _position;
            yield return resourceSplashDelay;
        }
    }

    /// <summary>
    /// Linear search for an inactive instance of the type; with none, one more is created and
    /// searched again, so the pool grows by one instance per shortage and shrinks only through
    /// GetResource.
    /// </summary>
    private ResourceMover GetFreeResource(ResourceType _resourceType)
    {
        bool RightResource(ResourceMover _someRes)
        {
            return !_someRes.gameObject.activeInHierarchy && _someRes.CurrentType == _resourceType;
        }

        if (resourceControllers.Exists(RightResource))
        {
            return resourceControllers.Find(RightResource);
        }
        
        AddResource(_resourceType);
        return resourceControllers.Find(RightResource);
    }

    /// <summary>
    /// Hands a shown resource over to the caller, which keeps it (a storage holds it and destroys
    /// it when giving it out), so it leaves the pool.
    /// </summary>
    public ResourceMover GetResource(ResourceType _resourceType)
    {
        var visibleResource = GetFreeResource(_resourceType);
        // Off the list, it is never returned by GetFreeResource again; the next request for this
        // type takes or creates another instance.
        resourceControllers.Remove(visibleResource);
        visibleResource.gameObject.SetActive(true);
        return visibleResource;
    }

    /// <summary>
    /// The coin stays in the pool: it hides when it lands, which frees it again.
    /// </summary>
    public MoneyCarry GetMoney()
    {
        var visibleMoney = GetFreeResource(ResourceType.Money);
        visibleMoney.gameObject.SetActive(true);
        // Needs a MoneyCarry component on the money prefab; GetComponent gives null otherwise.
        return visibleMoney.GetComponent<MoneyCarry>();
    }
    
    /// <summary>
    /// PickUp and Spend only raise ResourceChangeAction with a signed delta: PickUp(x, 3) sends +3,
    /// Spend(x, 3) sends -3.
    /// </summary>
    public void PickUp(ResourceType _resource, int _count)
    {
        ResourceChangeAction?.Invoke(_resource, _count);
    }
    
    public void Spend(ResourceType _resource, int _count)
    {
        ResourceChangeAction?.Invoke(_resource, -_count);
    }
}
}
