using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// The player's owned weapons, the current one, and the aim and fire-button state the Shooter
/// follows. In single player the joystick assets are handed over in Awake (as MainPlayer does for
/// the move stick); on a network player these fields stay empty and WeaponManagerNet sets the
/// values through its Rpcs.
/// </summary>
public class WeaponManager : MonoBehaviour
{
    public Vector2Value playerFireAxis;
    public BoolValue firePress;
    public IntValue selectWeaponId;

    public List<Weapon> weaponList = new List<Weapon>();
    public ReactiveProperty<Weapon> weapon = new ReactiveProperty<Weapon>();
    public ReactiveProperty<Vector2> _FireAxis = new ReactiveProperty<Vector2>();
    public ReactiveProperty<bool> _FirePress = new ReactiveProperty<bool>();
    [HideInInspector]
    public bool isLocalPlayer = true;

    void Awake()
    {
        if (playerFireAxis != null) _FireAxis = playerFireAxis.prop;
        if (firePress != null) _FirePress = firePress.prop;
        if (selectWeaponId != null)
        {
            // Ids come from the weapon bar; 0 means nothing selected.
            selectWeaponId.prop.Where(i => i > 0)
                .Subscribe(i => UIChangeWeapon(i))
                .AddTo(this);
        }
    }

    /// <summary>
    /// Adds the weapon at level num, or raises an owned one by num. The first weapon becomes the
    /// current one.
    /// </summary>
    public void AddWeapon(WeaponCfg cfg, int num)
    {
        var w = Find(cfg.id);
        if (w != null)
        {
            w.num.Value += num;
        }
        else
        {
            w = new Weapon(cfg, num);
            weaponList.Add(w);
        }
        if (weapon.Value == null)
        {
            weapon.Value = w;
        }
    }

    /// <summary>
    /// Selects the owned weapon with this id; unknown ids change nothing.
    /// </summary>
    public void UIChangeWeapon(int id)
    {
        var w = Find(id);
        if (w != null)
        {
            weapon.Value = w;
        }
    }

    Weapon Find(int id)
    {
        foreach (var w in weaponList)
        {
            if (w.cfg.id == id)
            {
                return w;
            }
        }
        return null;
    }

    /// <summary>
    /// Drops every weapon for a new run.
    /// </summary>
    public void Clear()
    {
        weaponList.Clear();
        weapon.Value = null;
        if (selectWeaponId != null) selectWeaponId.prop.Value = 0;
    }
}
