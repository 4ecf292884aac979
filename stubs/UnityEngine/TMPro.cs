// Stand-in for TMPro (TextMesh Pro): the TextMeshPro text component with its text and alpha.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text { get; set; }

        public float alpha { get; set; } = 1f;

        internal override bool NeedsRectTransform
        {
            get { return true; }
        }
    }
}
