/*
 * Item that shows a left and a right large-number value as text. Its private helpers pass the left
 * objects, the right objects and the arrow object to SetActiveTurn.
 */
using System.Collections.Generic;
using DORLABEX.Math;
using TMPro;
using UnityEngine;

namespace FishIdle
{
    public class WSProductInfoItem : MonoBase
    {
        public List<GameObject> gos_L;
        public List<GameObject> gos_R;
        public GameObject arrowGo;
        public TextMeshProUGUI data_L;
        public TextMeshProUGUI data_R;

        private void LeftTurn()
        {
            SetActiveTurn(gos_L);
        }
        private void ArrowTurnActive()
        {
            SetActiveTurn(arrowGo);
        }

        private void RightTurn()
        {
            SetActiveTurn(gos_R);
        }

        /// <summary>
        /// Each value is rendered with HugeNum's ToString. SetData_L and SetData_R update one side
        /// on its own.
        /// </summary>
        public void SetData(HugeNum d_l,  HugeNum d_r)
        {
            data_L.text = d_l.ToString();
            data_R.text = d_r.ToString();
        }

        public void SetData_L(HugeNum d_l)
        {
            data_L.text = d_l.ToString();
        }


        public void SetData_R(HugeNum d_r)
        {
            data_R.text = d_r.ToString();
        }
    }
}
