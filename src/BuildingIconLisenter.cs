/*
 * Keeps a UI icon hovering over a building while that building is on screen. Awake subscribes to
 * the GlobalEvent channels BuildingIconVisible and BuildingIconInVisible, which
 * BuildingIconTrigger emits with a Building_Type. Only events that match this icon's type act
 * here. Start and ApplayTarget look up the building Transform in BuildingIconTrigger's static
 * table, and try again after 0.5 s and 1 s if it is not registered yet. A show event snaps the
 * icon onto the building, fades and scales it in, and turns on following in Update. A hide event
 * shrinks it back to miniScale and deactivates the object when that tween ends.
 */
using FishIdle;
using DG.Tweening;
using UnityEngine;
using DORLABEX.Util;
using DORLABEX.EventDispacher;
using DL.Utils;
using DL.UnityExtensions;

//建筑icon监听器
//这个作为一个单纯的监听而不是什么数据交互的交换节点
[RequireComponent(typeof(CanvasGroup))]
public class BuildingIconLisenter : MonoBehaviour
{
    //图标类型
    public Building_Type buildingType;

    //跟随的建筑物
    public Transform TargetBuilding;

    /// <summary>
    /// This value is added to the projected building position. In MainScene during play,
    /// ApplayTarget replaces it with the entry for this type from the panel config.
    /// </summary>
    public PanelConf.IconOffsetConf.OffsetConf offset;
    RectTransform Container;
    //锚定的层级容器

    protected RectTransform rectTransform;//图标自身图像区域
    protected CanvasGroup canvasGroup;

    //激活跟随
    protected bool canFollow;

    //jai是当前的视口状态值判断什么时候要启动跟随，到头了就应该可以不用做跟随了、
    bool isVisavle;

    /// <summary>
    /// This is the scale the icon rests at while hidden. Awake sets it and the hide tween returns
    /// to it, so the show tween always grows from 0.4 to 1.
    /// </summary>
    protected float miniScale = .4f;
    float lerp = 20;
    public float Lerp
    {
        get
        {
            return lerp;
        }
        set
        {
            lerp = value;
        }
    }



    protected virtual void Awake()
    {
        // A Freighter icon gets UIFreighterStationMark instead. This component disables itself and
        // returns before subscribing, so its Update and event handlers never run for that type.
        if (buildingType == Building_Type.Freighter)
        {
            this.TryAddComponent<UIFreighterStationMark>();
            enabled = false;
            return;
        }

        transform.localScale = Vector3.one * miniScale;
        canvasGroup = GetComponent<CanvasGroup>();
        Container = transform.parent.GetComponent<RectTransform>();
        rectTransform = GetComponent<RectTransform>();

        // The subscription is made in Awake rather than Start, so a show event emitted before
        // Start still sets isVisavle.
        GlobalEvent.BuildingIconVisible.Add(OnObjectVisible);
        GlobalEvent.BuildingIconInVisible.Add(OnObjectInvisible);
    }

    void OnDestroy()
    {
        transform.DOKill();
        canvasGroup.DOKill();

        GlobalEvent.BuildingIconVisible.Remove(OnObjectVisible);
        GlobalEvent.BuildingIconInVisible.Remove(OnObjectInvisible);
    }

    void Start()
    {
        // The object stays hidden unless a show event for this type already arrived between Awake
        // and Start.
        gameObject.SetActive(isVisavle);

        ApplayTarget();

        if (null == TargetBuilding)
        {
            // These retries cover the case where the building's trigger has not yet run Awake and
            // registered itself.
            Invoke("ApplayTarget", 0.5f);
            Invoke("ApplayTarget", 1f);
        }


    }

    void ApplayTarget()
    {
        // The method returns early once a target exists, so a later delayed retry does nothing and
        // the offset is not loaded again.
        if (null != TargetBuilding) { return; }

        TargetBuilding = BuildingIconTrigger.GetMyIconTrans(buildingType);

        if (null == TargetBuilding)
        {
            ExtentionFun.CLog($"==没有找到 {buildingType.ToString()}");
        }

        if (Application.isPlaying && gameObject.scene.name == "MainScene")
            offset = DataManager.Instance.panelConf.iconOffsetConf.GetConf(buildingType);
    }

    protected virtual void Update()
    {
        //将世界的点转化到UI容器的位置
        if (!canFollow) { return; }
        // The target is the building projected into the container's local UI space, plus the
        // per-type offset.
        Vector2 _targetPos = DLUtils.ConvertWorldPosToUICameraPos(TargetBuilding, Container) + offset.value;

        //距离传送判断
        float t = Vector2.SqrMagnitude(_targetPos - rectTransform.anchoredPosition);
        // This is the squared distance, scaled so that a gap of about 7 units or more gives 1. For
        // example, a gap of 5 units gives 25/50 = 0.5.
        t = Mathf.Clamp01(t / 50);

        float lerp1 = lerp * Time.deltaTime * t;
        // Continuing the example at 60 fps, 20 × 0.0167 × 0.5 ≈ 0.17 is raised to 0.3. The icon
        // then closes at least 30% of the gap each frame and at most 90%.
        lerp1 = Mathf.Clamp(lerp1, 0.3f, 0.9f);
        rectTransform.anchoredPosition = Vector2.Lerp(rectTransform.anchoredPosition, _targetPos, lerp1);
    }

    protected virtual void OnObjectVisible(Building_Type type)
    {
        if (type == buildingType)
        {
            isVisavle = true;
            float dt = 1.2f;
            canFollow = true;


            gameObject.SetActive(true);

            //当目标都不存在的时候移动到目标所在位置
            Vector2 _tempPos = DLUtils.ConvertWorldPosToUICameraPos(TargetBuilding, Container) + offset.value;
            // The icon snaps to the building before fading in, so it does not slide in from
            // wherever it last stood.
            rectTransform.anchoredPosition = _tempPos;

            // Killing running tweens first stops a half-finished hide from completing and calling
            // SetActive(false) after this show.
            transform.DOKill();
            canvasGroup.DOKill();
            canvasGroup.DOFade(1, dt * .5f);
            transform.DOScaleX(1, dt * 0.8f).SetEase(Ease.OutBack);
            transform.DOScaleY(1, dt).SetEase(Ease.OutBack);
        }
    }

    protected virtual void OnObjectInvisible(Building_Type type)
    {
        if (type == buildingType)
        {
            isVisavle = false;
            float dt = .5f;
            transform.DOKill();
            canvasGroup.DOKill();
            canvasGroup.DOFade(0, dt).SetEase(Ease.InBack);
            // canFollow stays true while the icon shrinks, so it keeps tracking the building until
            // the tween completes.
            transform.DOScale(miniScale, dt).SetEase(Ease.InBack).OnComplete(() =>
            {
                canFollow = false;
                gameObject.SetActive(false);
            });
        }
    }
}
