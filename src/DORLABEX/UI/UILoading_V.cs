/*
 * Loading view with no members of its own, only ViewScriptBase behaviour.
 */
using DORLABEX;
using DORLABEX.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORLABEX.UI
{
    [DisallowMultipleComponent]
    public class UILoading_V : ViewScriptBase
    {
    }
}
