/*
 * Turns this object toward a rotation supplied through Refresh, and registers itself with the boat
 * controller in Awake. While rotation is on, Update slerps the world rotation toward the target
 * each frame. Otherwise the local rotation moves halfway back to identity every frame, so it
 * settles quickly.
 */
using DG.Tweening;
using UnityEngine;

namespace FishIdle
{
    public class VelasCtr:SysBase
    {
        private float delayTimer = 0.5f;
        private bool isRotate = false;
        private Quaternion rotate;
        public float rotateSpeed = 5;
        public Vector3 outDir;

        protected override void Awake()
        {
            base.Awake();
            mainScene.boatCtr.velasCtr = this;
        }


        private void Start()
        {
            isRotate = false;
        }

        public void Refresh(bool isRotate,Vector3 outDir,Quaternion rotate)
        {
            this.isRotate = isRotate;
            this.outDir = outDir;
            this.rotate = rotate;
        }

       

        void Update()
        {
            if (!isRotate)
            {
                transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(Vector3.zero), 0.5f);
                return;
            }
            transform.rotation = Quaternion.Slerp(transform.rotation, rotate, rotateSpeed * Time.fixedDeltaTime);
        }
    }
}
