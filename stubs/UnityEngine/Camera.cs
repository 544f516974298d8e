// A stand-in for the Unity engine's Camera, written from the game's calls: a perspective or orthographic
// projection from the camera's transform onto its viewport rect of the 480x800 screen (no rendering).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;           // vertical, degrees
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        // The first enabled camera tagged MainCamera on an active scene object.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects)
                {
                    if (go == null || !go.activeInHierarchy || !go.CompareTag("MainCamera")) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        float PixelWidth { get { return MathF.Max(1e-6f, rect.width * Screen.width); } }
        float PixelHeight { get { return MathF.Max(1e-6f, rect.height * Screen.height); } }
        float Aspect { get { return PixelWidth / PixelHeight; } }
        float HalfHeightAt(float depth) { return orthographic ? orthographicSize : depth * MathF.Tan(fieldOfView * MathF.PI / 360f); }

        // x, y from 0 to 1 across the camera's rect; z is the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeightAt(l.z);
            return new Vector3(0.5f + l.x / (2f * h * Aspect), 0.5f + l.y / (2f * h), l.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(rect.x * Screen.width + v.x * PixelWidth, rect.y * Screen.height + v.y * PixelHeight, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeightAt(position.z);
            Vector3 l = new Vector3((position.x - 0.5f) * 2f * h * Aspect, (position.y - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * l;
        }

        // From the near plane, through the screen point (along the view direction when orthographic).
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 v = new Vector3((position.x - rect.x * Screen.width) / PixelWidth, (position.y - rect.y * Screen.height) / PixelHeight, nearClipPlane);
            Vector3 origin = ViewportToWorldPoint(v);
            Vector3 dir = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, dir);
        }
    }
}
