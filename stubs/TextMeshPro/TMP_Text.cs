// Stand-in for TextMesh Pro (TMPro): TMP_Text with text, color and font, its UI (TextMeshProUGUI) and world
// (TextMeshPro) components, and TMP_FontAsset. Plain records of state; nothing is laid out or drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }

    public abstract class TMP_Text : MonoBehaviour
    {
        [SerializeField] string m_text = "";
        [SerializeField] Color m_fontColor = Color.white;
        [SerializeField] TMP_FontAsset m_fontAsset;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public virtual Color color
        {
            get { return m_fontColor; }
            set { m_fontColor = value; }
        }

        public virtual TMP_FontAsset font
        {
            get { return m_fontAsset; }
            set { m_fontAsset = value; }
        }
    }

    /// <summary>TMP text on a UI canvas.</summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>TMP text in the world (MeshRenderer).</summary>
    public class TextMeshPro : TMP_Text
    {
    }
}
