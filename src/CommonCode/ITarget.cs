using System.Collections.Generic;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using UnityEngine;

namespace CodeBase.CommonCode
{
    /// <summary>
    /// Contract for anything that can hold cargo, take damage, be healed, be selected and be
    /// served as a shop customer.
    /// </summary>
    public interface ITarget
    {
        Transform TargetTransform { get; }
        /// <summary>
        /// Separate transforms let shots and resource deliveries aim somewhere other than
        /// TargetTransform.
        /// </summary>
        Transform ShotTarget { get; }
        Transform ResourceTarget { get; }
        bool CanTakeResource(int _count);
        void ArrangeTheCargo();
        void CargoMode();
        int HowMuchCanGet();
        bool IsAlive { get; }
        StorageUnit GetCargoUnit(ResourceType _resourceType, int _count);
        /// <summary>
        /// Damage reports back through the callback with a position and a resource type.
        /// </summary>
        void GetDamage(int _damage, System.Action<Vector3, ResourceType> _action);
        void Treat(int _health);
        void SelectTarget(bool _select);
        List<StorageUnit> GetUnitWithResources(ResourceType _resourceType);
        List<StorageUnit> GetUnitWithHead();
        List<StorageUnit> GetUnitWithTorso();
        List<StorageUnit> GetUnitWithLegs();
        Transform Transform { get; }
        /// <summary>
        /// A shop customer: what it carries, its spot, the storage it pays at and its reactions.
        /// </summary>
        bool IsVisitor();
        void SetIsHolding(bool _holding);
        TargetCarry ToCarry();
        TargetSpot Spot();
        Component ReturnStorage();
        void TakeResourceReaction(ResourceType _resourceType);
        void FinishOrderReaction();
    }
}
