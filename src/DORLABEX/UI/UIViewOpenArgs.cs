/*
 * Declares an empty MonoBehaviour component typed as IViewOpenArgs.
 */
using UnityEngine;

namespace DORLABEX.UI
{
    public class UIViewOpenArgs : MonoBehaviour, IViewOpenArgs
    {
    }
}
