/*
 * Stores gizmo settings (icons, cubes, spheres and lines, each with a colour from GizmoBase) in
 * inspector-editable lists; ExecuteInEditMode lets the component also run in the editor.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[ExecuteInEditMode]
public class DrawGizmos : MonoBehaviour
{
    public bool uiModel;

    public bool allCubeSameColor;
    public bool allSphereSameColor;
    public bool allLineSameColor;

    [Space(20)]
    public List<Icon> icon = new List<Icon>();
    public List<Cube> cube = new List<Cube>();
    public List<Sphere> sphere = new List<Sphere>();
    public List<Line> line = new List<Line>();
    Canvas rootCanvas;

}

[Serializable]
public class Icon : GizmoBase
{
    public Vector3 center;
    public string name;
    public bool allowScaling;
}
[Serializable]
public class Sphere : GizmoBase
{
    public bool wire;
    public Vector3 offset;
    /// <summary>
    /// Range limits the inspector slider for radiu to 0.1–6.
    /// </summary>
    [Range(0.1f, 6)]
    public float radiu = 1;
}
[Serializable]
public class Cube : GizmoBase
{
    public bool wire;
    public Vector3 offset;
    public Vector3 size = Vector3.one;
}
[Serializable]
public class Line : GizmoBase
{
    public bool sameX;
    public bool sameY;
    public bool sameZ;

    /// <summary>
    /// Each line endpoint has a base point plus a separate offset vector.
    /// </summary>
    public Vector3 from = Vector3.zero;
    public Vector3 offsetFrom = Vector3.zero;
    public Vector3 to = Vector3.zero;
    public Vector3 offsetTo = Vector3.zero;
}
public class GizmoBase
{
    public Color color = Color.white;
}
