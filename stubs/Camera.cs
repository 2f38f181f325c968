// A plain stand-in for Unity's Camera and Screen, written for these scripts; it is not the real
// engine. Nothing is rendered; screen points are projected through the camera's pose.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;

        /// <summary>
        /// The first active, enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (var gameObject in GameObject.all)
                {
                    var camera = gameObject.GetComponent<Camera>();
                    if (camera != null && camera.enabled && gameObject.activeInHierarchy && gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The point in camera space at the screen position, at depth 1 for a perspective camera.
        /// </summary>
        Vector3 ViewPoint(Vector3 screenPoint)
        {
            var aspect = (float)Screen.width / Screen.height;
            var ndcX = screenPoint.x / Screen.width * 2f - 1f;
            var ndcY = screenPoint.y / Screen.height * 2f - 1f;
            var halfHeight = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return new Vector3(ndcX * halfHeight * aspect, ndcY * halfHeight, orthographic ? 0f : 1f);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var view = ViewPoint(position);
            if (orthographic)
            {
                return new Ray(transform.position + transform.rotation * view, transform.forward);
            }
            return new Ray(transform.position, transform.rotation * view);
        }

        /// <summary>
        /// The z of the position is the distance in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var view = ViewPoint(position);
            var local = orthographic ? new Vector3(view.x, view.y, position.z) : view * position.z;
            return transform.position + transform.rotation * local;
        }
    }
}
