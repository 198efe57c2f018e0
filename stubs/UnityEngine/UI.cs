// Stand-in for Unity's UI package: texts, images and toggles on RectTransforms (nothing is drawn).
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite overrideSprite;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }
}
