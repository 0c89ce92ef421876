/*
 * Holds shared settings for 3D auto layout: the order in which axes are filled, alignment and
 * direction along an axis, the constraint mode, and padding at the lower and upper corners. Bool3
 * and Int3 hold one value per axis. Padding and Bool3 are Serializable so Unity can store them on
 * components, while Int3 is not.
 */
using UnityEngine;

namespace AutoLayout3D
{
    public enum AxisOrder
    {
        XYZ = 0,
        XZY = 1,
        YXZ = 2,
        YZX = 3,
        ZXY = 4,
        ZYX = 5
    }

    public enum AxisAlignment
    {
        Upper = 0,
        Middle = 1,
        Lower = 2
    }

    public enum ConstraintType
    {
        Flexible = 0,
        FixedCellCount = 1
    }

    public enum Direction
    {
        LowerToUpper = 0,
        UpperToLower = 1
    }

    [System.Serializable]
    public struct Padding
    {
        public Vector3 lower;
        public Vector3 upper;
    }

    [System.Serializable]
    public struct Bool3
    {
        public bool x;
        public bool y;
        public bool z;
    }

    public struct Int3
    {
        public int x;
        public int y;
        public int z;
    }
}
