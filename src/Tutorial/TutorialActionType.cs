/*
 * Tutorial action kinds, with None as the zero default.
 */
namespace CodeBase.Tutorial
{
    public enum TutorialActionType
    {
        None = 0,
        openFirstShopItem = 1
    }
}
