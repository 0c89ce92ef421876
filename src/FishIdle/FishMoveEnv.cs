/*
 * Describes the circular fishing ground around this transform and a square grid laid over it. The
 * grid is centred on the transform, has cells of gridSize and uses a row-major char array to mark
 * obstacle cells. Its methods convert between world positions, column/row pairs and flat indices
 * (row * gridCols + col), and they clamp coordinates and regions to the grid. LazyInit caches the
 * derived values once and Awake calls it, so later moves of the transform are not seen. Start also
 * rings the ground with invisible sphere colliders just outside the radius.
 */
using UnityEngine;
using DORLABEX.Logging;

namespace FishIdle
{
    public class FishMoveEnv : MonoBehaviour
    {
        [Header("渔场半径")]
        public float radius = 200;
        /// <summary>
        /// 渔场半径的平方
        /// </summary>
        [System.NonSerialized()][HideInInspector()]
        public float sqrRadius;
        [Header("渔场网格尺寸")]
        public float gridSize = 8;
        /// <summary>
        /// 网格行数
        /// </summary>
        public int gridRows = 100;
        /// <summary>
        /// 网格列数
        /// </summary>
        public int gridCols = 100;
        /// <summary>
        /// 地形网格：'x'=障碍，禁止SpawnFish
        /// </summary>
        [Header("地形网格：'x'=障碍，禁止SpawnFish")]
        [HideInInspector()]
        public char[] grids;

        /// <summary>
        /// Number of cells, gridRows * gridCols (10000 with the defaults), set in Awake; valid
        /// indices are below it.
        /// </summary>
        public int maxGridIndex;

        public LayerMask m_LayerMask;

        bool _inited;
        Vector3 _gridOffset;
        Vector2 _totalSize;
        Vector3 _position;
        float _halfGridSize;
        /// <summary>
        /// 渲染用：判断是否为障碍网格
        /// </summary>
        /// <returns>The grid block.</returns>
        public bool IsGridBlocked(int col, int row)
        {
            // Anything outside the grid counts as blocked, so callers may pass unclamped
            // coordinates. The array is read only after the bounds checks pass.
            return (col < 0 || col >= gridCols || row < 0 || row >= gridRows
                 || grids[row * gridCols + col] == 'x');
        }
        public bool IsOutRange(Vector3 position)
        {
            if (!_inited)
            {
                LazyInit();
            }
            // Only horizontal distance counts: y is dropped, and the squared length is compared
            // with sqrRadius so no square root is needed.
            Vector3 direct = position - _position;
            direct.y = 0;
            return direct.sqrMagnitude > sqrRadius;
        }
        /// <summary>
        /// 根据网格索引获取网格中心点
        /// </summary>
        /// <returns>The grid center.</returns>
        /// <param name="index">Index.</param>
        public Vector3 GetGridCenter(int index)
        {
            // Turns a flat index into column and row: with 100 columns, index 205 is col 5, row 2.
            int col = index % gridCols;
            int row = (index / gridCols);
            return GetGridCenter(col, row);
        }
        /// <summary>
        /// 根据网格行列获取网格中心点
        /// </summary>
        /// <returns>The grid center.</returns>
        /// <param name="col">Col.</param>
        /// <param name="row">Row.</param>
        public Vector3 GetGridCenter(int col, int row)
        {
            if (!_inited)
            {
                LazyInit();
            }
            Vector3 position = new Vector3();
            // Cell centres sit half a cell in from the grid's minimum corner. With the defaults
            // the grid spans 800 units, so col 0 is centred 396 units left of the transform's x; y
            // is the ground's own height.
            position.x = _halfGridSize + col * gridSize + _gridOffset.x;
            position.y = _position.y;
            position.z = _halfGridSize + row * gridSize + _gridOffset.z;
            return position;
        }
        /// <summary>
        /// 根据世界坐标获取网格索引
        /// </summary>
        /// <param name="position">Position.</param>
        /// <param name="col">Col.</param>
        /// <param name="row">Row.</param>
        public void GetGridCoord(Vector3 position, out int col, out int row)
        {
            // Reads _gridOffset without LazyInit, so it relies on Awake having run. Floor makes
            // points left of or below the grid give negative coordinates, which ClampCoord pulls
            // back in.
            position = position - _gridOffset;
            col = Mathf.FloorToInt(position.x / gridSize);
            row = Mathf.FloorToInt(position.z / gridSize);
        }
        /// <summary>
        /// 保证coord坐标不超出网格
        /// </summary>
        /// <param name="col">Col.</param>
        /// <param name="row">Row.</param>
        /// <param name="newCol">New col.</param>
        /// <param name="newRow">New row.</param>
        public void ClampCoord(int col, int row, out int newCol, out int newRow)
        {
            newCol = Mathf.Clamp(col, 0, gridCols - 1);
            newRow = Mathf.Clamp(row, 0, gridRows - 1);
        }
        /// <summary>
        /// 保证目标区域不超出网格
        /// </summary>
        /// <param name="col">Col.</param>
        /// <param name="row">Row.</param>
        public void ClampRegion(int col, int row, int span,
            out int minCol, out int maxCol, out int minRow, out int maxRow)
        {
            // Returns the square of side 2*span+1 around the cell, cut at the grid edges: col 2
            // with span 3 gives columns 0 to 5.
            ClampCoord(col - span, row - span, out minCol, out minRow);
            ClampCoord(col + span, row + span, out maxCol, out maxRow);
        }
        void LazyInit()
        {
            if (_inited)
            {
                return;
            }
            _inited = true;
            sqrRadius = radius * radius;
            _position = transform.position;
            _halfGridSize = gridSize / 2;
            _totalSize.x = gridCols * gridSize;
            _totalSize.y = gridRows * gridSize;
            // The grid origin is the minimum corner: the transform position moved back by half the
            // total width and half the total height.
            _gridOffset = transform.position; ;
            _gridOffset += new Vector3(-_totalSize.x / 2, 0, -_totalSize.y / 2);
        }
        private void Awake()
        {
            sqrRadius = radius * radius;
            maxGridIndex = gridRows * gridCols;
            LazyInit();
        }
        void Start()
        {
            var renderers = GetComponentsInChildren<Renderer>();
            foreach (var renderer in renderers)
            {
                // Child renderers named Sphere are hidden, while their objects stay active.
                if (renderer.name == "Sphere")
                {
                    renderer.enabled = false;
                }
            }
            // 80 colliders are placed 2π/80 radians apart on a circle 10 units outside the fishing
            // radius, each scaled 20. SetParent with true keeps the world position just set.
            int count = 80;
            float angle = Mathf.PI * 2 / count;
            var r = radius + 10;


            var prefab = Resources.Load<GameObject>("FishMoveEnv/InvisibleSphereCollider");
            for (int i = 0; i < count; ++i)
            {
                // The positions are world positions around this transform, so the ring follows
                // the ground wherever it sits.
                Vector3 pos = transform.position;
                pos.x += r * Mathf.Cos(angle * i);
                pos.z += r * Mathf.Sin(angle * i);
                var Go = GameObject.Instantiate(prefab);
                Go.transform.position = pos;
                Go.transform.localScale = Vector3.one * 20;
                Go.transform.SetParent(transform, true);
            }
        }
    }
}
