/*
 * Uses the vignette of a URP post-processing Volume to highlight a point on screen, or switches
 * the vignette off.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
//视觉焦点调度分发
//治理焦点散落的问题
public class FocusDispatch : MonoBehaviour
{
    public Volume PostVolume;
    Vignette _vt;
    public Vignette VT
    {
        get
        {
            // The Vignette is looked up lazily from the shared profile. If the profile has none,
            // _vt stays null and the lookup repeats on each access. Edits go to the shared profile
            // asset, not a per-Volume copy.
            if (_vt == null)
            {
                PostVolume.sharedProfile.TryGet(out Vignette vt);
                _vt = vt;
            }

            return _vt;
        }
    }

    /// <summary>
    /// Projects target through Camera.main into pixels, turns that into a 0–1 center by dividing by
    /// the resolution, then sets center, intensity from size, and smoothness.
    /// </summary>
    public void SetFocusArea(Transform target, float size = 5, float smooth = .1f)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(target.position);
        //不知为啥Unity内置的dpi值是不准的是用反的。。。
        Vector2 vector2 = new Vector2((screenPos.x / Screen.currentResolution.height), (screenPos.y / Screen.currentResolution.width));

        VT.active = true;
        VT.center.value = vector2;
        VT.intensity.value = size;
        VT.smoothness.value = smooth;
    }

    public void OffFocusArea()
    {
        VT.active = false;
    }

    void OnDestroy()
    {

    }
}
