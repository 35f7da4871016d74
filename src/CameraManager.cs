/*
 * Follows a target at a fixed offset, moving partway there on each FixedTick call; Awake keeps one
 * static instance by destroying an earlier one's object, and Init sets the target.
 */
using UnityEngine;

namespace allazo
{
    public class CameraManager : MonoBehaviour
    {
        public Transform target;
        public Vector3 offset;
        public static CameraManager singleton;
        public float followSpeed = 9;

        private void Awake()
        {
            if (singleton != null)
            {
                Destroy(singleton.gameObject);
            }

            singleton = this;
        }

        public void Init(Transform t)
        {
            target = t;
        }

        public void FixedTick(float d)
        {
            FollowTarget(d);
        }

        void FollowTarget(float d)
        {
            // The Lerp factor is d times followSpeed, e.g. 0.02 × 9 = 0.18 of the remaining gap
            // per step.
            float speed = d * followSpeed;
            Vector3 targetPosition = Vector3.Lerp(transform.position, target.position + offset, speed);
            transform.position = targetPosition;
        }
    }
}
