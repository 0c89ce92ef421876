/*
 * A ScriptableObject that instantiates UI panel prefabs by name and tracks the live instances.
 * OpenPanel clones the last prefab in PanelList whose name matches, parents it under the lazily
 * found "Canvas" object, strips "(Clone)" from its name and records it in ActivePanel. ClosePanel
 * then destroys all tracked instances with that name, and ClearAll destroys every one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Panel列表（子物体）
/// </summary>
public class UIPanelConf : ScriptableObject
{
    /// <summary> 每个Panel对象 </summary>
    public List<GameObject> PanelList = new List<GameObject>();
    /// <summary> 当前存活Panel实例 </summary>
    public List<GameObject> ActivePanel { get; set; } = new List<GameObject>();
    /// <summary> 用于实例化时的父物体 </summary>
    private Transform _uiRoot;
    public Transform UIRoot
    {
        get
        {
            if (_uiRoot == null)
            {
                // GameObject.Find only finds an active object named "Canvas"; the result is
                // cached, and Unity's null check repeats the search once the cached Canvas is
                // destroyed.
                _uiRoot = GameObject.Find("Canvas").transform;
            }
            return _uiRoot;
        }
    }

    /// <summary>
    /// 删除所有UIPanel
    /// </summary>
    public void ClearAll()
    {
        foreach (var go in ActivePanel)
        {
            Destroy(go);
        }
        ActivePanel.Clear();
    }

    /// <summary>
    /// 创建Panel
    /// </summary>
    /// <param name="panelKey">UI预设名</param>
    /// <returns></returns>
    public GameObject OpenPanel(string panelKey)
    {
        GameObject panel = null;

        // 获取实例化的预设object
        foreach (var item in PanelList)
        {
            // The loop does not stop at a match, so with duplicate names the last matching prefab
            // wins.
            if (item.name == panelKey)
            {
                panel = item;
            }
        }

        if (panel != null)
        {
            GameObject go = GameObject.Instantiate(panel);

            InitPanel(go.transform);

            // Stripping "(Clone)" makes the instance name equal panelKey, which is what ClosePanel
            // matches on.
            go.name = go.name.Replace("(Clone)", "");
            ActivePanel.Add(go);
        }

        // Returns the matched prefab, or null when no name matches.
        return panel;
    }

    /// <summary>
    /// 管理存活的Panel
    /// </summary>
    /// <param name="panelKey">UIPanel预设名</param>
    public void ClosePanel(string panelKey)
    {
        // Walking backwards keeps the remaining indices valid while RemoveAt shrinks the list.
        for (int i = ActivePanel.Count - 1; i >= 0; i--)
        {
            if (ActivePanel[i].name == panelKey)
            {
                Destroy(ActivePanel[i].gameObject);
                ActivePanel.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 初始化UIPanel
    /// </summary>
    private void InitPanel(Transform panel)
    {
        // SetParent keeps the world position by default, so the local transform is reset
        // afterwards; last sibling draws the panel above the others.
        panel.SetParent(UIRoot);
        panel.SetAsLastSibling();
        panel.localRotation = Quaternion.Euler(Vector3.zero);
        panel.localPosition = Vector3.zero;
        panel.localScale = Vector3.one;
    }
}
