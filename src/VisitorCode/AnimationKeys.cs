/*
 * String keys held as constants so every user reads the same spelling.
 */
namespace CodeBase.VisitorCode
{
    public static class AnimationKeys
    {
        public const string SPEED = "Speed";
        public const string idleVariant = "IdleVariant";
        public const string walkVariant = "WalkVariant";
        public const string hasCargo = "HasCargo";
    }
}
