/*
 * UI tile for an item or weapon. Set copies the config and icon and keeps the label in sync with
 * the level count as "Lv n". Clicks reach the virtual OnItemClick, which does nothing unless a
 * subclass overrides it.
 */
using System;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
public class ItemOnUI : MonoBehaviour
{
    public ItemCfg cfg;
    public Image pic;
    public TextMeshProUGUI countTxt;
    public Button button;
    public GameObject selectObj;
    void Awake()
    {
        // ThrottleFirstFrame(10) passes one click and ignores any others in the following 10
        // frames.
        button.OnClickAsObservable().ThrottleFirstFrame(10)
            .Subscribe(_ =>
            {
                OnItemClick();
            });
    }
    protected virtual void OnItemClick() { }
    public void Set(ItemCfgAndNum cfgNum)
    {
        cfg = cfgNum.cfg;
        pic.sprite = cfg.icon;
        // The count subscription lives as long as this object, so later changes to num keep
        // updating the label.
        cfgNum.num.Subscribe(n =>
        {
            SetCount(n);
        }).AddTo(this);
    }
    public void Set(Weapon w)
    {
        cfg = w.cfg;
        pic.sprite = cfg.icon;
        w.num.Subscribe(n =>
        {
            SetCount(n);
        }).AddTo(this);
    }
    public void SetCount(int count)
    {
        countTxt.text = "Lv "+ count;
    }
    public void SetSelect(bool isSet)
    {
        selectObj.SetActive(isSet);
    }
}
