/*
 * Outcome of a level as Win, Lose or Skip, implicitly numbered 0 to 2.
 */
namespace CodeBase.CommonCode
{
    public enum LevelResult
    {
        Win,
        Lose,
        Skip
    }
}
