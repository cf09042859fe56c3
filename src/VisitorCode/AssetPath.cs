/*
 * Constant path prefix ending in a slash, for cargo sprite lookups.
 */
namespace CodeBase.VisitorCode
{
    public static class AssetPath
    {
        public const string CargoSpritePath = "Sprites/Cargo/";
    }
}
