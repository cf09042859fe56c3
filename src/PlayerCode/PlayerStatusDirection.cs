/*
 * Names Head, Torso and Legs as directions, with None as zero.
 */
namespace CodeBase.PlayerCode
{
    public enum PlayerStatusDirection
    {
        None = 0,
        Head = 1,
        Torso = 2,
        Legs = 3
    }
}
