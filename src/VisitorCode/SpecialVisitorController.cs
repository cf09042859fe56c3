using CodeBase.CommonCode;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using UnityEngine;

namespace CodeBase.VisitorCode
{
    /// <summary>
    /// A visitor that comes only while a special toy is ordered, waits at a special cell by the
    /// special storage and takes the toy with the part type it asks for.
    /// </summary>
    public class SpecialVisitorController : VisitorController
    {
        private ResourceType specialType;

        public override void Spawn(Transform _startTransform)
        {
            base.Spawn(_startTransform);
            specialType = GameManager.SpecialLegs;
        }

        protected override void SelectDestination()
        {
            if (!GameManager.HaveSpecial) return;
            // A visitor spawned before the special toy was chosen asks for it once it exists.
            if (specialType == ResourceType.None) specialType = GameManager.SpecialLegs;
            base.SelectDestination();
        }

        public void InitialSetting(ResourceType _type, float _idleTime)
        {
            specialType = _type;
            idleTime = _idleTime;
        }

        public ResourceType GetResourceType() => specialType;

        public void TakeResource(StorageUnit _unit, Transform _from)
        {
            base.TakeResource(specialType, _from.position, transform.position);
            GameManager.CompleteSpecial();
        }

        protected override void TakeProduct()
        {
            targetStorage = shopController.GetSpecialStorage();
            if (tmpCell == null)
            {
                tmpCell = targetStorage.GetSpecialVisitorPosition();
                if (tmpCell == null) return;
                tmpCell.IsEmpty = false;
                tmpCell.Visitor = this;
            }

            StorageUnit specialToy = targetStorage.TryTakeSpecialToy(this);
            if (specialToy != null)
                targetStorage.GiveResourcesToVisitor(this, specialToy);
        }
    }
}
