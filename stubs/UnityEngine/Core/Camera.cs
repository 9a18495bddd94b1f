// Stand-in for the engine: a perspective Camera (vertical field of view, looking along its transform's forward).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Perspective only in this stub; Unity's Camera can also be orthographic.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        float aspect => (float)pixelWidth / pixelHeight;
        /// <summary>
        /// The near plane is fixed at 0.3 here; Unity's nearClipPlane defaults to 0.3 but can be
        /// set.
        /// </summary>
        const float NearClipPlane = 0.3f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main =>
            GameObject.FindActive(go => go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera c && c.enabled)?.GetComponent<Camera>();

        float HalfHeight(float depth) => depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(local.z);
            if (Math.Abs(h) < 1e-9f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + local.x / (2 * h * aspect), 0.5f + local.y / (2 * h), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            var local = new Vector3((position.x - 0.5f) * 2 * h * aspect, (position.y - 0.5f) * 2 * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 onNear = ViewportToWorldPoint(new Vector3(position.x, position.y, NearClipPlane));
            return new Ray(onNear, onNear - transform.position);
        }
    }
}
