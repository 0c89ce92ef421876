using UnityEngine;
//玩家控制
public class Player : MonoBehaviour
{
    public float moveSpeed = 5f;
    public float rotateSpeed = 150f;
    
    //全局通用的重力，应该统一写在数据管理器里
    private float gravity = -100f;

    private Rigidbody rb;
    private Vector3 moveAmount;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.freezeRotation = true;  // 防止玩家被物理引擎自动旋转，应该统一写到碰撞器插件里

    }

    void Update()
    {
        float moveZ = Input.GetAxis("Vertical");  // 获取前后移动的输入
        // Only forward and back input is used; movement is in local space and converted in
        // FixedUpdate.
        moveAmount = new Vector3(0, 0, moveZ) * moveSpeed; // 应用自定义减速系数

        float rotate = Input.GetAxis("Horizontal");  // 获取旋转输入，此时仍旧为AD键位
        transform.Rotate(0, rotate * rotateSpeed * Time.deltaTime, 0);  // 绕Y轴自转
    }

    void FixedUpdate()
    {
        // MovePosition scales the velocity computed in the last Update by the physics step
        // length.
        rb.MovePosition(rb.position + transform.TransformDirection(moveAmount * Time.fixedDeltaTime));  // 应用移动，记得transform方法

        // 应用重力

        //星球不知道为啥是倒置的状态  这个不是目标+中心点，因为星球有旋转
        Vector3 toTarget = transform.up; // 物理位移会让模型发生偏移180°，用Vector.up修正模型方向【この問題は，物理移動してからは，向きを介して180°ズレた．】
        // Normalizing the position assumes the planet centre is at the origin; at the origin
        // itself this gives zero.
        Vector3 toCenter = transform.position.normalized;

        //模型始终面朝原点
        transform.rotation = Quaternion.FromToRotation(toTarget, toCenter) * transform.rotation;  // 保持与球体表面垂直  【モデルは常にプラネットの中心方向向き】

        // A negative gravity times the outward direction pulls the player toward the centre every
        // physics step.
        rb.AddForce(gravity * toCenter);  // 应用向心力，把玩家往球体中心拉 【重力を適用する．つまり，プレイヤーは球体の中心に引き寄せられてしまうのである】
    }
}
