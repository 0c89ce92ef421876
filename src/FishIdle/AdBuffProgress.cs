/*
 * Each frame, fills an Image with the remaining ad buff time for cdType as a fraction of one hour.
 * Start first asks the manager to sync that buff.
 */
using DG.DemiLib;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace FishIdle
{
    public class AdBuffProgress : MonoBehaviour
    {
        private Image image;
        public CDTimerType cdType;
        private AdBuffManager adBuffManager;

        private void Awake()
        {
            image = GetComponent<Image>();
            adBuffManager = DataManager.Instance._sysBox.adBuffManager;
        }

        private void Start()
        {
            adBuffManager.SyncAdBuff(cdType);
        }

        private void Update()
        {
            // 1800 seconds left gives fillAmount 0.5. Image clamps fillAmount to 0..1, so anything
            // over 3600 shows as full.
            image.fillAmount = adBuffManager.GetBuff(cdType) / 3600f;
        }
    }
}
