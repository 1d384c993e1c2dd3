// Stand-in for the Unity engine's UnityEngine.UI: not the engine, nothing is drawn. Records what the code
// sets (sprites, colours, texts, fill amounts clamped to 0..1, slider values clamped to their range);
// Button.onClick and InputField.onValueChanged really invoke their listeners.
// Button.Click() and setting InputField.text are how the start taps a button or types.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float m_FillAmount = 1f;

        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        [SerializeField] Image m_Image;

        // The button's own Image unless another is set, as the editor assigns it.
        public Image image { get => m_Image != null ? m_Image : GetComponent<Image>(); set => m_Image = value; }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();

        // Stand-in only: a tap on the button; invokes onClick when the button is active, enabled and interactable.
        public bool Click()
        {
            if (!isActiveAndEnabled || !interactable)
                return false;
            onClick.Invoke();
            return true;
        }
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        [SerializeField] float m_Value;

        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class InputField : Selectable
    {
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        [SerializeField] string m_Text = "";

        public string text
        {
            get => m_Text;
            set
            {
                value = value ?? "";
                if (value == m_Text)
                    return;
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
