/*
 * Keeps four layer roots for panels plus a design root. Awake fills any root left unassigned by
 * looking up a child with the matching name, then hides the design root; SetPanelLevel moves a
 * panel under the root for the requested level.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public enum UILevel
    {
        Background,
        Normal,
        Forward,
        Toast
    }

    public Transform m_BackgroundRoot;
    public Transform m_NormalRoot;
    public Transform m_ForwardRoot;
    public Transform m_ToastRoot;
    public Transform m_DesignRoot;

    void Awake()
    {
        InitAllRoot();
        m_DesignRoot.gameObject.SetActive(false);
    }

    private void InitAllRoot()
    {
        // transform.Find with a plain name searches only direct children and returns null when
        // none matches.
        if (m_BackgroundRoot == null)
            m_BackgroundRoot = transform.Find("Background");
        
        if (m_NormalRoot == null)
            m_NormalRoot = transform.Find("Normal");
        
        if (m_ForwardRoot == null)
            m_ForwardRoot = transform.Find("Forward");
        
        if (m_ToastRoot == null)
            m_ToastRoot = transform.Find("Toast");
        
        if (m_DesignRoot == null)
            m_DesignRoot = transform.Find("Design");
    }

    public void SetPanelLevel(UILevel level,GameObject panel)
    {
        // SetParent keeps the panel's world position, since worldPositionStays defaults to true.
        switch (level)
        {
            case UILevel.Background:
                panel.transform.SetParent(m_BackgroundRoot);
                break;
            case UILevel.Normal:
                panel.transform.SetParent(m_NormalRoot);
                break;
            case UILevel.Forward:
                panel.transform.SetParent(m_ForwardRoot);
                break;
            case UILevel.Toast:
                panel.transform.SetParent(m_ToastRoot);
                break;
        }
    }
}
