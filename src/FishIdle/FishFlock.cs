using UnityEngine;
using TargetType = FishIdle.CinemachineCtr.TargetType;
using UnityEngine.Serialization;

namespace FishIdle
{
    /// <summary>
    /// Controls a fish school centre and the ring-shaped area around it. Init must run before
    /// ManagedUpdate: it builds the weighted idle/move/escape state machine, fetches Detection and
    /// caches squared ring radii. Member fish use GetRandomPosition for spawn and wander targets,
    /// and report arrivals and departures through the count methods. GetIsFull compares that count
    /// with totalFishCount. Gizmos draw the inner and outer radii as flat red rings in the editor.
    /// </summary>
    public class FishFlock : MonoBehaviour
    {
        //鱼群索引 v2增
        public int index;
        
        [Header("状态行为")]
        [Tooltip("鱼群初始化状态ID")] public FishFlockStateId initialStateId;

        [HideInInspector] public FishFlockStateMachine stateMachine;

        [HideInInspector,FormerlySerializedAs("fishPond")] public FishMananger fishMananger;
        [HideInInspector] public FishFlockConf conf;//鱼群配置
        [HideInInspector] public Detection detection;

        /// <summary>
        /// Cached squares, so callers can compare against sqrMagnitude without a square root.
        /// </summary>
        [HideInInspector] public float sqrInnerRange;//鱼群内平衡区范围的平方
        [HideInInspector] public float sqrOuterRange;//鱼群外平衡区范围的平方

        public int totalFishCount;//总数量
        /// <summary>
        /// Starts at 0 in Init and changes only through the Add, Sub and Set methods.
        /// </summary>
        private int currentFishCount;//当前鱼的数量
        private Vector3 newPosition;//鱼的新位置

        private const float GIZMO_DISK_THICKNESS = 0.01f;

        public void ManagedUpdate()
        {
            stateMachine.Update();
            detection.Detecting();
        }

        //初始化状态机
        public void Init(FishFlockConf flockConf, FishMananger fishMananger)
        {
            conf = flockConf;
            this.fishMananger = fishMananger;

            // Only idle and move carry weights, so random changes choose between them; escape is
            // entered through TryCheckAndChangeSpecialState.
            stateMachine = new FishFlockStateMachine(this);

            stateMachine.RegisterState(new FishFlockStateIdle(), conf.idleWeight);
            stateMachine.RegisterState(new FishFlockStateMove(), conf.moveWeight);
            stateMachine.RegisterState(new FishFlockStateEscape());

            stateMachine.ChangeState(initialStateId);

            // Detection is fetched here rather than in Awake, so ManagedUpdate relies on Init
            // having run.
            detection = GetComponent<Detection>();
            detection.SetDetectDistance(conf.seeDistance);
            detection.SetDetectTargetType(TargetType.Boat);

            sqrInnerRange = conf.innerRange * conf.innerRange;
            sqrOuterRange = conf.outerRange * conf.outerRange;
            currentFishCount = 0;
        }

        public int RandomTotalFishCount()
        {
            // The integer Range excludes its maximum, so the +1 makes it inclusive: a min of 3 and
            // a max of 5 gives 3, 4 or 5.
            return Random.Range(conf.minFishCount, conf.maxFishCount + 1);
        }

        //鱼群中心位置的平面图加高度，鱼位置比如是 (0,0,0),
        public Vector3 GetRandomPosition()
        {
            float innerRange = conf.innerRange;
            float outerRange = conf.outerRange;

            // A unit direction scaled by a radius between the inner and outer ranges, so points
            // fall in an annulus. With inner 2 and outer 5 the horizontal offset is 2 to 5 units.
            Vector2 xz = Random.insideUnitCircle.normalized * Random.Range(innerRange, outerRange);        
            float x = xz.x + transform.position.x;                                                              
            // Depth bounds are applied here as offsets from the flock's own height.
            float y = Random.Range(conf.deeperRange, conf.uperRange) + transform.position.y;
            float z = xz.y + transform.position.z;

            return new Vector3(x, y, z);
        }

        public void AddCuurentFishCount(int count)
        {
            currentFishCount += count;
        }

        public void SubCuurentFishCount(int count)
        {
            int temp = currentFishCount - count;
            // Floored at zero: a count of 1 minus 3 gives 0.
            currentFishCount = Mathf.Max(0, temp);
        }

        public void SetCurrentFishCount(int count)
        {
            currentFishCount = count;
        }

        public int GetCurrentFishCount()
        {
            return currentFishCount;
        }

        public bool GetIsFull()
        {
            return currentFishCount >= totalFishCount;
        }

        //是否看到目标
        public bool IsSeeTarget()
        {
            if (null == detection.detectTarget)
            {
                return false;
            }

            return true;
        }

        public void Move(Vector3 forward, float moveSpeed)
        {
            newPosition = transform.position + forward * moveSpeed * Time.deltaTime;
            // Keeps the school at a fixed height and moves only horizontally.
            newPosition.y = transform.position.y;

            transform.position = newPosition;
        }

        public bool TryCheckAndChangeSpecialState()
        {
            if (IsSeeTarget() && conf.warningEscapeWeight > 0)
            {
                stateMachine.ChangeState(FishFlockStateId.WarningEscape);
                return true;
            }
            return false;
        }

        //绘制鱼群范围
        void OnDrawGizmosSelected()
        {
            if (null != conf)
            {
                DrawWireDisk(transform.position, conf.innerRange, Color.red);
                DrawWireDisk(transform.position, conf.outerRange, Color.red);
            }
        }

        //绘制圆盘
        public void DrawGizmoDisk(Transform t, float radius)
        {
            var oldMatrix = Gizmos.matrix;
            Gizmos.color = new Color(0.2f, 0.2f, 0.2f, 0.5f);
            // Squashing the sphere's y scale to 0.01 turns it into a thin disk. The old matrix is
            // restored afterwards so later gizmos are unaffected.
            Gizmos.matrix = Matrix4x4.TRS(t.position, t.rotation, new Vector3(1.0f, GIZMO_DISK_THICKNESS, 1.0f));
            Gizmos.DrawSphere(Vector3.zero, radius);
            Gizmos.matrix = oldMatrix;
        }

        //绘制线框圆盘
        public void DrawWireDisk(Vector3 position, float radius, Color color)
        {
            Color oldColor = Gizmos.color;
            Gizmos.color = color;

            Matrix4x4 oldMatrix = Gizmos.matrix;
            // A flattened wire sphere draws as a ring, unrotated at the given position.
            Gizmos.matrix = Matrix4x4.TRS(position, Quaternion.identity, new Vector3(1.0f, GIZMO_DISK_THICKNESS, 1.0f));
            Gizmos.DrawWireSphere(Vector3.zero, radius);
            Gizmos.matrix = oldMatrix;

            Gizmos.color = oldColor;
        }
    }
}
