/*
 * Runs one fish-hold board that hangs behind the boat on a CharacterJoint and shows its share of
 * the catch on a 3D progress bar. FishBoardManager takes a board from the pool and calls Init,
 * which places it and wires its joint, then registers it with the manager. After that the manager
 * sets its fill through SetFillRate. Disable does the reverse: it unregisters the board, detaches
 * the joint, plays the lowering tween and returns the object to the pool 1.5 seconds later.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using DORLABEX.EventDispacher;
using DORLABEX.Math;
using DL.Res;
using DL.Singleton;
using DL.Sound;
using DL.UnityExtensions;
using static AIMove;

namespace FishIdle
{
    public class FishBoard : MonoBehaviour
    {
        public ProgressBar3D bar3D;
        public Transform m_BoardGroup;
        private bool _forceFull = false;
        private int _currentFishCount;
        private FishBoardManager _boardManager;
        private CharacterJoint _joint;
        public List<GameObject> DeadFishList { get; set; } = new List<GameObject>();
        /// <summary>
        /// Boards are pooled, so Init runs again on reuse. The joint's original connectedAnchor is
        /// captured only on the first Init and is restored later for chained boards.
        /// </summary>
        private bool firstInitBoard = true;
        private Vector3 connectedAnchor;

        public void Init(FishBoardManager mgr,Transform follow,Transform parentTrans,bool isChild,float dis)
        {
            if (mgr == null)
            {
                ExtentionFun.CLog(name + "找不到鱼板管理对象实例");
                return;
            }
            if(bar3D == null)
            {
                bar3D = GetComponentInChildren<ProgressBar3D>();
            }
            bar3D.barGos.ForEach(g =>
            {
                // Each bar object shows exactly one child, picked at random: all children are
                // hidden, then the child at a random index in [0, childCount) is enabled.
                int index = UnityEngine.Random.Range(0, g.transform.childCount);
                MonoBase.SetChildActive(g, false);
                g.transform.GetChild(index).gameObject.SetActive(true);
            });
            m_BoardGroup = transform.Find("BoardGroup");
            _joint = GetComponent<CharacterJoint>();
            DOTween.Restart(m_BoardGroup.gameObject, "FishBoard_Up");
            _boardManager = mgr;
            transform.SetParent(parentTrans);
            transform.rotation = follow.rotation;//鱼板与父对象一致旋转
            // Places the board behind the followed object, m_Offset units along its negative
            // forward axis.
            transform.position = follow.transform.position + follow.transform.forward * -DataManager.Instance.debugConf.m_Offset;
            _joint.connectedBody = follow.GetComponent<Rigidbody>();
            if(firstInitBoard)
            {
                firstInitBoard = false;
                connectedAnchor = _joint.connectedAnchor;
            }
            // The first board (isChild false) hangs from the boat: its anchor z becomes -dis with
            // auto-configuration off, and x and y are kept. A chained board gets back the captured
            // anchor and auto-configuration.
            if (!isChild)
            {
                var connectBodyAnchor = _joint.connectedAnchor;
                _joint.autoConfigureConnectedAnchor = false;
                _joint.connectedAnchor = new Vector3(connectBodyAnchor.x, connectBodyAnchor.y, -dis);
                ExtentionFun.CLog("设置船连接点" + _joint.connectedAnchor.ToString());
            }
            else
            {
                _joint.connectedAnchor = connectedAnchor;
                _joint.autoConfigureConnectedAnchor = true;
                ExtentionFun.CLog("设置船连接点" + _joint.connectedAnchor.ToString());
            }
            // Registration comes last, so the manager's CurrentBoard still points at the previous
            // board while this one is being set up.
            Active();//激活显示
        }
        /// <summary>
        /// 0-1
        /// </summary>
        /// <param name="rate"></param>
        public void SetFillRate(float rate)
        {
            bar3D.RefreshBarByFloat(rate);
        }

        public void SetJointConnect(float distance)
        {
            var connectBodyAnchor = _joint.connectedAnchor;
            _joint.autoConfigureConnectedAnchor = false;
            _joint.connectedAnchor = new Vector3(connectBodyAnchor.x, connectBodyAnchor.y, -distance);
            // The same z is written again one second later, keeping whatever x and y the anchor
            // has at that moment.
            var t = DOVirtual.DelayedCall(1f, () =>
            {
                
                var newBodyAnchor = _joint.connectedAnchor;
                _joint.autoConfigureConnectedAnchor = false;
                _joint.connectedAnchor = new Vector3(newBodyAnchor.x, newBodyAnchor.y, -distance);
                ExtentionFun.CLog("设置船连接点" + _joint.connectedAnchor.ToString());
            });
            gameObject.GetOrAddComponent<AutokillDOTweens>().Track(t);
        }

        private void Active()
        {
            bar3D.RefreshBarByFloat(0);
            _boardManager.AddBoard(this);//注册到鱼板管理对象
        }
        public void Disable()
        {
            // The board unregisters before the delayed pool push, so the manager's count drops at
            // once and Refresh's removal loop sees the shorter list.
            _boardManager.RemoveBoard(this);//从鱼板管理对象注销
            _joint.connectedBody = null;
            DOTween.Restart(m_BoardGroup.gameObject, "FishBoard_Down");
            DOVirtual.DelayedCall(1.5f, () => {
                if (null != gameObject)
                {
                    DOTween.Rewind(m_BoardGroup.gameObject);
                    MonoPool.Push(gameObject);
                }
            });
        }

        /// <summary>
        /// Maps a fish name to 0, 1 or 2; any unknown name falls back to 0, the same as GreenFish.
        /// </summary>
        private int GetFishIndex(string fishName) {
            switch (fishName) {
                case "GreenFish":
                    return 0;
                case "RedFish":
                    return 1;
                case "BigFish":
                    return 2;
                default:
                    return 0;
            }
        }
    }
}
