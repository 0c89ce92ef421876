/*
 * Spawns decorative fish that loop through random routes around a circular pond. The spawner reads
 * the pond radius from the scene script and instantiates one fish per prefab. Each fish gets
 * waypoints spread evenly by angle around the centre, at random radii and depths. A fish tweens
 * along a closed Catmull-Rom path at constant speed. When the tween completes, it asks its spawner
 * for fresh waypoints and starts again, so the spawner must stay alive as long as its fish.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DORLABEX.Util;

namespace FishIdle.Game
{
    /// <summary>
    /// 游环境鱼
    /// </summary>
    public class EnvFish : MonoBehaviour
    {
        public struct Info
        {
            /// 移动速度
            public float moveSpeed;

            /// 初始坐标
            public Vector3 initialPosition;

            /// 初始朝向
            public Quaternion initialRotation;

            /// <summary>
            /// 移动路线点
            /// </summary>
            public Vector3[] wayPoints;
        }

        private EnvFishSpawner spawner;
        private EnvFish.Info info;
        private TweenerCore<Vector3, DG.Tweening.Plugins.Core.PathCore.Path,DG.Tweening.Plugins.Options.PathOptions> tweenerCore;

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialize(EnvFishSpawner spawner, EnvFish.Info info)
        {
            this.spawner = spawner;
            this.info = info;
            // The fish starts at the first waypoint, so wayPoints must be non-empty.
            transform.position = info.wayPoints[0];
            transform.rotation = info.initialRotation;
            MoveStart();
        }

        /// <summary>
        /// 开始移动
        /// </summary>
        private void MoveStart()
        {
            // Any running tween is killed first, so two paths never drive the same transform.
            MoveStop();
            // With speed-based timing the second argument is a speed in units per second rather
            // than a duration, so longer routes take longer to swim.
            tweenerCore = transform.DOPath(info.wayPoints, info.moveSpeed, PathType.CatmullRom, DG.Tweening.PathMode.Full3D)
                .SetEase(Ease.Linear)
                .SetSpeedBased(true);
            // Closing the path adds a segment back to the first waypoint. The fish faces along the
            // path with its X rotation axis locked, which keeps it from pitching.
            tweenerCore.plugOptions.isClosedPath = true;
            tweenerCore.plugOptions.lockRotationAxis = AxisConstraint.X;
            tweenerCore.plugOptions.orientType = DG.Tweening.Plugins.Options.OrientType.ToPath;
            tweenerCore.plugOptions.lookAhead = 0.01f;
            tweenerCore.onComplete = MoveComplate;
        }

        /// <summary>
        /// 结束移动
        /// </summary>
        private void MoveComplate()
        {
            // The field is cleared before MoveStart, so MoveStart's MoveStop call does not kill
            // the tween that is just finishing.
            tweenerCore = null;
            info.wayPoints = spawner.GetRandomWayPoints();
            MoveStart();
        }

        /// <summary>
        /// 停止移动
        /// </summary>
        private void MoveStop()
        {
            if (tweenerCore != null)
            {
                tweenerCore.Kill();
                tweenerCore = null;
            }
        }
    }

    /// <summary>
    /// 环境鱼产生器
    /// </summary>
    public class EnvFishSpawner : MonoBehaviour
    {
        [Header("预制体列表")] public System.Collections.Generic.List<GameObject> fishPrefabs;
        [Header("鱼移动速度")] public float moveSpeed = 10;
        [Header("路线点数量")] public int wayPointsCount = 8;
        [Header("最小深度")] public float minDepth = -1;
        [Header("最大深度")] public float maxDepth = -3;
        [Header("最小半径")] public float minRadius = 3;
        /// <summary>
        /// Set from the scene's fish move environment in Initialize; it is the upper bound for
        /// random radii.
        /// </summary>
        private float fishPondRadius;
        /// <summary>
        /// These are scratch values that every point or rotation request overwrites.
        /// </summary>
        private float randomAngle;
        private float randomRadius;
        private int col;
        private int row;
        private System.Collections.Generic.List<EnvFish> envFishs;
        private MainScene _mainScene;

        void Start()
        {
            Initialize();
        }

        EnvFish.Info GetFishInfo()
        {
            return new EnvFish.Info
            {
                moveSpeed = moveSpeed,
                initialPosition = GetRandomOneWayPoint(),
                initialRotation = GetRandomRotation(),
                wayPoints = GetRandomWayPoints(),
            };
        }

        EnvFish CreateOneFish(GameObject prefab, EnvFish.Info info)
        {
            var go = Instantiate(prefab, transform);
            var fish = go.AddComponent<EnvFish>();
            fish.Initialize(this, info);
            return fish;
        }

        public void Initialize()
        {
            // Requires a MainScene script to be registered under this object's scene name; its
            // fishMoveEnv must be set before Start runs.
            _mainScene = DORLABEX.View.SceneScriptBase.GetSceneScript(gameObject.scene.name) as MainScene;
            fishPondRadius = _mainScene.fishMoveEnv.radius;
            randomAngle = 0;
            randomRadius = 0;
            envFishs = new System.Collections.Generic.List<EnvFish>();
            // One fish is created per prefab entry, so an empty list spawns none.
            for (int i = 0; i < fishPrefabs.Count; i++)
            {
                var fish = CreateOneFish(fishPrefabs[i], GetFishInfo());
                envFishs.Add(fish);
            }
        }

        /// <summary>
        /// 随机获取一个朝向
        /// </summary>
        public Quaternion GetRandomRotation()
        {
            randomAngle = Random.Range(0f, 360f);
            // Rotates about the world up axis only, so fish start level.
            return Quaternion.AngleAxis(randomAngle, Vector3.up) * Quaternion.identity;
        }

        /// <summary>
        /// 随机获取鱼塘里的的一个点
        /// </summary>
        public Vector3 GetRandomOneWayPoint()
        {
            var point = Vector3.zero;
            randomAngle = Random.Range(0f, 360f);
            randomRadius = Random.Range(minRadius, fishPondRadius);
            point.x = Mathf.Cos(randomAngle) * randomRadius;
            point.z = Mathf.Sin(randomAngle) * randomRadius;
            point.y = Random.Range(minDepth, maxDepth);
            return point;
        }

        /// <summary>
        /// Places the point at index * 360 / wayPointsCount degrees. With 8 points, index 3 sits at
        /// 135 degrees. The radius is random between minRadius and the pond radius, and the depth
        /// is random between the two depth fields.
        /// </summary>
        public Vector3 GetRandomOneWayPoint(int index)
        {
            var point = Vector3.zero;
            randomAngle = 360f / wayPointsCount * index;
            randomRadius = Random.Range(minRadius, fishPondRadius);
            point.x = Mathf.Cos(randomAngle * Mathf.Deg2Rad) * randomRadius;
            point.z = Mathf.Sin(randomAngle * Mathf.Deg2Rad) * randomRadius;
            point.y = Random.Range(minDepth, maxDepth);
            return point;
        }


        /// <summary>
        /// 获取鱼塘的一些打散的随机点
        /// </summary>
        public Vector3[] GetRandomWayPoints()
        {
            // Points are generated in increasing angle order, so the closed path circles the
            // centre once. A wayPointsCount of zero gives an empty array.
            var list = new Vector3[wayPointsCount];
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = GetRandomOneWayPoint(i);
            }

            return list;
        }
    }
}
