/*
 * Holds the shared tutorial state and the helpers every guide step script calls. Flags for input
 * masking, tip visibility, tip text, camera guidance and the boat info panel are bindable
 * properties whose getters and setters all go through the static instance field. Step scripts use
 * it to show or hide per-step GuideTarget objects, draw a guide line through GD_Line, switch the
 * land trigger and UI triggers, and set the tip. When S5_BoatWeapon reaches Over it sets GD_Over,
 * which clears the tip, line and input mask.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DL;
using DL.Config;
using DORLABEX.EventDispacher;
using DL.UnityExtensions;
using DORLABEX.Util;
using Sirenix.Utilities;
using UnityEngine;
using static FishIdle.GlobalEvent;

namespace FishIdle
{
    public class GuideManager : SysBase
    {
        
        /// <summary>
        /// Every bindable property delegate below reads and writes through this field; only Init
        /// assigns it, so using a property earlier throws a null reference.
        /// </summary>
        private static GuideManager instance;

        #region 引导UI 进行中
        public bool _OpenGuide = false;

        //调用引用绘制线段
        //begin 起始点
        //end结束点
        public LazySignal<Transform, Transform> GD_Line;

        /// <summary>
        /// Step scripts pass null, null here when a step's guide line should go away.
        /// </summary>
        public void SetLine( Transform begin, Transform end )
        {
            GD_Line.Emit( begin, end );
        }


        /// <summary>
        /// A non-empty key k wins over the literal text s; the step scripts pass an empty key and
        /// their GuideTipInfo, so the text is shown. Both empty hides the tip, and any other call
        /// turns it on, which is why callers wanting a delayed tip hide it right after.
        /// </summary>
        public void SetGuideTipStr( string k, string s )
        {
            if ( string.IsNullOrEmpty( k ) && string.IsNullOrEmpty( s ) )
            {
                GuideTip.Set( false );
            }
            else
            {
                GuideTip.Set( true );
                if ( !string.IsNullOrEmpty( k ) )
                {
                    GuideTipStr.Set( k );
                }
                else
                {
                    GuideTipStr.Set( s );
                }
            }
        }


        /// <summary>
        /// Backing state for the properties below; Init resets the four flags to false but leaves
        /// guideCameraTargets.
        /// </summary>
        bool maskInput      = false;
        bool guideClick     = false;
        bool guideTip       = false;
        bool guideCamera    = false;
        Transform[] guideCameraTargets;


        public void SetLookAt( params Transform[] t )
        {
        }
        #endregion
        
        #region 引导开关
        /// <summary>
        /// Finds the BoatLandTrigger once, inactive objects included, and caches it; if none exists
        /// the call does nothing and the search repeats next time.
        /// </summary>
        public void LandTrigger(bool b)
        {
            if ( null == landTrigger )
            {
                landTrigger = FindObjectOfType<BoatLandTrigger>( true );
            }
            if ( null != landTrigger )
            {
                landTrigger.gameObject.SetActive( b );
            }
        }

        public LazySignal<GD_Step, bool> GDTimeLine;


        

        public void EnableTimeLine( GD_Step step )
        {
            GDTimeLine.Emit( step, true );
        }

        public void DisEnableTimeLine( GD_Step step )
        {
            GDTimeLine.Emit( step, false );
        }
        

        //获取引导的GuideTarget
        public static GameObject GetGuideTarget( GD_Step Step, string m = "" )
        {
            // m picks one of several targets for the same step, such as "aim", "input" or
            // "locker"; no match gives null.
            GuideTarget gdtr = GuideTarget.GetByGDStepMStep( Step, m );
            if ( null == gdtr )
            {
                return null;
            }

            return gdtr.gameObject;
        }


        /// <summary>
        /// Returns the toggled target, or null when none matches, so callers must check before
        /// using it.
        /// </summary>
        public static GameObject SetGuideTarget( GD_Step Step, bool b, string m = "" )
        {
            GameObject go = GetGuideTarget( Step, m );
            if ( null != go )
            {
                go.SetActive( b );
                return go.gameObject;
            }

            return null;
        }


        public GameObject EnableGuideTarget( GD_Step step, string m = "" )
        {
            return SetGuideTarget( step, true, m );
        }


        public GameObject DisEnableGuideTarget( GD_Step step, string m = "" )
        {
            return SetGuideTarget( step, false, m );
        }
        #endregion
        
        #region 碰触开关
        private BoatLandTrigger landTrigger;


        /// <summary>
        /// Keeps the building type of the last triggering UITrigger in dictionary order, so two
        /// active triggers report only one; None means none is active.
        /// </summary>
        public Building_Type GetCurTriggeringUI()
        {
            var dic = UITrigger.uiTriggerDic;
            Building_Type t = Building_Type.None;
            dic.ForEach( kv =>
            {
                if ( kv.Value.isTriggering )
                {
                    t = kv.Value.m_BuildingType;
                }
            } );
            return t;
        }

        public void CloseAllUITrigger()
        {
            UITrigger.uiTriggerDic.ForEach( kv => { kv.Value.EnableTrigger( false ); } );
        }

        public void OpenAllUITrigger()
        {
            UITrigger.uiTriggerDic.ForEach( kv => { kv.Value.EnableTrigger( true ); } );
        }


        public void OpenUITrigger( Building_Type t )
        {
            var dic = UITrigger.uiTriggerDic;
            if(dic.TryGetValue(t,out UITrigger trigger))
            {
                trigger.EnableTrigger(true);
            }
            
        }

        public void CloseUITrigger( Building_Type t )
        {
            var dic = UITrigger.uiTriggerDic;
            if(dic.TryGetValue(t,out UITrigger trigger))
            {
                trigger.EnableTrigger(false);
            }
        }
        #endregion
        #region 通用刷新
        /// <summary>
        /// The only place instance is set, so it must run before any property is used; it also
        /// calls Awake directly.
        /// </summary>
        public void Init()
        {
            instance = this;
            Awake();
            maskInput   = false;
            guideTip    = false;
            guideClick  = false;
            guideCamera = false;
            if ( playerData.GD_Over.value )
            {
                //完全结束 加载Main场景  ，防止加载ShipMove被挤到地图
                brivaRioController.IsOnBoat = false;
            }
            else
            {
                // While the guide is unfinished the player starts on the boat.
                brivaRioController.IsOnBoat = true;
            }
        }


        /// <summary>
        /// Applies the saved GD_Over value once at startup, so a finished guide clears its visuals
        /// without waiting for a change.
        /// </summary>
        private void Start()
        {
            HandleGDOver();
        }


        protected override void AddEvent()
        {
            base.AddEvent();
            playerData.GD_Over.OnValueChangedTrigger.Add( HandleGDOver, 1000 );
            playerData.GD_Step.OnValueChanged.Add( HandleGD_StepForOver );
        }


        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            playerData.GD_Over.OnValueChangedTrigger.Remove( HandleGDOver );
            playerData.GD_Step.OnValueChanged.Remove( HandleGD_StepForOver );
        }

        /// <summary>
        /// A false GD_Over leaves the current tip, line and mask untouched.
        /// </summary>
        void HandleGDOver()
        {
            if ( playerData.GD_Over.value )
            {
                GuideTip.Set( false );
                SetLine( null, null );
                SetLookAt();
                MaskInput.Set( false );
            }
        }

        /// <summary>
        /// Only S5_BoatWeapon reaching Over ends the whole guide.
        /// </summary>
        void HandleGD_StepForOver( GD_Step arg1, GD_State arg2 )
        {
            if ( arg1 == GD_Step.S5_BoatWeapon && arg2 == GD_State.Over )
            {
                playerData.GD_Over.Set( true );
            }
        }


        /// <summary>
        /// A finished guide reports false even if a step was left in Guiding; Wait or NotStep steps
        /// never count.
        /// </summary>
        public bool CheckGuiding()
        {
            if ( playerData.GD_Over.value )
            {
                return false;
            }
            foreach ( GD_Step step in Enum.GetValues( typeof(GD_Step) ) )
            {
                if ( playerData.GD_Step.Get( step ) == GD_State.Guiding )
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region 自定义属性


        public BindableProperty<bool> MaskInput = new BindableProperty<bool>(
            v =>
            {
                instance.maskInput = v;
            },
            () => instance.maskInput,
            () => true,
            () => false
           );

        public BindableProperty<bool> GuideClick = new BindableProperty<bool>(
            v =>
            {
                instance.guideClick = v;
            },
            () => instance.guideClick,
            () => true,
            () => false
           );

        public BindableProperty<bool> GuideTip = new BindableProperty<bool>(
            v =>
            {
                instance.guideTip = v;
            },
            () => instance.guideTip,
            () => true,
            () => false
           );

        string guideTipStr = "hello world";

        public BindableProperty<string> GuideTipStr = new BindableProperty<string>(
            v =>
            {
                instance.guideTipStr = v;
            },
            () => instance.guideTipStr,
            () => true,
            () => "" 
           );

        public BindableProperty<bool> GuideCamera = new BindableProperty<bool>( v =>
            {
                instance.guideCamera = v;
            },
            () => instance.guideCamera,
            () => true,
            () => false
           );

        public BindableProperty<Transform[]> GuideCameraTargets = new BindableProperty<Transform[]>( v =>
            {
                instance.guideCameraTargets = v;
            },
            () => instance.guideCameraTargets,
            () => true,
            () => null
           );

        /// <summary>
        /// Starts true; step one hides it while guiding and restores it on the first joystick
        /// touch.
        /// </summary>
        bool boatInfoActive = true;
        
        public BindableProperty<bool> BoatInfoActive = new BindableProperty<bool>( v =>
            {
                instance.boatInfoActive = v;
            },
            () =>instance.boatInfoActive,
            () => true,
            () => true
           );
        #endregion
        
    }
}
