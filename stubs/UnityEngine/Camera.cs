// Stand-in for the Unity engine's Camera, Ray, Screen and Input (engine stand-in, not the engine):
// a perspective camera looking straight down, screen x along world x and screen y along world z.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static Camera mainCamera;
        public float fieldOfView = 60f;

        public static Camera main { get { return mainCamera; } set { mainCamera = value; } }

        void Awake()
        {
            if (mainCamera == null) mainCamera = this;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float halfHeight = Screen.height / 2f;
            float scale = (float)Math.Tan(fieldOfView * Math.PI / 360) / halfHeight;
            var direction = new Vector3((position.x - Screen.width / 2f) * scale, -1f, (position.y - halfHeight) * scale);
            return new Ray(transform.position, direction / (float)Math.Sqrt(direction.x * direction.x + 1 + direction.z * direction.z));
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }

        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
    }
}
