/*
 * Init sets only the weapon icon from its config; the two count labels are left as they are.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class BulletCountUI : MonoBehaviour
{
    public TextMeshProUGUI num;
    public TextMeshProUGUI total;
    public Image weaponIcon;

    public void Init(Weapon weapon)
    {
        weaponIcon.sprite = weapon.cfg.icon;
    }
}
