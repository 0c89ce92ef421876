using DORLABEX.EventDispacher;
using DORLABEX.Util;
using I2.Loc;
using UnityEngine;

namespace FishIdle
{
    public class GuideTip:SysBase
    { 
        [Range(1,1000)]
        public float hardDis = 100;
        private I2Label i2Label;
        private Camera mainCamera;
        private Camera uiCamera;
        private RectTransform container;
        public RectTransform infoRect;
        public Transform target;
        
        public PanelConf.IconOffsetConf.OffsetConf offset;

        public bool UseUpdate = false;
        
        private float lerpSpeed = 2f;
        protected override void Awake()
        {
            base.Awake();
            i2Label = GetComponentInChildren<I2Label>();
            target = playerCtr.transform;
            mainCamera = Camera.main;
            GameObject g = GameObject.FindGameObjectWithTag("UICamera");
            if (null != g)
            {
                uiCamera= g.GetComponent<Camera>();    
            }
            
            container = transform as RectTransform;

            if (Application.isPlaying)
            {
                if (string.Equals("MainScene", gameObject.scene.name))
                {
                    offset = MBSingleton<DataManager>.Instance.panelConf.iconOffsetConf.GetConf(Building_Type.Player);    
                }
            }
        }


        protected override void AddEvent()
        {
            base.AddEvent();
            
            guideManager.GuideTip.OnValueChangedTrigger.Add(RefreshActive);
            guideManager.GuideTipStr.OnValueChangedTrigger.Add(RefreshLabel);
        }


        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            
            guideManager.GuideTip.OnValueChangedTrigger.Remove(RefreshActive);
            guideManager.GuideTipStr.OnValueChangedTrigger.Remove(RefreshLabel);
        }

        private void Start()
        {
            RefreshActive();
            RefreshLabel();
        }
        

        private void BindOffset()
        {
            PanelConf p = Resources.Load<PanelConf>("SOConf/UI/PanelConf");
            offset = p.iconOffsetConf.GetConf(Building_Type.Player);
        }

        private void RefreshActive()
        {
            if (guideManager.GuideTip.value)
            {
                if( null == target)
                {
                    return;
                }

                Vector2 pos = DLUtils.ConvertWorldPosToUICameraPos(target, container);

                pos += offset.value;
                
                infoRect.anchoredPosition = pos;
            }

            gameObject.SetActive(guideManager.GuideTip.value);
        }

        private void RefreshLabel()
        {
            string s = guideManager.GuideTipStr.value;
            
            i2Label.SetKey(s);
            i2Label.SetLable(s);
        }

        

        public void Update()
        {
            if (!UseUpdate)
            {
                return;
            }
            
            if (null == target)
            {
                return;
            }

            Vector2 pos = DLUtils.ConvertWorldPosToUICameraPos(target, container);

            pos += offset.value;
                
#if UNITY_EDITOR
            
            infoRect.anchoredPosition = pos;
                
#else
                infoRect.anchoredPosition = Vector2.Lerp(infoRect.anchoredPosition, pos,lerpSpeed*Time.deltaTime);   
#endif
        }


  
        
    }
}
