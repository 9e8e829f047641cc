/*
 * Fills one ability row from an item config and the player's count of it: a zero count grays the
 * icon and hides the level label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AbillityItem : MonoBehaviour
{
    public Image icon;
    public _2dxFX_GrayScale iconGray;
    public TextMeshProUGUI nameTxt;
    public TextMeshProUGUI abilityTxt;
    public TextMeshProUGUI lvTxt;
    public GameObject lvDes;
    public void Init(PlayerConfig config, ItemCfg cfg, int num)
    {
        icon.sprite = cfg.icon;
        iconGray.enabled = num == 0;
        lvDes.SetActive(num > 0);
        lvTxt.gameObject.SetActive(num > 0);
        lvTxt.text = num.ToString();
        nameTxt.text = I18n.__(cfg.nameKey);
        // A zero count still formats the description with the level-1 effect, so locked rows
        // preview a value.
        abilityTxt.text = I18n.__(cfg.descKey, cfg.EffectStr(config, num == 0? 1 : num));
    }
}
