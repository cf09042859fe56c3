using CodeBase.ResourceCode;

namespace CodeBase.ShopCode
{
    /// <summary>
    /// A place in the building where a customer puts or takes goods of one type.
    /// </summary>
    public class PlacesInBuilding
    {
        public string UniqueName { get; set; }
        public ResourceType ResourceType { get; set; }
        public bool UseRotation { get; set; }
        public bool IsToy { get; set; }
        public int Order { get; set; }
        public int NeedResources { get; set; }
        public bool Appeared { get; set; }
        public int AvailableAmount { get; set; }

        public ResourceType GetUnitType() => ResourceType;

        /// <summary>
        /// Nothing reads whether the place has a position, so it keeps no such mark.
        /// </summary>
        public void SetHavePosition(bool _have)
        {
        }

        public void RemoveResourceFromPlace()
        {
            if (AvailableAmount > 0) --AvailableAmount;
        }
    }
}
