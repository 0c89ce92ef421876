/*
 * Test behaviour that switches which of two camera objects is active and nudges two objects left
 * or right along the world x axis.
 */
using UnityEngine;

namespace FishIdle
{
    public class CameraTest : MonoBase
    {
        public GameObject c1;

        public GameObject c2;
        public GameObject g1;
        public GameObject g2;

        /// <summary>
        /// Test1 and Test2 activate one of c1 and c2 and deactivate the other.
        /// </summary>
        public void Test1()
        {
            SetActive(c1, true);
            SetActive(c2, false);
        }
        public void Test2()
        {
            SetActive(c1, false);
            SetActive(c2, true);
        }

        public void m11()
        {
            Move(g1,5);
        }
        public void m12()
        {
            Move(g1,-5);
        }
        public void m21()
        {
            Move(g2,5);
        }
        public void m22()
        {
            Move(g2,-5);
        }

        /// <summary>
        /// Adds len to the world x position; m11/m21 move right by 5 and m12/m22 move left by 5.
        /// </summary>
        public static void Move(GameObject go,float len)
        {
            go.transform.position += Vector3.right* len;
        }
    }
}
