using UnityEngine;

//引用此脚本表明这个物体为射线激光管理器的激光启示位置

public class RodStartPoint : MonoBehaviour
{


}
