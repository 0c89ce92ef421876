/*
 * Declares an empty MonoBehaviour that can be attached as a component.
 */
using UnityEngine;

namespace DORLABEX.UI
{
    public class UIViewButtonArgs : MonoBehaviour
    {
    }
}
