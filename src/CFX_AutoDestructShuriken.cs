/*
 * Every half second while enabled, checks the attached particle system and its children; once none
 * has live particles, deactivates or destroys the GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    /// <summary>
    /// When true the object is only deactivated, and re-enabling it restarts the check through
    /// OnEnable.
    /// </summary>
    public bool OnlyDeactivate;

    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive()
    {
        ParticleSystem ps = this.GetComponent<ParticleSystem>();

        while (ps != null)
        {
            yield return new WaitForSeconds(0.5f);
            if (!ps.IsAlive(true))
            {
                if (OnlyDeactivate)
                {
                    this.gameObject.SetActive(false);
                    break;
                }
                UnityEngine.Object.Destroy(this.gameObject);
                break;
            }
        }
    }
}
