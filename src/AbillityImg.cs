using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class AbillityImg : MonoBehaviour
{
	public Image icon;

	public void Init (ItemCfg cfg, Vector3 endValue)
	{
		var rect = GetComponent<RectTransform>();
		icon.sprite = cfg.icon;

		// An earlier flight still under way stops, so its end does not hide this one.
		rect.DOKill();
		// Jumps to endValue with power 30, one bounce, over one second.
		rect.DOJumpAnchorPos(endValue, 30, 1, 1).OnComplete(() =>
		{
			gameObject.SetActive(false);
		});
	}
}
