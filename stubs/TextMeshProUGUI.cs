// Plain stand-in for TextMesh Pro's UI text: it only holds what is shown.
namespace TMPro;

public class TextMeshProUGUI : UnityEngine.Component
{
    public string text;
    public UnityEngine.Color color = UnityEngine.Color.white;
}
