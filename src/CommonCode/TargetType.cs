/*
 * Target kinds: hero, enemy or assistant; None is 0, the unset default.
 */
namespace CodeBase.CommonCode
{
    public enum TargetType
    {
        None = 0,
        Hero = 1,
        Enemy = 2,
        Assistant = 3
    }
}
