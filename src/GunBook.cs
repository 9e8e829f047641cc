/*
 * A two-page weapon book that uses the same paging as the enemy book, but over weaponDic. Page i
 * shows entries 2i and 2i+1. Entries are read as ItemCfg and cast to WeaponCfg before display.
 */
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class GunBook : MonoBehaviour
{
	public GunBookPage leftPage;

	public GunBookPage rightPage;

	public Button leftButton;
	public Button rightButton;

	public WeaponDic weaponDic;

	public IntValue currentPage;


	void Start()
	{
		// With 4 weapons the last page is (4-1)/2 = 1. An out-of-range stored page is clamped
		// before the subscription draws it.
		currentPage.prop.Value = Mathf.Clamp(currentPage.prop.Value, 0, (weaponDic.cfgs.Length - 1) / 2);
		leftButton.OnClickAsObservable().ThrottleFirstFrame(2).Subscribe(_ => OnLeftClick()).AddTo(this);
		rightButton.OnClickAsObservable().ThrottleFirstFrame(2).Subscribe(_ => OnRightClick()).AddTo(this);

		currentPage.prop.Subscribe(i => OnPageChange(i)).AddTo(this);
	}

	void OnRightClick ()
	{
		currentPage.prop.Value = Mathf.Clamp(currentPage.prop.Value + 1, 0, (weaponDic.cfgs.Length - 1) / 2);
	}

	void OnLeftClick ()
	{
		currentPage.prop.Value = Mathf.Clamp(currentPage.prop.Value - 1, 0, (weaponDic.cfgs.Length - 1) / 2);
	}

	void OnPageChange (int i)
	{
		ShowCfg(leftPage, 2*i);
		ShowCfg(rightPage, 2*i + 1);
	}

	void ShowCfg (GunBookPage page, int i)
	{
		var cfg = GetCfg(i);

		if (cfg != null)
		{
			// The `as` cast yields null for an ItemCfg that is not a WeaponCfg, so that page shows
			// blank, just like an index past the end.
			var weaponCfg = cfg as WeaponCfg;
			page.Show(weaponCfg);
		}
		else
		{
			page.Show(null);
		}
	}

	ItemCfg GetCfg (int i)
	{
		if (0 <= i && i < weaponDic.cfgs.Length)
		{
			return weaponDic.cfgs[i];
		}

		// An index past the end gives null, so the right page of an odd-length last page is blank.
		return null;
	}
}
