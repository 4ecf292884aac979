// Stand-in for UnityEngine.UI: Text, Image, Button and InputField components (they hold their
// state; nothing is drawn, and buttons are pressed by the player calling the wired method).
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; }

        internal override bool NeedsRectTransform
        {
            get { return true; }
        }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }

        internal override bool NeedsRectTransform
        {
            get { return true; }
        }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        internal override bool NeedsRectTransform
        {
            get { return true; }
        }
    }

    public class InputField : MonoBehaviour
    {
        internal override bool NeedsRectTransform
        {
            get { return true; }
        }
    }
}
