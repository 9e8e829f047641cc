/*
 * Fills one page of the enemy book from an enemy config, or blanks every field when the config is
 * null. Icons are kept as children of iconParent, named after their prefab. Each call hides all
 * the children, then shows the one matching the config's prefab or creates it once.
 */
using TMPro;
using UnityEngine;

public class EnemyBookPage : MonoBehaviour
{
	public Transform iconParent;

	public TextMeshProUGUI nameText;

	public TextMeshProUGUI descText;

	public TextMeshProUGUI attackText;

	public TextMeshProUGUI hpText;

	public TextMeshProUGUI speedText;

	public TextMeshProUGUI expText;

	public void Show (EnemyCfg cfg)
	{
		if (cfg != null)
		{
			iconParent.gameObject.SetActive(true);

			PutIcon(cfg);

			nameText.text = cfg.nameKey.__();
			descText.text = cfg.descKey.__();

			// Damage is rounded to a whole number for display.
			attackText.text = Mathf.RoundToInt(cfg.weaponCfg.Damage()).ToString();
            speedText.text = cfg.moveCfg.moveSpeed.ToString();
			hpText.text = cfg.HP().ToString();

            expText.text = cfg.exp.ToString();
		}
		else
		{
			iconParent.gameObject.SetActive(false);

			nameText.text = string.Empty;
			descText.text = string.Empty;
			attackText.text = string.Empty;
			speedText.text = string.Empty;
			hpText.text = string.Empty;
			expText.text = string.Empty;
		}
	}

	void PutIcon (EnemyCfg cfg)
	{
		for (var i = 0; i < iconParent.childCount; i++)
		{
			iconParent.GetChild(i).gameObject.SetActive(false);
		}

		// The lookup by prefab name finds instances because they are renamed to exactly that name
		// below.
		var icon = iconParent.Find(cfg.iconPrefab.name);

		if (icon != null)
		{
			icon.gameObject.SetActive(true);
		}
		else
		{
			var go = Instantiate(cfg.iconPrefab);

			var newName = go.name;

			// Instantiate appends "(Clone)", which is 7 characters. Cutting them off restores the
			// prefab name, so the next Find reuses this instance instead of making another copy.
			go.name = newName.Substring(0, newName.Length - 7);
			go.transform.SetParent(iconParent, false);
		}
	}
}
