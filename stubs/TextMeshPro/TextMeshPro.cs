// Stand-in for TextMesh Pro's world-space text (TMPro.TextMeshPro): holds its text; it draws nothing.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text;
    }
}
