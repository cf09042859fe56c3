// Stand-in for TextMeshPro's TextMeshProUGUI component (the TextMeshPro package is not available here).
namespace TMPro
{
    /// <summary>
    /// The UI text component: the concrete TMP_Text a canvas object carries.
    /// </summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
