// Stands in for Unity's UI components: only the members that the game's scripts use.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public float fillAmount = 1;
    }
}
