/*
 * Clicking an item that has a config runs the base click and publishes its id to selectWeaponId.
 */
using UniRx;
using UnityEngine;

public class WeaponOnUI : ItemOnUI
{
    public IntValue selectWeaponId;

    protected override void OnItemClick()
    {
        if (cfg != null)
        {
            base.OnItemClick();
            selectWeaponId.prop.Value = cfg.id;
        }
    }
}
