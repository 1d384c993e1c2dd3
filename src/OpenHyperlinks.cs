/*
 * Opens the link ID of a clicked TextMeshPro link as a URL. Awake picks the hit-test camera from
 * the parent canvas: none for an overlay canvas, its world camera otherwise. SetLinkToColor
 * recolors a link's characters in place and returns earlier vertex colors.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(TextMeshProUGUI))]
public class OpenHyperlinks : MonoBehaviour, IPointerClickHandler {

    private TextMeshProUGUI textMeshPro;
    private Canvas canvas;

    private Camera m_Camera;

    private void Awake() {
        // Get a reference to the text component.
        textMeshPro = gameObject.GetComponent<TextMeshProUGUI>();

        canvas = gameObject.GetComponentInParent<Canvas>();

        if (canvas.renderMode == RenderMode.ScreenSpaceOverlay) {
            m_Camera = null;
        } else {
            m_Camera = canvas.worldCamera;
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
        // Hit tests the current mouse position rather than the event's position; -1 means no link
        // lies under it.
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(textMeshPro, Input.mousePosition, m_Camera);
        
        if (linkIndex != -1) {
            TMP_LinkInfo linkInfo = textMeshPro.textInfo.linkInfo[linkIndex];
            
            Application.OpenURL(linkInfo.GetLinkID());
        }
    }
    
    private List<Color32[]> SetLinkToColor(int linkIndex, Color32 color) {

        TMP_LinkInfo linkInfo = textMeshPro.textInfo.linkInfo[linkIndex];

        List<Color32[]> oldVertColors = new List<Color32[]>();

        for (int i = 0; i < linkInfo.linkTextLength; i++) {

            int characterIndex = linkInfo.linkTextfirstCharacterIndex + i;

            TMP_CharacterInfo charInfo = textMeshPro.textInfo.characterInfo[characterIndex];

            
            int meshIndex = charInfo.materialReferenceIndex;
            int vertexIndex = charInfo.vertexIndex;

            
            Color32[] vertexColors = textMeshPro.textInfo.meshInfo[meshIndex].colors32;
            
            // Each entry copies the whole color array of the character's mesh before this
            // character is recolored, so a five-character link yields five snapshots.
            oldVertColors.Add(vertexColors.ToArray());
            
            // Each visible character owns four consecutive vertices from vertexIndex, one quad.
            if (charInfo.isVisible) {
                
                vertexColors[vertexIndex + 0] = color;
                vertexColors[vertexIndex + 1] = color;
                vertexColors[vertexIndex + 2] = color;
                vertexColors[vertexIndex + 3] = color;
            }
        }
        
        // Pushes the changed colors to the rendered mesh.
        textMeshPro.UpdateVertexData(TMP_VertexDataUpdateFlags.All);

        return oldVertColors;
    }
}
