/*
 * Slides a UI arrow sideways to stay over the player's projected screen position while keeping its
 * own vertical position. Awake takes the player Transform from DataManager, so the main scene's
 * player controller must already be set there. Start resets x to 0, and Update then eases x toward
 * the player while the component is enabled.
 */
using FishIdle;
using DORLABEX.Util;
using UnityEngine;
public class UIArrowFollowPlayer: MonoBehaviour
{
    private Transform playerTran;
    private Canvas canvas;
    private RectTransform retct;
    private bool following;
    private void Awake()
    {
        playerTran = DataManager.Instance._sysBox.mainScene.playerCtr.transform;
        canvas =transform.GetComponentInParent<Canvas>();
        retct = transform as RectTransform;
    }


    private void Start()
    {
        // The projected y is discarded and x is forced to 0, so the arrow starts centered at its
        // own height.
        Vector2 pos = DLUtils.ConvertWorldPosToUICameraPos(playerTran, canvas);
        pos.y = retct.anchoredPosition.y;
        pos.x = 0;
        retct.anchoredPosition = pos;
    }

    private void OnEnable()
    {
        following= true;
    }
    
    private void OnDisable()
    {
        following= false;
    }
    private void Update()
    {
        if(following)
        {
            Vector2 target = DLUtils.ConvertWorldPosToUICameraPos(playerTran, canvas);
            Vector2 curPos = retct.anchoredPosition;
            target.y = curPos.y;
            // A factor of 2 × deltaTime closes about 3% of the gap per frame at 60 fps, so the
            // arrow trails the player smoothly instead of snapping.
            retct.anchoredPosition = Vector3.Lerp(curPos, target, 2 * Time.deltaTime);
        }
    }
}
