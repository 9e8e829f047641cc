/*
 * Relays the local player's weapon input to every copy of this player over the network. Changes to
 * the fire axis, the fire button and the weapon selection go to the server as commands. The server
 * repeats each one to all clients as an RPC that writes it into the WeaponManager, and the fire
 * axis travels packed into one int. Start gives every copy the default gun and tells its
 * WeaponManager whether it is local.
 */
using Coffee.UIEffects;
using UnityEngine;
using UnityEngine.Networking;
using UniRx;
using System;

[RequireComponent(typeof(WeaponManager))]
public class WeaponManagerNet : NetworkBehaviour
{
    WeaponManager wMgr;
    public Vector2Value playerFireAxis;
    public BoolValue firePress; //攻击按键
    public IntValue weaponFireJoystickSwitch;
    public WeaponCfg defaultGun;
    public IntValue selectWeaponId;

    void Awake()
    {
        wMgr = GetComponent<WeaponManager>();
    }


    #region 攻击方向
    [Command(channel = 0)]
    void CmdFireAxis(int axis)
    {
        RpcFire(axis);
    }

    [ClientRpc(channel = 0)]
    void RpcFire(int axis)
    {
        wMgr._FireAxis.Value = Int2V2(axis);
    }

    #endregion

    #region 开火（松开、摇动）
    [Command(channel = 0)]
    void CmdFirePress(bool b)
    {
        RpcFirePress(b);
    }

    [ClientRpc(channel = 0)]
    void RpcFirePress(bool b)
    {
        wMgr._FirePress.Value = b;
    }

    #endregion

    #region Change Gun

    [Command(channel = 0)]
    void CmdUIChangeWeapon(int i)
    {
        RpcUIChangeWeapon(i);
    }

    [ClientRpc(channel = 0)]
    void RpcUIChangeWeapon(int i)
    {
        wMgr.UIChangeWeapon(i);
    }

    #endregion

    public override void OnStartLocalPlayer()
    {
        base.OnStartLocalPlayer();
        playerFireAxis.prop
            .Select(v => V2Int(v))
            .Subscribe(v => CmdFireAxis(v))
            .AddTo(this);
        firePress.prop
           .Subscribe(b => CmdFirePress(b))
           .AddTo(this);
        selectWeaponId.prop
            .Where(i=>i > 0)
            .Subscribe(i => CmdUIChangeWeapon(i))
            .AddTo(this);
    }
    int V2Int(Vector2 v)
    {
        // Each component is scaled by 100 and offset by 128 into a byte, so values from -1.28 to
        // 1.27 survive. For example, (0.5, -1) packs 178 and 28 into (178<<8)|28.
        byte x = (byte)(Mathf.RoundToInt(v.x * 100) + 128);
        byte y = (byte)(Mathf.RoundToInt(v.y * 100) + 128);
        return (x << 8) | y;
    }
    Vector2 Int2V2(int i)
    {
        Vector2 v;
        v.y = (((i & 0x00FF)) - 128) / 100f;
        v.x = (((i & 0xFF00) >> 8) - 128) / 100f;
        return v;
    }

    void Start()
    {
        wMgr.isLocalPlayer = isLocalPlayer;
        wMgr.AddWeapon(defaultGun, 1);
    }




}
