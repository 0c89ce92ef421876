// Stand-in for the Unbiased Time asset (cheat-proof device time): Now() is the system clock less timeOffset seconds
// (the asset's correction for a device clock that was moved; 0 here unless a test sets it, e.g. to cross midnight).
using System;
using UnityEngine;

public class UnbiasedTime : MonoBehaviour
{
    static UnbiasedTime instance;

    // Finds the one in the scene or creates it on a new object, as the asset does.
    public static UnbiasedTime Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<UnbiasedTime>();
                if (instance == null) instance = new GameObject("UnbiasedTimeSingleton").AddComponent<UnbiasedTime>();
            }
            return instance;
        }
    }

    public long timeOffset;

    public DateTime Now() => DateTime.Now.AddSeconds(-timeOffset);
}
