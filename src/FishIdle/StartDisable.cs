/*
 * In Start, sets its own GameObject active or inactive according to startAble.
 */
using UnityEngine;

namespace FishIdle
{
    public class StartDisable : MonoBehaviour
    {
        public bool startAble;

        void Start()
        {
            gameObject.SetActive(startAble);
        }
    }
}
