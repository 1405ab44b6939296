// Stand-in for TextMeshPro, Unity's text: the scripts use only a text's GameObject.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component { }
}
