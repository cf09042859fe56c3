/*
 * Tutorial completion kinds, with None as the zero default.
 */
namespace CodeBase.Tutorial
{
    public enum CompletionType
    {
        None = 0,
        ShowPopup = 1,
        LooseItems = 2
    }
}
