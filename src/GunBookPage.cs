/*
 * Fills one page of the weapon book from a WeaponCfg, or clears the icon and every label when it
 * is null.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GunBookPage : MonoBehaviour
{
	public Image icon;

	public TextMeshProUGUI nameText;

	public TextMeshProUGUI descText;

	public TextMeshProUGUI attackText;

	public TextMeshProUGUI addText;

	public TextMeshProUGUI cdText;

	public TextMeshProUGUI numText;

	public void Show(WeaponCfg cfg)
	{
		if (cfg != null)
		{
			icon.enabled = true;
			icon.sprite = cfg.icon;
			// The icon is resized to the sprite's own pixel size, so sprites of different sizes
			// keep their proportions.
			icon.SetNativeSize();

			nameText.text = cfg.nameKey.__();
			descText.text = cfg.descKey.__();

			// Both multipliers include the bullet's damageRatio: effectRatio 2 with damageRatio
			// 1.5 shows "3x".
			attackText.text = $"{cfg.effectRatio * cfg.bulletCfg.damageRatio}x";
			addText.text = $"{cfg.nextRatio * cfg.bulletCfg.damageRatio}x";
			cdText.text = $"{cfg.fireInterval}s";
			numText.text = cfg.numPerFire.ToString();
		}
		else
		{
			// Disabling the image hides the sprite left over from the previous weapon.
			icon.enabled = false;

			nameText.text = string.Empty;
			descText.text = string.Empty;
			attackText.text = string.Empty;
			addText.text = string.Empty;
			cdText.text = string.Empty;
			numText.text = string.Empty;
		}
	}
}
