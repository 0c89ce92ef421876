/*
 * Trigger volume that opens a building's UI when the player's touch ends inside it and closes it
 * when the player leaves. Each instance registers itself in a static lookup by building type on
 * Awake and drops that type's entry on destroy. Simple buildings map to a named panel. The three
 * workshops instead open the shared workshop view with their index when unlocked, or raise the
 * lock tip while still locked.
 */
using System;
using System.Collections.Generic;
using DORLABEX.UI;
using UnityEngine;

namespace FishIdle
{
    [RequireComponent(typeof(SphereCollider))]
    public class UITrigger : TriggerEventBase
    {
        /// <summary>
        /// Static and shared by all instances. The last instance awakened for a type owns the
        /// entry, and OnDestroy removes the entry for its own type whichever instance currently
        /// holds it.
        /// </summary>
        public static Dictionary< Building_Type, UITrigger > uiTriggerDic = new Dictionary< Building_Type, UITrigger >();
        public Building_Type m_BuildingType;

        protected override void Awake()
        {
            base.Awake();
            uiTriggerDic[m_BuildingType] = this;
        }

        protected void OnDestroy()
        {
            if( uiTriggerDic.ContainsKey( m_BuildingType ) )
            {
                uiTriggerDic.Remove( m_BuildingType );
            }
        }

        public override void OnTriggerTouchUpAction( Collider other )
        {
            base.OnTriggerTouchUpAction( other );
            OpenView();
        }

        /// <summary>
        /// Panel names are collected in the switch and opened once at the end. Workshop cases open
        /// their view directly and leave viewName empty, so nothing more is opened for them. None
        /// opens nothing, and any unlisted type throws ArgumentOutOfRangeException.
        /// </summary>
        private void OpenView()
        {
            string viewName = "";
            switch( m_BuildingType )
            {
                case Building_Type.PondCtrRoom:
                    viewName = "UIHouse_V";
                    break;

                case Building_Type.Skin:
                    viewName = "UISkin_V";
                    break;

                case Building_Type.BoatWeapon:
                    viewName = "UIBoatWeapon_V";
                    break;

                case Building_Type.Factory:
                    viewName = "UIFactory_V";
                    break;

                case Building_Type.FreighterStation:
                    viewName = "UIFreighter_V";
                    break;
                case Building_Type.WorkShop1:
                {
                    const int wsIndex = 1;
                    // An unlocked workshop opens the view with ws_id set to its index. Otherwise
                    // the tip is raised only when the stored state is exactly Lock, so other
                    // not-yet-unlocked states show nothing.
                    if( DataManager.Instance.CheckWSUnlock( wsIndex ) )
                    {
                        MainScene.OpenUI< DORLABEX.UI.UIWorkShop_V, int >( "ws_id", wsIndex);
                    }
                    else
                    {
                        if( DataManager.Instance.playerData.WS_States.Get( wsIndex )  == WSState.Lock)
                        {
                            GlobalEvent.WSLockTipTrigger.Emit( wsIndex, true );
                        }
                    }
                    break;
                }
                case Building_Type.WorkShop2:
                {
                    const int wsIndex = 2;
                    if( DataManager.Instance.CheckWSUnlock( wsIndex ) )
                    {
                        MainScene.OpenUI< DORLABEX.UI.UIWorkShop_V, int >( "ws_id", wsIndex);
                    }
                    else
                    {
                        if( DataManager.Instance.playerData.WS_States.Get( wsIndex ) == WSState.Lock )
                        {
                            GlobalEvent.WSLockTipTrigger.Emit( wsIndex, true );
                        }
                    }
                }
                    break;
                case Building_Type.WorkShop3:
                {
                    const int wsIndex = 3;
                    if( DataManager.Instance.CheckWSUnlock( wsIndex ) )
                    {
                        MainScene.OpenUI< DORLABEX.UI.UIWorkShop_V, int >( "ws_id", wsIndex);
                    }
                    else
                    {
                        if( DataManager.Instance.playerData.WS_States.Get( wsIndex )  == WSState.Lock)
                        {
                            GlobalEvent.WSLockTipTrigger.Emit( wsIndex, true );
                        }
                    }
                }
                    break;
                case Building_Type.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            if( !string.IsNullOrEmpty( viewName ) )
            {
                MainScene.OpenPanel( viewName );
            }
        }

        /// <summary>
        /// Mirrors OpenView by closing the same panel names. Every workshop closes the workshop
        /// view and hides its lock tip, whether or not it was unlocked.
        /// </summary>
        public override void OnTriggerExitAction( Collider other )
        {
            base.OnTriggerExitAction( other );
            string viewName = "";
            switch( m_BuildingType )
            {
                case Building_Type.PondCtrRoom:
                    viewName = "UIHouse_V";
                    break;

                case Building_Type.Skin:
                    viewName = "UISkin_V";
                    break;

                case Building_Type.BoatWeapon:
                    viewName = "UIBoatWeapon_V";
                    break;

                case Building_Type.Factory:
                    viewName = "UIFactory_V";
                    break;

                case Building_Type.FreighterStation:
                    viewName = "UIFreighter_V";
                    break;

                case Building_Type.WorkShop1:
                {
                    const int wsIndex = 1;
                    MainScene.ClosePanel< DORLABEX.UI.UIWorkShop_V >();
                    GlobalEvent.WSLockTipTrigger.Emit( wsIndex, false );
                }
                    break;

                case Building_Type.WorkShop2:
                {
                    const int wsIndex = 2;
                    MainScene.ClosePanel< DORLABEX.UI.UIWorkShop_V >();
                    GlobalEvent.WSLockTipTrigger.Emit( wsIndex, false );
                }
                    break;

                case Building_Type.WorkShop3:
                {
                    const int wsIndex = 3;
                    MainScene.ClosePanel< DORLABEX.UI.UIWorkShop_V >();
                    GlobalEvent.WSLockTipTrigger.Emit( wsIndex, false );
                }
                    break;

                case Building_Type.None:
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            if( !string.IsNullOrEmpty( viewName ) )
            {
                MainScene.ClosePanel( viewName );
            }
        }

        public  override void EnableTrigger(bool b)
        {
            // Acts only on an actual change, so repeated calls with the current state neither call
            // the base nor toggle the object again.
            if( b != gameObject.activeSelf )
            {
                base.EnableTrigger(b);
                gameObject.SetActive(b);
            }

        }

        /// <summary>
        /// Left empty so that this trigger draws no gizmos in place of the base drawing.
        /// </summary>
        protected override void OnDrawGizmos()
        {
        }
    }
}
