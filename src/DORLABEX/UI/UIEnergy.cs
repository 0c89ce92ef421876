/*
 * Overrides each lifecycle hook and declares two button callbacks, all with empty bodies, so this
 * view adds no behaviour of its own when it opens or closes.
 */
using UnityEngine;
using DORLABEX.View;

namespace DORLABEX.UI
{
    public partial class UIEnergy : ViewScriptBase
    {
        private const string TAG = "UIEnergy";
        public override void ViewWillOpen()
        {
            
        }
        
        public override void ViewDidOpen()
        {
        
        }
        

        public override void ViewWillClose()
        {
            
        }
        
        public override void ViewDidClose()
        {
            
        }

        void OnActiveBtnClick()
        {
            
        }

        void ActiveCallback()
        {
            
        }
        
        
    }
}
