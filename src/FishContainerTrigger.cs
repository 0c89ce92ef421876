/*
 * A trigger component that subscribes OnFishPush to GlobalEvent.Fish2Factory while it exists and
 * unsubscribes on destroy; the handler's body is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using DORLABEX.EventDispacher;
/// <summary>
/// 引用此脚本的两边认作是一个集装箱触发器
/// </summary>
public class FishContainerTrigger : FishIdle.TriggerEventBase
{
    void Start()
    {
        FishIdle.GlobalEvent.Fish2Factory.Add(OnFishPush);
    }

    private void OnDestroy()
    {
        FishIdle.GlobalEvent.Fish2Factory.Remove(OnFishPush);
    }

    void OnFishPush()
    {
    }
}
