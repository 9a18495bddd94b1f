// Stand-in for the engine: CanvasGroup (alpha, interactable, blocksRaycasts) and RectTransformUtility.
// alpha 0 hides a screen from Engine.DescribeScreen; blocksRaycasts false hides it from Engine.Tap / Drag.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1.0f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Screen-space overlay: the rect is centred on its world position (screen pixels), sizeDelta times its scale.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            Vector3 position = rect.position;
            Vector3 scale = rect.lossyScale;
            Vector2 size = rect.sizeDelta;
            return Mathf.Abs(screenPoint.x - position.x) * 2 < Mathf.Abs(size.x * scale.x)
                && Mathf.Abs(screenPoint.y - position.y) * 2 < Mathf.Abs(size.y * scale.y);
        }
    }
}
