/*
 * Holds the base data for a runtime game entity: a unique id, liveness flags, visibility and grid
 * placement fields, transform values and a movement component. It also has empty virtual hooks for
 * view setup, view removal and per-frame update, which subclasses override.
 */
using UnityEngine;

namespace FishIdle.Game
{
    /// <summary>
    /// 游戏内动态物件的基类，游戏运行时动态创建的物体都是本类型的派生
    /// </summary>
    public class GameObjectEntity
    {
        private static int OBJECT_ID = 1;

        public GameObjectType objectType;

        public bool alive = true;
        public bool destroyed;
        public bool invincible = true;

        [System.Flags]
        public enum EntityFlags
        {
            None = 0,
            /// <summary>
            /// These are bits 1, 4 and 5, so the values are 2, 16 and 32; None is the only zero
            /// value.
            /// </summary>
            OffScreen = 1 << 1,
            OffSafeArea = 1 << 4,
            Hibernated = 1 << 5,
        }

        public int objectID;
        public GameLoop gameLoop;

        public bool aboveWater;
        public bool offBoundary;
        public bool offScreen;
        public bool offSafeArea;
        public EntityFlags entityFlags;

        public Vector3 position;
        public Quaternion rotation;
        public MovementComponent movement;

        public int gridCol = -1, gridRow = -1;
        public int gridIndex = -1; // index of used grid

        /// <summary>
        /// Pre-increments the shared counter, so the first id handed out is 2.
        /// </summary>
        public static int NextObjectID { get { return ++OBJECT_ID; } }
        

        #region View render

        public virtual void InitGamePlayView() { }
        public virtual void RemoveGamePlayView() { }
        #endregion

        public virtual void Update()
        {
             
        }
    }
}
