// Stand-in for TextMesh Pro (TMPro): not the package. The text components hold the text and colour
// that the code sets; nothing is laid out, so the text info is empty and no link is ever found.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        [SerializeField]
        private string m_Text = string.Empty;

        private readonly TMP_TextInfo m_TextInfo = new TMP_TextInfo();

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        public TMP_TextInfo textInfo
        {
            get { return m_TextInfo; }
        }

        public void UpdateVertexData(TMP_VertexDataUpdateFlags _Flags)
        {
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TMP_TextInfo
    {
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[0];
    }

    public struct TMP_LinkInfo
    {
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;
        internal string m_LinkID;

        public string GetLinkID()
        {
            return m_LinkID;
        }
    }

    public struct TMP_CharacterInfo
    {
        public int materialReferenceIndex;
        public int vertexIndex;
        public bool isVisible;
    }

    public struct TMP_MeshInfo
    {
        public Color32[] colors32;
    }

    public enum TMP_VertexDataUpdateFlags
    {
        All,
    }

    public static class TMP_TextUtilities
    {
        /// <summary>
        /// The index of the link under the screen point; -1, since no text is laid out here.
        /// </summary>
        public static int FindIntersectingLink(TMP_Text _Text, Vector3 _Position, Camera _Camera)
        {
            return -1;
        }
    }
}
