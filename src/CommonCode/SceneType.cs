/*
 * Scene kinds with fixed integers; None is 0, the default of an unset field.
 */
namespace CodeBase.CommonCode
{
    public enum SceneType
    {
        None = 0,
        Base = 1,
        Poster = 2
    }
}
