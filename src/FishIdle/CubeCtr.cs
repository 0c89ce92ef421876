/*
 * Moves the object on the XZ plane each frame from the horizontal and vertical input axes,
 * doubling the speed while Left Shift is held.
 */
using UnityEngine;

namespace FishIdle{
    public class CubeCtr : MonoBase
    {
        public float speed = 0.2f;

        void Update()
        {
            float _xValue = Input.GetAxis("Horizontal");
            float _yValue = Input.GetAxis("Vertical");

            float currentspped = speed;
            if (Input.GetKey(KeyCode.LeftShift)) currentspped *= 2;

            transform.Translate(new Vector3(_xValue,0f,_yValue)*currentspped );
        }
    }
}
