// Stand-in for the scripts of Unity's Standard Assets that src/ uses, which no registry serves:
// called members only. Car physics, crashes and checkpoints are not simulated.
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.Utility {
    public class SmoothFollow : MonoBehaviour {
        public Transform target;
        public float distance = 10;
        public float height = 5;
        public float rotationDamping;

        /// <summary>
        /// Keeps the camera behind the target at its distance and height.
        /// </summary>
        void LateUpdate() {
            transform.position = new Vector3(target.position.x, target.position.y + height, target.position.z - distance);
        }
    }
}

namespace UnityStandardAssets.Vehicles.Car {
    public class CarController : MonoBehaviour {
        public Slider healthSlider;
        public bool gameOver;
    }

    public class CarUserControl : MonoBehaviour {
        public bool useAccel;
    }

    public class CarAIControl : MonoBehaviour { }

    public class WaypointProgressTracker : MonoBehaviour { }
}
