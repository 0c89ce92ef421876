using System.Collections.Generic;
using DORLABEX.EventDispacher;
using UnityEngine;
using DORLABEX.Util;
using DL.CSVConf;
using DL.Entity;
using Cinemachine;

namespace FishIdle
{
    /// <summary>
    /// Links guide steps to timeline objects. It hides every listed timeline on Awake, then shows
    /// or hides the timeline for a step whenever the guide manager raises GDTimeLine. It also
    /// exposes a method that marks step 5 as Over.
    /// </summary>
    public class GuideTimeLineCtr : SysBase
    {
       public List<GuideTimeLineItme> items;

       protected override void Awake()
       {
            // Entries that are null, or that have no timeline object, are skipped. Each timeline
            // is hidden before base.Awake runs.
            items.ForEach(item =>
            {
               if (null != item && null != item.tl)
               {
                   item.tl.SetActive(false);
               }
            });
            
            base.Awake();
       }

       protected override void AddEvent()
       {
           base.AddEvent();
           
           guideManager.GDTimeLine.Add(HandleGDTimeLine);
       }

       protected override void RemoveEvent()
       {
           base.RemoveEvent();
           
           guideManager.GDTimeLine.Remove(HandleGDTimeLine);
       }


       /// <summary>
       /// Steps with no matching item are ignored. Otherwise the timeline's visibility is set to
       /// the flag b.
       /// </summary>
       private void HandleGDTimeLine(GD_Step step, bool b)
       {
            GameObject g = GetTL(step);

            if (null!= g )
            {
                SetActive(g, b);
            }
       }


       /// <summary>
       /// A linear search that returns the first item's timeline for the step. Later items with the
       /// same step are never used.
       /// </summary>
       private GameObject GetTL(GD_Step step)
       {
           for (int i = 0; i < items.Count; i++)
           {
               if (items[i].Step == step)
               {
                   return items[i].tl;
               }
           }

           return null;
       }


    /// <summary>
    /// 第五步结束。通过，timeline上层事件节点来调用
    /// </summary>
    public void Guiding_Step5_End()
    {
        // Writing Over through player data goes through the same GD_Step store that step
        // components watch.
        playerData.GD_Step.Set(GD_Step.S5_BoatWeapon, GD_State.Over);
    }


	}
}
