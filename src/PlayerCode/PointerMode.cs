/*
 * Pointer modes with fixed integers, from None at 0 up to Flag at 5.
 */
namespace CodeBase.PlayerCode
{
    public enum PointerMode
    {
        None = 0,
        Resource = 1,
        Building = 2,
        WarPoint = 3,
        Enemy = 4,
        Flag = 5
    }
}
