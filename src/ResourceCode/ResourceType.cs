namespace CodeBase.ResourceCode
{
    public enum ResourceType
    {
        /// <summary>
        /// ITarget looks up storage units by these values; None is zero, the unset default.
        /// </summary>
        None = 0,
        Money = 1,
        Toy = 2,
        RedMaterial = 3,
        BlueMaterial = 4,
        GreenMaterial = 5,
        Stuffing = 6
    }
}
