// Stand-in for the engine: UnityEngine.UI widgets (Graphic, Text, Image, Selectable, Button, Slider, ScrollRect).
// They hold state only; nothing is drawn. Engine.DescribeScreen prints them and Engine.Tap presses them.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        private string mText = string.Empty;

        public string text
        {
            get { return mText; }
            set { mText = value ?? string.Empty; }
        }
    }

    public class Image : MaskableGraphic
    {
        private float mFillAmount = 1.0f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return mFillAmount; }
            set { mFillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        public bool interactable { get; set; } = true;

        /// <summary>
        /// The target graphic: the Image on the same object.
        /// </summary>
        public Image image
        {
            get { return GetComponent<Image>(); }
        }

        /// <summary>
        /// Its own flag and every CanvasGroup on it or above it allow interaction.
        /// </summary>
        public bool IsInteractable()
        {
            if (!interactable)
                return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable)
                    return false;
            }
            return true;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        // What a pointer click does: nothing unless active and interactable.
        internal void Press()
        {
            if (IsActive() && IsInteractable())
                onClick.Invoke();
        }
    }

    public class Slider : Selectable, IDragHandler
    {
        public class SliderEvent : UnityEvent<float> { }

        private float mValue;

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1.0f;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        /// <summary>
        /// Clamped to [minValue, maxValue]; a change calls the onValueChanged listeners.
        /// </summary>
        public float value
        {
            get { return mValue; }
            set
            {
                float newValue = Mathf.Clamp(value, minValue, maxValue);
                if (newValue == mValue)
                    return;
                mValue = newValue;
                onValueChanged.Invoke(newValue);
            }
        }

        /// <summary>
        /// A drag across the slider's width (its RectTransform's sizeDelta.x) moves it from minValue to maxValue.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            value += eventData.delta.x / ((RectTransform)transform).sizeDelta.x * (maxValue - minValue);
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
    }
}
