using System;
using UniRx;
using UnityEngine;

/// <summary>
/// Ties the player together: level config, HP and money, the active motion, and the player's entry
/// in the position group that enemies and bosses aim at.
/// </summary>
public class PlayerControl : MonoBehaviour, IHitable
{
    public PlayerConfigControl cfgCtrl;
    public PlayerItem playerItem;
    public WeaponManager weaponManager;
    public PlayerMotion onFootMotion;
    public PlayerMotion onMobileMotion;
    public GameStatus gameStatus;
    public PositionGroupValue playerGrp;

    public FloatReactiveProperty playerHP = new FloatReactiveProperty();
    public FloatReactiveProperty playerMaxHP = new FloatReactiveProperty();
    public IntReactiveProperty playerMoney = new IntReactiveProperty();
    public ReactiveProperty<PlayerConfig> playerConfigValue;
    /// <summary>
    /// Input streams; MainPlayer.Init hands over the joystick assets' properties.
    /// </summary>
    public ReactiveProperty<Unit> _SkillSignal = new ReactiveProperty<Unit>();
    public ReactiveProperty<Vector2> _MoveAxis = new ReactiveProperty<Vector2>();
    public float m_MoveSpeed = 5;

    private PlayerMotion motion;
    private bool dead;
    private ReactiveProperty<Vector3> position = new ReactiveProperty<Vector3>();
    private CompositeDisposable disposables = new CompositeDisposable();

    void Awake()
    {
        motion = onFootMotion;
        onMobileMotion.enabled = false;
        transform.ObserveEveryValueChanged(t => t.position)
            .Subscribe(p => position.Value = p)
            .AddTo(this);
    }

    /// <summary>
    /// Starts (or revives) the player at a level and exp: config, full HP, the active motion, the
    /// enemies' target entry and the HP regeneration.
    /// </summary>
    public void Init(int level, int exp)
    {
        disposables.Clear();
        cfgCtrl.Init(level, exp);
        playerConfigValue = cfgCtrl.prop;
        playerConfigValue.Subscribe(c =>
        {
            playerMaxHP.Value = c.hp;
            m_MoveSpeed = c.moveSpeed;
        }).AddTo(disposables);
        playerHP.Value = playerMaxHP.Value;
        dead = false;
        motion.Init(this);
        if (!playerGrp.props.Contains(position))
        {
            playerGrp.props.Add(position);
        }
        // Regeneration: curePerSecond once a second while in a level, up to max HP.
        Observable.Interval(TimeSpan.FromSeconds(1))
            .Where(_ => !dead && gameStatus.gameState.Value == GameState.InLevel)
            .Subscribe(_ =>
            {
                playerHP.Value = Mathf.Min(playerHP.Value + playerConfigValue.Value.curePerSecond, playerMaxHP.Value);
            }).AddTo(disposables);
    }

    /// <summary>
    /// Switches to the motion of the given type; an already running player initialises it.
    /// </summary>
    public void ChangeTo(PlayerMoveType type)
    {
        var next = type == PlayerMoveType.OnMobile ? onMobileMotion : onFootMotion;
        if (next == motion) return;
        motion.enabled = false;
        next.enabled = true;
        motion = next;
        if (playerConfigValue != null)
        {
            motion.Init(this);
        }
    }

    /// <summary>
    /// Enemy damage: lowers HP and plays the hit reaction; at 0 HP the motion dies, the player
    /// leaves the enemies' targets and the game is lost. Ignored once dead.
    /// </summary>
    public void OnHit(float damage)
    {
        if (dead) return;
        playerHP.Value -= damage;
        if (playerHP.Value <= 0)
        {
            dead = true;
            motion.OnDead();
            playerGrp.props.Remove(position);
            gameStatus.gameState.Value = GameState.EndLose;
        }
        else
        {
            motion.OnHit();
        }
    }

    /// <summary>
    /// Clears the run (money, items, weapons) before a restart; the next Init starts it again.
    /// </summary>
    public void Reset()
    {
        playerMoney.Value = 0;
        playerItem.Clear();
        weaponManager.Clear();
    }

    void Update()
    {
        // The vehicle motion reads its input per frame while in a level.
        var mobile = motion as PlayerOnMobileControl;
        if (mobile != null && playerConfigValue != null && gameStatus.gameState.Value == GameState.InLevel)
        {
            mobile.InLevelUpdate();
        }
    }
}
