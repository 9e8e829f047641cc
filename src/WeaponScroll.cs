using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// The HUD weapon bar: one WeaponOnUI per owned weapon, in the order they were gained, with the
/// current weapon marked. Clicking a slot selects its weapon (WeaponOnUI sets selectWeaponId).
/// </summary>
public class WeaponScroll : MonoBehaviour
{
    public WeaponOnUI itemPrefab;
    public Transform content;

    private List<WeaponOnUI> items = new List<WeaponOnUI>();
    private List<Weapon> shown = new List<Weapon>();
    private WeaponManager manager;

    /// <summary>
    /// The bar follows the weapon list (its count is checked every frame, as it is a plain list) and the current
    /// weapon; the subscriptions go into the caller's disposables.
    /// </summary>
    public void Init(PlayerControl player, CompositeDisposable disposables)
    {
        manager = player.weaponManager;
        Observable.EveryUpdate()
            .Select(_ => manager.weaponList.Count)
            .DistinctUntilChanged()
            .Subscribe(_ => Refresh())
            .AddTo(disposables).AddTo(this);
        manager.weapon
            .Subscribe(w => MarkSelected())
            .AddTo(disposables).AddTo(this);
    }

    void Refresh()
    {
        var list = manager.weaponList;
        for (int i = 0; i < list.Count; i++)
        {
            if (i >= items.Count)
            {
                items.Add(Instantiate(itemPrefab, content));
                shown.Add(null);
            }
            items[i].gameObject.SetActive(true);
            if (shown[i] != list[i])
            {
                shown[i] = list[i];
                items[i].Set(list[i]);
            }
        }
        for (int i = list.Count; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
            shown[i] = null;
        }
        MarkSelected();
    }

    void MarkSelected()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].SetSelect(shown[i] != null && shown[i] == manager.weapon.Value);
        }
    }
}
