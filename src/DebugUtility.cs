/*
 * An empty component whose Start and Update do nothing; it is marked obsolete.
 */
using UnityEngine;

[System.Obsolete("没用上，后期清理")]
public class DebugUtility : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
