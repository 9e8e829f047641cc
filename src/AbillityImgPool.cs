/*
 * Whenever a non-null item config is published to the shared eatItemCfgValue, the single flyImg is
 * enabled. It is moved back to a fixed start point and initialised to fly toward targetAnchorPos.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

public class AbillityImgPool : MonoBehaviour
{
    public AbillityImg flyImg;
    public ItemCfgValue eatItemCfgValue;
    public Vector2 targetAnchorPos;
    private Vector2 initPos;
    void Awake()
    {
        // Clearing first means the subscription below does not replay a config left in the shared
        // asset, since the null it replays is filtered out.
        eatItemCfgValue.prop.Value = null;
        eatItemCfgValue.prop
            .Where((c) => c != null)
            .Subscribe((c) =>
            {
                ShowEat(c, targetAnchorPos);
            })
            .AddTo(this);
        // Integer half-screen offsets: on 1920x1080 the start point is (1060, -440).
        initPos = new Vector2(Screen.width / 2 + 100 , -Screen.height / 2+100);
    }
    public void ShowEat(ItemCfg cfg, Vector2 targetPos)
    {
        flyImg.gameObject.SetActive(true);
        flyImg.GetComponent<RectTransform>().anchoredPosition = initPos;
        flyImg.Init(cfg, targetPos);
    }
}
