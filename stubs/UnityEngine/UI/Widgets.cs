// Stand-in for the engine: UnityEngine.UI widgets (Graphic, Text, Image, Selectable, Button, Slider, ScrollRect).
// They hold state only; nothing is drawn. Engine.DescribeScreen prints them and Engine.Tap presses them.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private Color mColor = Color.white;

        public virtual Color color
        {
            get { return mColor; }
            set { mColor = value; }
        }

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

        public virtual string text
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

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private bool mInteractable = true;
        private Image mImage;

        public bool interactable
        {
            get { return mInteractable; }
            set { mInteractable = value; }
        }

        /// <summary>
        /// The target graphic; when none is set, the Image on the same object.
        /// </summary>
        public Image image
        {
            get { return mImage != null ? mImage : GetComponent<Image>(); }
            set { mImage = value; }
        }

        /// <summary>
        /// Its own flag and every CanvasGroup on it or above it allow interaction.
        /// </summary>
        public virtual bool IsInteractable()
        {
            if (!mInteractable)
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

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        private ButtonClickedEvent mOnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return mOnClick; }
            set { mOnClick = value; }
        }

        // What a pointer click does: nothing unless active and interactable.
        internal void Press()
        {
            if (!IsActive() || !IsInteractable())
                return;
            mOnClick.Invoke();
        }
    }

    public class Slider : Selectable, IDragHandler
    {
        public class SliderEvent : UnityEvent<float> { }

        private float mValue;
        private SliderEvent mOnValueChanged = new SliderEvent();

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1.0f;

        public SliderEvent onValueChanged
        {
            get { return mOnValueChanged; }
            set { mOnValueChanged = value; }
        }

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
                mOnValueChanged.Invoke(newValue);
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
