/*
 * Sits on a building's sprite and turns Unity's renderer visibility callbacks into GlobalEvent
 * BuildingIconVisible or BuildingIconInVisible emits carrying its Building_Type. Each instance
 * also registers its Transform in a static table keyed by type, and BuildingIconLisenter reads
 * that table to find what to follow. When the static DelayTrigger is set and ignoreDelay is off,
 * Start emits a hide and blocks reports for DelayTimer seconds. It then sends the last recorded
 * visibility.
 */
using DG.Tweening;
using FishIdle;
using UnityEngine;
using DORLABEX.EventDispacher;
using System.Collections.Generic;

[RequireComponent(typeof(SpriteRenderer))]
//建筑icon的触发器，掉出视野范围就不播放了。
public class BuildingIconTrigger : MonoBehaviour
{
    /// <summary>
    /// The table holds one entry per type, so a later Awake with the same type overwrites the
    /// earlier entry.
    /// </summary>
    public static Dictionary<Building_Type, Transform> totalBuildingIcons = new Dictionary<Building_Type, Transform>();
    public bool ignoreDelay;//统一取消掉委托机制
    public static bool DelayTrigger = false;
    public static float DelayTimer = 5f;
    public bool canTrigger = true;
    public Building_Type buildingType;

    public bool isVisible;//在外面的逻辑可以操控改变。
    public static Transform GetMyIconTrans(Building_Type b)
    {
        if (totalBuildingIcons.TryGetValue(b, out var t))
        {
            return t;

        }
        else
        {
            return null;
        }


    }

    void Awake()
    {
        totalBuildingIcons[buildingType] = transform;
    }

    void Start()
    {
        if (!ignoreDelay)
        {
            if (DelayTrigger)
            {
                canTrigger = false;
                GlobalEvent.BuildingIconInVisible.Emit(buildingType);
                // The delayed call replays isVisible as it stands when the timer fires, so
                // visibility changes that happen during the lock are not lost.
                DOVirtual.DelayedCall(DelayTimer, () =>
                {
                    //在联动上锁，使之全程可控
                    canTrigger = true;
                    SendMessage(isVisible);
                });
            }
        }
    }

    protected virtual void OnBecameVisible()
    {
        SendMessage(true);
    }

    protected virtual void OnBecameInvisible()
    {
        SendMessage(false);
    }

    protected virtual void SendMessage(bool visible, bool force = false)
    {
        // isVisible is recorded even while canTrigger is false; this is what lets the delayed call
        // in Start send the latest state.
        isVisible = visible;
        if (canTrigger)
        {
            if (visible)
            {
                GlobalEvent.BuildingIconVisible.Emit(buildingType);
            }
            else
            {
                GlobalEvent.BuildingIconInVisible.Emit(buildingType);
            }
        }
    }

    void OnDestroy()
    {
        if (totalBuildingIcons.ContainsKey(buildingType))
        {
            totalBuildingIcons.Remove(buildingType);
        }
    }
}
