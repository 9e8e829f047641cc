/*
 * A two-page enemy book. Page index i shows config 2i on the left page and 2i+1 on the right. The
 * buttons step the shared currentPage within bounds, and the subscription to currentPage redraws
 * both pages on every change.
 */
using System;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class EnemyBook : MonoBehaviour
{
	public EnemyBookPage leftPage;
	public EnemyBookPage rightPage;

	public Button leftButton;
	public Button rightButton;

	public EnemyDic enemyDic;
	public IntValue currentPage;

	void Start()
	{
		// The last page is (Length-1)/2. With 5 configs that gives pages 0 to 2, and page 2 shows
		// index 4 with a blank right page. A stored value beyond the list is clamped here first.
		currentPage.prop.Value = Mathf.Clamp(currentPage.prop.Value, 0, (enemyDic.cfgs.Length - 1) / 2);
		// ThrottleFirstFrame(2) ignores further clicks for two frames after an accepted one.
		leftButton.OnClickAsObservable().ThrottleFirstFrame(2).Subscribe(_ => OnLeftClick()).AddTo(this);
		rightButton.OnClickAsObservable().ThrottleFirstFrame(2).Subscribe(_ => OnRightClick()).AddTo(this);

		currentPage.prop.Subscribe(i => OnPageChange(i)).AddTo(this);
	}

	void OnRightClick ()
	{
		currentPage.prop.Value = Mathf.Clamp(currentPage.prop.Value + 1, 0, (enemyDic.cfgs.Length - 1) / 2);
	}

	void OnLeftClick ()
	{
		currentPage.prop.Value = Mathf.Clamp(currentPage.prop.Value - 1, 0, (enemyDic.cfgs.Length - 1) / 2);
	}

	void OnPageChange (int i)
	{
		ShowCfg(leftPage, 2*i);
		ShowCfg(rightPage, 2*i + 1);
	}

	void ShowCfg (EnemyBookPage page, int i)
	{
		EnemyCfg cfg = GetCfg(i);

		page.Show(cfg);
	}

	EnemyCfg GetCfg (int i)
	{
		if (0 <= i && i < enemyDic.cfgs.Length)
		{
			return enemyDic.cfgs[i];
		}

		// An index past the end gives null, which makes the page blank itself.
		return null;
	}
}
