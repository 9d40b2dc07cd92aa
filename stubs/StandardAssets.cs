// Stand-ins for Unity Standard Assets (FOVKick, AutoCam), the Camera Filter Pack effects,
// MirrorReflectionCustom and DebugExtension (which draws gizmos and does nothing here).
using System;
using System.Collections;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    [Serializable]
    public class FOVKick
    {
        public float FOVIncrease = 3f;
        public float TimeToIncrease = 1f;
        public float TimeToDecrease = 1f;
        Camera camera;
        float originalFov;

        public void Setup(Camera camera)
        {
            this.camera = camera;
            if (camera != null) originalFov = camera.fieldOfView;
        }

        public IEnumerator FOVKickUp()
        {
            for (float t = 0; t < TimeToIncrease && camera != null; t += Time.deltaTime)
            {
                camera.fieldOfView = originalFov + FOVIncrease * t / TimeToIncrease;
                yield return null;
            }
        }

        public IEnumerator FOVKickDown()
        {
            if (camera == null) yield break;
            float from = camera.fieldOfView;
            for (float t = 0; t < TimeToDecrease && camera != null; t += Time.deltaTime)
            {
                camera.fieldOfView = Mathf.Lerp(from, originalFov, t / TimeToDecrease);
                yield return null;
            }
            if (camera != null) camera.fieldOfView = originalFov;
        }
    }
}

namespace UnityStandardAssets.Cameras
{
    /// <summary>The camera rig follows its target.</summary>
    public class AutoCam : MonoBehaviour
    {
        public Transform target { get; private set; }
        public virtual void SetTarget(Transform newTransform) { target = newTransform; }
        /// <summary>
        /// Snaps to the target's position and yaw at once each frame, where the Standard Assets rig
        /// moves and turns toward it smoothly.
        /// </summary>
        void Update()
        {
            if (target == null) return;
            transform.position = target.position;
            transform.rotation = Quaternion.Euler(0, target.eulerAngles.y, 0);
        }
    }
}

/// <summary>
/// Empty: enabling these filters changes nothing that is seen, unlike the Camera Filter Pack.
/// </summary>
public class CameraFilterPack_TV_VHS : Behaviour { }
public class CameraFilterPack_Distortion_Dream2 : Behaviour { }
public class CameraFilterPack_Blur_Radial_Fast : Behaviour { }
public class MirrorReflectionCustom : Behaviour { }

public static class DebugExtension
{
    public static void DrawArrow(Vector3 position, Vector3 direction, Color color) { }
    public static void DebugLocalCube(Matrix4x4 space, Vector3 size, Color color) { }
}
