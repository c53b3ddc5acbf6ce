// Stand-in for ProCamera2D, the camera, which is not rebuilt here: it keeps its targets, moves and
// shakes, and the boundaries keep their top.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        public static ProCamera2D Instance;
        public readonly List<Transform> targets = new List<Transform>();
        public Vector2 position;

        void Awake() => Instance = this;

        public void AddCameraTarget(Transform target, float influenceH, float influenceV, float duration, Vector2 offset) => targets.Add(target);

        public void MoveCameraInstantlyToPosition(Vector2 cameraPos) => position = cameraPos;
    }

    public class ProCamera2DShake : MonoBehaviour
    {
        public static ProCamera2DShake Instance;
        public readonly List<string> shakes = new List<string>();

        void Awake() => Instance = this;

        public void Shake(int presetIndex) => shakes.Add(presetIndex.ToString());

        public void Shake(string presetName) => shakes.Add(presetName);
    }

    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        public float TopBoundary;
    }
}
