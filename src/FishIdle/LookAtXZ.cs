/*
 * Each frame, turns the object to face target on the horizontal plane, using its own starting
 * height so it only yaws.
 */
using UnityEngine;

namespace FishIdle
{
    public class LookAtXZ : MonoBehaviour
    {
        public Transform target;
        private float y = 3f;

        void Start()
        {
            y = transform.position.y;
        }

        void Update()
        {
            if (null != target)
            {
                Vector3 lookat = target.position;
                lookat.y = y;
                transform.LookAt(lookat);
            }
        }
    }
}
