/*
 * Controls the visible part of a fish: animator speed and triggers, random scale, collider mode,
 * and the death sequence that carries the fish onto the boat. InitGamePlay sets up a swimming
 * fish, while InitDeathAboard sets up a copy used only for the death effect. BeforeReturned clears
 * per-use state when the view is put back. On death, PlayDeathAnimation hides this view and takes
 * another view of the same prefab from the game loop. That copy is moved, dropped into the boat
 * cabin and shrunk, and is then handed back through ReclaimFishView. Quad-mode fish skip every
 * animator call.
 */
using UnityEngine;
using DG.Tweening;
using DORLABEX;
using DORLABEX.Math;
using DORLABEX.Util;
using FishIdle.Game;
using DORLABEX.UnityExtensions;
using DL.UnityExtensions;
using DORLABEX.Tweening;

namespace FishIdle.Game
{
    public sealed class FishView : MonoBehaviour
    {
        public FishEntity entity;
        public Transform trfFish;
        public Collider fishCollider;
        [Header("出水特效")]
        public GameObject outwaterEffectPrefab;
        public bool quadMode;
        [DORLABEX.Util.Aka("配置id","#00FF00")]
        public int fishConfId;
        public Animator animator { get { return _animator; } }
        [SerializeField] private Animator _animator;

        public string currAnimTrigger { get { return _currTrigger; } }

        private string _currTrigger;

        [HideInInspector]
        public int prefabID;

        //动画是否播放完成-for 死亡动画
        public bool deathAnimationComplete;

        /// <summary>
        /// Resets a view for live gameplay. The collider stays solid, the animator runs at normal
        /// speed, and the scale is drawn again.
        /// </summary>
        public void InitGamePlay()
        {
            deathAnimationComplete = false;
            fishCollider.isTrigger = false;
            if (trfFish == null)
            {
                trfFish = transform;
            }
            // When no Animator is assigned, the first one among the children is used. Later calls
            // reuse it.
            if (_animator == null)
            {
                _animator = GetComponentInChildren<Animator>();
            }
            if (!quadMode)
            {
                _animator.speed = 1.0f;
            }
            trfFish.localScale = Vector3.one * GetRandomScale();
        }

        /// <summary>
        /// Prepares a view for the death effect. Its collider becomes a trigger so it no longer
        /// blocks anything, and the animator runs at 4.6 times normal speed.
        /// </summary>
        public void InitDeathAboard()
        {
            if (trfFish == null)
            {
                trfFish = transform;
            }
            if (_animator == null)
            {
                _animator = GetComponentInChildren<Animator>();
            }
            trfFish.localScale = Vector3.one * GetRandomScale();
            fishCollider.isTrigger = true;
            if (!quadMode)
            {
                _animator.speed = 4.6f;
            }
        }

        /// <summary>
        /// Uses the entity's debug config when an entity is attached, and otherwise loads the
        /// config from the main scene. Random.Range for floats includes both ends, e.g. a range of
        /// 0.8 to 1.2 can return any value between them.
        /// </summary>
        public float GetRandomScale()
        {
            DebugConf debugConf;
            if (entity == null)
            {
                debugConf = MBSingleton<DataManager>.Instance.mainScene.mgrSo.totalConfSO.LoadConf<DebugConf>();
            }
            else
            {
                debugConf = entity.gameLoop.debugConf;
            }
            return Random.Range(debugConf.fishMinScale, debugConf.fishMaxScale);
        }

        /// <summary>
        /// Clears the entity link and any pending trigger so that the next use of this view starts
        /// from a clean state.
        /// </summary>
        public void BeforeReturned()
        {
            deathAnimationComplete = false;
            entity = null;
            if (!quadMode)
            {
                _animator.speed = 1.0f;
            }
            fishCollider.isTrigger = true;
            if (!quadMode && !string.IsNullOrEmpty(_currTrigger))
            {
                _animator.ResetTrigger(_currTrigger);
                _currTrigger = null;
            }
        }

        public void SetAnimTrigger(string triggerName)
        {
            if (quadMode)
            {
                return;
            }
            if(_animator == null)
            {
                return;
            }
            // The previous trigger is reset first, because an Animator trigger stays set until a
            // transition consumes it and could otherwise fire later.
            if (!string.IsNullOrEmpty(_currTrigger))
            {
                _animator.ResetTrigger(_currTrigger);
                _currTrigger = null;
            }
            _currTrigger = triggerName;
            _animator.SetTrigger(triggerName);
        }

        public void SetAnimSpeed(float newSpeed)
        {
            if (null != _animator)
            {
                _animator.speed = newSpeed;
            }
        }

        //攻击鱼(仅限实体对象上的View.脚本调用)
        public void TakeDamage(HugeNum dmg)
        {
            if (entity != null)
            {
                entity.TakeDamage(dmg);
            }
        }

        //实体死亡判定,提前结束做效果表现
        public void RemoveCollider()
        {
            // Only the first Collider on this GameObject is removed, and Unity destroys it at the
            // end of the frame.
            Collider collider;
            if (TryGetComponent(out collider))
            {
                Destroy(collider);
            }
        }

       
        #region ========死亡表现==========
        /// <summary>
        /// Requires entity to be set, because the effect copy, its prefab and the game loop are all
        /// reached through it.
        /// </summary>
        public void PlayDeathAnimation()
        {
            //前置
            fishCollider.isTrigger = true;
            gameObject.SetActive(false);

            // The effect copy is a separate pooled view of the same prefab, detached from any
            // parent and set up for the death effect.
            FishView fishEffectView = entity.gameLoop.GetOrCreateFishView(this.prefabID, GameUtility.GetFishViewPrefab(entity.fishInfo));
            fishEffectView.transform.SetParent(null, false);
            fishEffectView.InitDeathAboard();

            GameObject fishEffectTemp = fishEffectView.gameObject;
            Transform trfFishEffect = fishEffectTemp.transform;
            trfFishEffect.SetPositionAndRotation(trfFish.position, trfFish.rotation);
            DebugConf _debugConf = MBSingleton<DataManager>.Instance.debugConf;
            var originRotation = trfFishEffect.rotation.eulerAngles;


            // Every tween below is passed through Track on an AutokillDOTweens component on the
            // effect object.
            var autokill = trfFishEffect.GetOrAddComponent<AutokillDOTweens>();
            autokill.Track(trfFishEffect.DOBlendableRotateBy(new Vector3(originRotation.x, originRotation.y, 90f), 0.7f));
            
            // The game loop is captured into a local before the tweens start, so the callbacks do
            // not read entity later.
            GameLoop gameLoop = entity.gameLoop;
            var sequence = DOTween.Sequence();
            // The sequence sinks or raises the copy to y = 0 over floatTime. It then waits
            // stunTime before running the boat part.
            sequence.Append(autokill.Track(trfFishEffect.DOMoveY(0, _debugConf.floatTime).SetEase(Ease.Flash)));
            sequence.Append(autokill.Track(DOVirtual.DelayedCall(_debugConf.stunTime, () =>
            {
                Vector3 scale = trfFishEffect.localScale;
                Vector3 originEuler = trfFishEffect.rotation.eulerAngles;

                var cabin = MBSingleton<DataManager>.Instance._sysBox.mainScene.boatCtr.cabin;
                // The copy is reparented to the cabin while keeping its world pose, so the local
                // jump to zero ends at the cabin origin.
                trfFishEffect.SetParent(cabin, true);
                PlayOutwaterEffect();

                var sequenceOnBoat = autokill.Track(trfFishEffect.DOLocalJump(Vector3.zero, 10f, 1, _debugConf.jumpTime)).SetEase(Ease.Linear);
                sequenceOnBoat.onComplete = () =>
                {
                    GlobalEvent.onFishAboard.Emit();

                    var audio = MBSingleton<DataManager>.Instance;
                    audio._sysBox.audioMgr.Play(AudioType.handFish);
                };
                //落地缩小
                autokill.Track(trfFishEffect.DOLocalRotate(new Vector3(0f, originEuler.y, originEuler.z), 0.3f));
                // The copy shrinks to 20% of its scale over 0.8 s. When that finishes, this view's
                // deathAnimationComplete is set and the copy is returned to the game loop.
                autokill.Track(trfFishEffect.DOScale(scale * 0.20f, 0.8f)).SetEase(DataManager.Instance.debugConf.jumpCurve).onComplete += () =>
                {
                    //死亡动画执行完成
                    deathAnimationComplete = true;
                    gameLoop.ReclaimFishView(fishEffectView);
                };
            })));
            autokill.Track(sequence);
        }

        public void PlayOutwaterEffect()
        {
            Vector3 pos = trfFish.position;
            Vector3 position = new Vector3(pos.x, pos.y, pos.z);
            // The particle cache is keyed by the effect prefab's ParticleSystem.
            // LookRotation(Vector3.up) points the effect's forward axis upward.
            ParticleSystem component = outwaterEffectPrefab.GetComponent<ParticleSystem>();
            bool created;
            var cache = entity.gameLoop.GetParticleCache(component, out created);
            cache.GetOrCreate(position, Quaternion.LookRotation(Vector3.up));
        }
        #endregion
    }
}
