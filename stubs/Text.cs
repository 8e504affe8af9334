// Stand-in for the Unity engine's UI text: there is no renderer, so it only holds its text.
namespace UnityEngine.UI;

public class Text : MonoBehaviour
{
    public string text;
}
