/*
 * At Awake, shows as many frame items as cfg.GetInitWeaponFrameNum returns for the prize count,
 * hides the rest, and fills each shown item's label from GetText.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponFrameScroll : MonoBehaviour
{
    public WeaponFrameOnUI[] itemArray;
    public LoginPrizeCfg cfg;

    private void Awake()
    {
        var initShowNum = cfg.GetInitWeaponFrameNum(cfg.prizes.Length);
        for (int i = 0; i < itemArray.Length; i++)
        {
            var tarItem = itemArray[i];
            tarItem.gameObject.SetActive(i < initShowNum);
            if (i < initShowNum)
            {
                var str = GetText(i);
                tarItem.Init(str);
            }
        }

    }

    string GetText(int ind)
    {
        var textStr = string.Empty;
        // Only slots at or past the unlocked weaponFrameNum with a positive config value get a
        // label; for example, a value of 2 passes 3 to the text.
        if (DataStoreLogin.Instance != null && ind >= DataStoreLogin.Instance.weaponFrameNum)
        {
            var curCfg = cfg.GetFrameCfg(ind - cfg.initWeaponFrame + 1);
            if (curCfg > 0)
            {
                textStr = I18n.__("WeaponSlot3", curCfg + 1);
            }
        }
        return textStr;
    }
}
