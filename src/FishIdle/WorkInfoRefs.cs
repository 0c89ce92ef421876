/*
 * View component for the factory panel: a left fish count and a right fish-material count, each
 * with a floating label for the change, plus a progress bar, two arrow rows for the normal and
 * ad-doubled rates, and a tip area. The FC states drive it: they seed oldValue_L and oldValue_R
 * and set the counts on start. After that, OnValueChanged_L and OnValueChanged_R show deltas
 * against those stored values. Arrow loops are tagged with a per-instance TAG, so StopWork and
 * each new arrow animation kill only this panel's tweens.
 */
using System.Collections.Generic;
using DG.Tweening;
using DORLABEX.Math;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace FishIdle
{
    public class WorkInfoRefs : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake to this object's instance id, giving each panel its own DOTween id.
        /// </summary>
        private string TAG = "";
        public Color ColorAdd = Color.green;
        public Color ColorSub = Color.red;
        public Color ColorEmpty = Color.red;
        public Color ColorFull = Color.red;
        /// <summary>
        /// Overwritten in Awake with L_Num's colour from the scene, which then serves as the normal
        /// count colour for both sides.
        /// </summary>
        public Color Color_Num = Color.gray;
        public RectTransform tipContainer;
        public I2Label tipText;
        public TextMeshProUGUI L_JumpNum;
        public Image L_Icon;

        [SerializeField] private TextMeshProUGUI L_Num;

        public Image bar;
        public RectTransform arrowContainer_Green;
        public List<Image> arrows_Green;
        public RectTransform arrowContainer_Buff;
        public List<Image> arrows_Buff;

        public TextMeshProUGUI R_JumpNum;
        public Image R_Icon;

        [SerializeField] private TextMeshProUGUI R_Num;

        /// <summary>
        /// Stagger in seconds between arrow loop starts; child i starts after i * delay.
        /// </summary>
        public float delay = 1.4f;
        /// <summary>
        /// upFade and downFade are the fade-in and fade-out times of one arrow pulse, so one loop
        /// takes 1.2 s with the defaults.
        /// </summary>
        public float upFade = 0.2f;
        public float downFade = 1f;
        /// <summary>
        /// Resting positions of the jump labels, captured in Awake; each label animation rises from
        /// here.
        /// </summary>
        public Vector3 orginJump_L;
        public Vector3 orginJump_R;

        /// <summary>
        /// Last count shown on each side, used as the base for the next delta; FC_StartState seeds
        /// them from player data.
        /// </summary>
        [FormerlySerializedAs("oldFishValue")] public HugeNum oldValue_L;

        [FormerlySerializedAs("oldFishMatValue")]
        public HugeNum oldValue_R;

        public HugeNum L_Numtext
        {
            set
            {
                // Zero or negative shows "0" in ColorEmpty, so this setter never displays a
                // negative count.
                if (value.IsNegative() || value.IsZero())
                {
                    L_Num.text = "0";
                    L_Num.color = ColorEmpty;
                }
                else
                {
                    L_Num.text = value.ToString();
                    L_Num.color = Color_Num;
                }
            }
        }

        public HugeNum R_Numtext
        {
            set
            {
                // Unlike the left side, the empty case leaves the colour alone; FullFishMat sets
                // it separately through R_Numcolor.
                if (value.IsNegative() || value.IsZero())
                {
                    R_Num.text = "0";
                }
                else
                {
                    R_Num.text = value.ToString();
                    R_Num.color = Color_Num;
                }
            }
        }

        private void Awake()
        {
            TAG = gameObject.GetInstanceID().ToString();
            Color_Num = L_Num.color;

            orginJump_L = L_JumpNum.transform.localPosition;
            orginJump_R = R_JumpNum.transform.localPosition;
        }


        public void OnValueChanged_L(HugeNum v)
        {
            // e.g. an old value of 100 and v of 130 give +30 in ColorAdd; v of 90 gives -10 in
            // ColorSub.
            HugeNum value = v - oldValue_L;
            // A zero delta returns before anything is updated, so repeated notifications with the
            // same value play nothing.
            if (value.IsZero())
            {
                return;
            }


            oldValue_L = v;
            this.PlayLabelAnimation(L_JumpNum, value, orginJump_L);
            L_Numtext = v;
        }

        public void OnValueChanged_R(HugeNum v)
        {
            HugeNum value = v - oldValue_R;
            if (value.IsZero())
            {
                return;
            }


            oldValue_R = v;
            this.PlayLabelAnimation(R_JumpNum, value, orginJump_R);
            R_Numtext = v;
        }


        public void PlayLabelAnimation(TextMeshProUGUI label, HugeNum value, Vector3 endPos)
        {
            // Only positive values get an explicit plus; other values go through ToString as they
            // are.
            label.text = value > 0 ? "+" + value.ToString() : value.ToString();
            label.color = value > 0 ? ColorAdd : ColorSub;
            PlayLabelAnimation(label, endPos);
        }

        /// <summary>
        /// The label rises 5 units above endPos over 0.8 s while its scale grows from 0 (x over 0.5
        /// s, y over 0.8 s). When the y scale finishes, the label fades out over 0.3 s and is
        /// hidden.
        /// </summary>
        public static void PlayLabelAnimation(TextMeshProUGUI label, Vector3 endPos)
        {
            label.gameObject.SetActive(true);
            // Restores full alpha, because the previous run ended by fading to 0.
            label.color = new Color(
                label.color.r,
                label.color.g,
                label.color.b,
                1f);
            label.DOKill();
            label.transform.DOLocalMove(new Vector3(endPos.x, endPos.y + 5, endPos.z), 0.8f)
                .SetEase(Ease.OutQuart)
                .From(endPos);
            label.transform.DOScaleX(1, 0.5f)
                .SetEase(Ease.OutBack)
                .From(0);
            label.transform.DOScaleY(1, 0.8f)
                .SetEase(Ease.OutBack)
                .From(0).OnComplete(() =>
                {
                    label.DOFade(0, 0.3f).OnComplete(() => { label.gameObject.SetActive(false); });
                });
        }

        public void StopWork()
        {
            // Empties the bar and hides both arrow rows.
            bar.fillAmount = 0f;
            arrowContainer_Green.gameObject.SetActive(false);
            arrowContainer_Buff.gameObject.SetActive(false);
            // Matches the SetId(TAG) in PlayArrowAnim. Delayed calls already queued are tagged
            // too, so they are cancelled by this Kill.
            DOTween.Kill(TAG);
        }

        /// <summary>
        /// Shows exactly one arrow row, the buff row when the AD_FC buff is active, and restarts
        /// its animation.
        /// </summary>
        public void Double(bool mgrBuffADFc)
        {
            arrowContainer_Green.gameObject.SetActive(!mgrBuffADFc);
            arrowContainer_Buff.gameObject.SetActive(mgrBuffADFc);
            RectTransform rect = mgrBuffADFc ? arrowContainer_Buff : arrowContainer_Green;
            PlayArrowAnim(rect);
        }

        public Color R_Numcolor
        {
            set => R_Num.color = value;
        }

        private void PlayArrowAnim(RectTransform arrowsContainer)
        {
            // Kills this panel's earlier loops and pending starts, so only the new row animates.
            DOTween.Kill(TAG);
            // Children without an Image are skipped but still take their index in the stagger.
            for (int i = 0; i < arrowsContainer.childCount; i++)
            {
                var img = arrowsContainer.GetChild(i).GetComponent<Image>();
                if (null != img)
                {
                    var c = img.color;
                    // Each arrow stays invisible until its delayed loop begins.
                    c.a = 0f;
                    img.color = c;

                    // Child i starts after i * delay seconds, e.g. child 2 at 2.8 s with the
                    // default 1.4. Its loop then fades in over upFade and out over downFade,
                    // repeating indefinitely.
                    DOVirtual.DelayedCall(i * delay, () =>
                    {
                        Sequence seq = DOTween.Sequence();
                        seq
                            .Append(img.DOFade(1f, upFade).SetId(TAG))
                            .Append(img.DOFade(0f, downFade).SetId(TAG))
                            .SetLoops(-1)
                            .PlayForward()
                            .SetId(TAG);
                    }).SetId(TAG);
                }
            }
        }
    }
}
