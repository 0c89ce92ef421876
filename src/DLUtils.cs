/*
 * Static helpers shared by the UI code: colour and hex conversion, number abbreviation,
 * screen-shape checks, conversions between 3D world, screen and canvas coordinates, a projectile
 * launch velocity, clock-style time strings, and component and layer toggles. The coordinate
 * helpers go from world to screen through the main camera and from screen onto a canvas through
 * the canvas camera or a UI camera, using the two lazily cached camera properties.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
public class DLUtils
{
    /// <summary>
    /// Both cameras are looked up on first use and cached; the UI camera is taken from the object
    /// tagged UICamera.
    /// </summary>
    private static Camera mainCamera;
    private static Camera _uiCamera;
    private static Camera MainCamera 
    {
        get 
        {
            if(null == mainCamera)
            mainCamera =  Camera.main;
            return mainCamera;
        }
    }
    private static Camera UICamera
    {
        get
        {
            if (null == _uiCamera)
                _uiCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
            return _uiCamera;
        }
    }
    /// <summary>
    /// Writes RRGGBBAA with two uppercase hex digits per channel: opaque-free red with alpha 0.5
    /// gives FF000080, since 0.5×255 rounds to 128.
    /// </summary>
    public static string ColorToHex(Color color)
    {
        int r = Mathf.RoundToInt(color.r * 255);
        int g = Mathf.RoundToInt(color.g * 255);
        int b = Mathf.RoundToInt(color.b * 255);
        int a = Mathf.RoundToInt(color.a * 255);
        return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", r, g, b, a);
    }

    /// <summary>
    /// Reads the same RRGGBBAA order and needs at least eight hex digits; FF000080 gives red 1 and
    /// alpha 128/255 ≈ 0.5.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        byte a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        float r1 = ((float)r )/ 255;
        float g1 = ((float)g )/ 255;
        float b1 = ((float)b )/ 255;
        float a1 = ((float)a )/ 255;
        return new Color(r1, g1, b1, a1);
    }

    /// <summary>
    /// Takes 0–255 channels; alpha defaults to 255, which maps to 1.
    /// </summary>
    public static Color RGBTOUnityColor(float r, float g, float b, float a = 255.0f)
    {
        return new Color(r / 255, g / 255, b / 255, a / 255);
    }

    //转换成k m g b
    public static string ConvertIntToString(int value, int digits = 2)
    {
        // Values under 1000, including all negatives, print as whole numbers; larger ones are
        // divided by their band's power of ten and rounded to digits places, so 1500 gives "1.5k"
        // and 2,345,678 gives "2.35m".
        if (value < Math.Pow(10, 3))
        {
            return value.ToString("F0");
        }
        else if (value < Math.Pow(10, 6))
        {
            return (Math.Round(value / (Math.Pow(10, 3)), digits)).ToString() + "k";
        }
        else if (value < Math.Pow(10, 9))
        {
            return (Math.Round(value / (Math.Pow(10, 6)), digits)).ToString() + "m";
        }
        else if (value < Math.Pow(10, 12))
        {
            return (Math.Round(value / (Math.Pow(10, 9)), digits)).ToString() + "b";
        }
        else if (value < Math.Pow(10, 15))
        {
            return (Math.Round(value / (Math.Pow(10, 12)), digits)).ToString() + "t";
        }
        else if (value < Math.Pow(10, 18))
        {
            return (Math.Round(value / (Math.Pow(10, 15)), digits)).ToString() + "q";
        }
        else
        {
            return (Math.Round(value / (Math.Pow(10, 18)), digits)).ToString() + "s";
        }
    }

    public static bool IsDonkeyFace
    {
        get
        {
            float h = Screen.height;
            float w = Screen.width;
            // True when height is at least 2.1 times width: 2340×1080 gives about 2.17.
            float p = h / w;

            return p >= 2.1f;
        }
    }

    public static Vector2 ScreenSize
    {
        get
        {
            return new Vector2(Screen.width, Screen.height);
        }
    }

    public static bool IsIpad 
    {
        get
        {
            // True when height divided by width is under 1.5; 2048×1536 gives 1.33.
            return ScreenSize.y / ScreenSize.x < 1.5f; //16:9;
        }
    }

    /// <summary>
    /// Returns count distinct values from minValue to maxValue inclusive; a draw that repeats an
    /// earlier value is retried by stepping i back, so the range must hold at least count values.
    /// </summary>
    public static int[] GetRandomArray(int count, int minValue, int maxValue)
    {
        int i;
        int[] da = new int[count];
        System.Random ran = new System.Random();
        for (i = 0; i < count; i++)
        {
            int RandKey = ran.Next(minValue, maxValue + 1);

            int count1 = 0;
            for (int j = 0; j < i; j++)
            {
                if (da[j] == RandKey)
                {
                    count1++;
                }
            }
            if (0 == count1)
            {
                da[i] = RandKey;
            }
            else
            {
                i--;
            }
        }
        return da;
    }
    /// <summary>
	/// UI world pos to Canvas pos,Be sure to do so Canvas RectTransform is scaleOne
	/// </summary>
	/// <param name="canvas"></param>
	/// <param name="worldGo"></param>
	/// <returns></returns>
	public static Vector3 WorldToUIPoint(Canvas canvas,Transform worldGo)
    {
        // Projects through the main camera to screen space, then back onto the canvas plane in
        // world space.
        Vector3 postion = MainCamera.WorldToScreenPoint(worldGo.position);
        return ScreenToUGUIPoint(canvas, postion);
    }

    /// <summary>
    /// UI world pos to Canvas pos,Be sure to do so Canvas RectTransform is scaleOne
	/// </summary>
	/// <param name="canvas"></param>
	/// <param name="pos"></param>
	/// <returns></returns>
	public static Vector3 WorldToUIPoint(Canvas canvas, Vector3 pos)
    {
        Vector3 postion = MainCamera.WorldToScreenPoint(pos);
        return ScreenToUGUIPoint(canvas, postion);
    }

    /// <summary>
    /// UI屏幕坐标转世界坐标
    /// </summary>
    /// <param name="canvas"></param>
    /// <param name="uiPostion"></param>
    /// <param name="camera"></param>
    /// <returns></returns>
    public static Vector3 UIScreenToWorldPoint(Canvas canvas, Vector3 uiPostion, Camera camera)
    {
        //UI坐标转屏幕坐标
		uiPostion = canvas.worldCamera.WorldToScreenPoint(uiPostion);
        // Depth 1 places the result one unit in front of the given camera.
        uiPostion.z = 1;
        //屏幕坐标转世界坐标
        uiPostion = camera.ScreenToWorldPoint(uiPostion);

		return uiPostion;
	}

	/// <summary>
	/// ugui coord point to screen point which use on mouse position
	/// </summary>
	/// <param name="canvas"></param>
	/// <param name="UIPos"></param>
	/// <returns></returns>
	public static Vector3 UGUIToScreenPoint(Canvas canvas, Vector3 UIPos)
    {
        return RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, UIPos);
    }

    /// <summary>
	/// screen point to UGUI coord point
	/// </summary>
	/// <param name="canvas"></param>
	/// <param name="ScreenPos"></param>
	/// <returns></returns>
	public static Vector3 ScreenToUGUIPoint(Canvas canvas, Vector3 ScreenPos)
    {
        Vector3 uiWorldPos;

        // Casts the screen point onto the canvas rectangle's plane; if it misses, Vector3.zero is
        // returned instead of a failure.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(canvas.transform as RectTransform, ScreenPos, canvas.worldCamera, out uiWorldPos))
        {
            return uiWorldPos;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// 3D的世界坐标转换到2D的UI世界坐标
    /// </summary>
    /// <param name="canvas"></param>
    /// <param name="transform"></param>
    /// <returns></returns>
    public static Vector2 ConvertWorldPosToUICameraPos(Transform transform, Canvas canvas)
	{
        Vector2 temp;
        // Returns a point local to the canvas rect using the canvas's own camera; the next two
        // overloads use the tagged UI camera and the last one the camera passed in. The success
        // flag of ScreenPointToLocalPointInRectangle is ignored in each.
        Vector2 temp2 = RectTransformUtility.WorldToScreenPoint(MainCamera, transform.position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.GetComponent<RectTransform>(), temp2, canvas.worldCamera,out temp);
		return temp;
	}

    public static Vector2 ConvertWorldPosToUICameraPos(Transform transform, RectTransform container)
    {
        Vector2 temp;
        Vector2 temp2 = RectTransformUtility.WorldToScreenPoint(MainCamera, transform.position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(container, temp2, UICamera, out temp);
		return temp;
	}

    public static Vector2 ConvertWorldPosToUICameraPos(Vector3 pos, RectTransform container)
    {
        Vector2 temp;
        Vector2 temp2 = RectTransformUtility.WorldToScreenPoint(MainCamera, pos);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(container, temp2, UICamera, out temp);
		return temp;
	}

	/// <summary>
	/// 深度为transform的物体，满足屏幕坐标在新的摄像机中的值
	/// 鼠标事件发射源为绝对坐标,所以发射鼠标事件可用
	/// 摄像机内容在改变，都得重新计算
	/// 这里没判断canvas是否满足Screen Space-Camera
	/// </summary>
	/// <param name="transform">世界坐标位置</param>
	/// <param name="uiCamera">UI摄像机</param>
	/// <param name="uiParent">父容器</param>
	/// <returns></returns>
	public static Vector2 ConvertWorldPosToUICameraPos(Transform transform,Camera uiCamera,RectTransform uiParent)
    {
        Vector2 temp;
        Vector2 temp2 = RectTransformUtility.WorldToScreenPoint(MainCamera, transform.position);

        RectTransformUtility.ScreenPointToLocalPointInRectangle(uiParent, temp2, uiCamera, out temp);

        return temp;
    }

    /// <summary>
    /// 鼠标位置转世界坐标
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="mousePos"></param>
    /// <returns></returns>
    public static Vector3 MousePositionInWord(Transform transform, Vector3 mousePos)
    {
        // Borrows the transform's screen depth so the returned point lies at the same distance
        // from the main camera.
        mousePos.z = MainCamera.WorldToScreenPoint(transform.position).z;
        return MainCamera.ScreenToWorldPoint(mousePos);
    }

    /// <summary>
	/// 反向寻找物体飞行的初始速度
	/// </summary>
	/// <param name="startPosition">起始坐标</param>
	/// <param name="finalPosition">终点坐标</param>
	/// <param name="maxHeightOffset">顶点补偿位置</param>
	/// <param name="rangeOffset">投掷距离补偿</param>
	/// <returns></returns>
	public static Vector3 FindInitialVelocity(Vector3 startPosition, Vector3 finalPosition, float maxHeightOffset = 0f, float rangeOffset = 0.11f)
    {
        Vector3 initialVelocity;
        initialVelocity = new Vector3();

        // Solves a launch that rises to the apex then lands on finalPosition: vertical speed is
        // √(2g·rise), flight time is rise time plus fall time to the target height, and horizontal
        // speed spreads the horizontal range over that time. With both ends at y 0, offset 2,
        // gravity −9.81 and 5 units apart, vy ≈ 6.26, each half takes ≈ 0.64 s, and horizontal
        // speed ≈ 5.11 / 1.28 ≈ 4.0.
        Vector3 toTarget = new Vector3(finalPosition.x, 0, finalPosition.z) - new Vector3(startPosition.x, 0, startPosition.z);
        float range = toTarget.magnitude + rangeOffset;

        Vector3 normalized = toTarget.normalized;

        float maxHeight = finalPosition.y + maxHeightOffset;

        // The apex is never below the start height, so a lower target still gets a non-negative
        // rise.
        if (maxHeight < startPosition.y)
        {
            maxHeight = startPosition.y;
        }

        // Gravity's y is negative, so the negation makes these terms positive; the clamps keep
        // Sqrt away from negative input.
        float v1 = -2 * Physics.gravity.y * (maxHeight  - startPosition.y);
        if (v1 < 0)
        {
            v1 = 0;
        }
        initialVelocity.y = Mathf.Sqrt(v1);
        //公式变体1
        v1 = -2 * (maxHeight - startPosition.y) / Physics.gravity.y;
        if (v1 < 0)
        {
            v1 = 0;
        }
        float time1 = Mathf.Sqrt(v1);
        //公式变体2
        v1 = -2 * (maxHeight - finalPosition.y) / Physics.gravity.y;
        if (v1 < 0)
        {
            v1 = 0;
        }

        float time2 = Mathf.Sqrt(v1);

        float tf = time1 + time2;

        float vh = range / tf;
        initialVelocity.x = vh * normalized.x;
        initialVelocity.z = vh * normalized.z;

        return initialVelocity;
    }

    public static string FormatTime_MM_SS(int totalSeconds)
    {
        // Minutes are not capped at 59: 125 gives 02:05 and 3725 gives 62:05.
        var m = totalSeconds / 60;
        var ms = m < 10 ? "0" + m.ToString() : m.ToString();

        var s = totalSeconds - m * 60;
        var ss = s < 10 ? "0" + s.ToString() : s.ToString();

        return string.Format("{0}:{1}",ms,ss);
    }

    public static string FormatTime_HH_MM_SS(int totalSeconds)
    {
        //hh:mm:ss
        var h = totalSeconds / 3600;
        // 3725 splits into 1 h, 2 min and 5 s and prints 01:02:05; hours are not capped at 23.
        var hs = h < 10 ? "0" + h.ToString() : h.ToString();

        var m = (totalSeconds - h * 60 * 60) / 60;
        var ms = m < 10 ? "0" + m.ToString() : m.ToString();

        var s = totalSeconds - h * 60 * 60 - m * 60;
        var ss = s < 10 ? "0" + s.ToString() : s.ToString();

        return string.Format("{0}:{1}:{2}", hs, ms, ss);
    }

    public static void EnableComponent<T>(GameObject obj, bool enable) where T : MonoBehaviour
    {
        // Does nothing when the component is absent, and writes enabled only when the value
        // changes.
        T t = obj.GetComponent<T>();
        if (null != t)
            if (enable != t.enabled)
                t.enabled = enable;
    }

    /// <summary>
    /// 改变物体与子物体的层
    /// </summary>
    /// <param name="target"></param>
    /// <param name="layerName"></param>
    public static void ChangeLayer(Transform target, string layerName)
    {
        int layer = LayerMask.NameToLayer(layerName);
        ChangeLayer(target, layer);
    }

    public static void ChangeLayer(Transform target, int layer)
    {
        // GetComponentsInChildren includes the target itself and skips inactive children, so
        // hidden descendants keep their old layer.
        foreach (Transform t in target.GetComponentsInChildren<Transform>())
        {
            t.gameObject.layer = layer;
        }
    }
}
