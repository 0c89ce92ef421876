/*
 * Manages the HP bar for one fish. The first ShowView borrows a bar view from the game loop, and
 * every ShowView then refreshes its HP rate and screen position. RemoveView hands the view back
 * and clears the flags, so the next ShowView borrows a fresh one.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace FishIdle.Game
{
    using UI;
    
    public sealed class FishHpBarEntity
    {
        public FishEntity fish;
        public FishHpBarView view;
        public bool viewInited = false;
        public bool viewShow = false;
        public float vanishTime = 0f;
        
        public void ShowView(float rate)
        {
            if (!viewInited)
            {
                view = fish.gameLoop.CreateFishHpBarView();
                viewInited = true;
            }
            view.Display();
            view.SetHpRate(rate);
            view.trfView.anchoredPosition = fish.gameLoop.GetFishHpBarPos(fish);
            viewShow = true;
            vanishTime = 0f;
        }

        public void RemoveView()
        {
            // The viewInited guard means calling this twice, or before any ShowView, hands nothing
            // back to the game loop.
            if (viewInited)
            {
                fish.gameLoop.ReturnFishHpBarView(view);
                viewInited = false;
                view = null;
                viewShow = false;
            }
        }
    }
}
