using TMPro;
using UniRx;
using UnityEngine;

/// <summary>
/// A pickup lying on the map. The first player whose collider touches its trigger eats it: the
/// cfg applies the effect, the item is sent on eatItemCfgValue (its icon flies to the HUD), the
/// count floats up, and the cfg takes the pickup back. A Restart or PreLoading message also sends
/// it back.
/// </summary>
public class ItemOnMap : PoolableBase
{
    public TextMeshPro numText;
    public int num;
    public ItemCfgValue eatItemCfgValue;
    public ItemTextEffect textEffectPrefab;

    protected ItemCfg cfg;
    private bool eaten;
    private CompositeDisposable disposables = new CompositeDisposable();

    /// <summary>
    /// Static, so one text pool serves every pickup.
    /// </summary>
    private static ActorPooler<ItemTextEffect> textPool;

    /// <summary>
    /// With a map the pickup is parented to it and keeps its world position.
    /// </summary>
    public virtual void Init(ItemCfg acfg, int anum, Vector3 position, PlayerControl player = null, MapManager map = null)
    {
        cfg = acfg;
        num = anum;
        eaten = false;
        transform.position = position;
        if (map != null)
        {
            transform.SetParent(map.transform, true);
        }
        disposables.Clear();
        MessageBroker.Default.Receive<GameState>()
            .Where(s => s == GameState.Restart || s == GameState.PreLoading)
            .Subscribe(_ => cfg.ReturnItem(this))
            .AddTo(disposables);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (eaten || cfg == null)
        {
            return;
        }
        var player = other.GetComponentInParent<PlayerControl>();
        if (player != null)
        {
            Eat(player);
        }
    }

    private void Eat(PlayerControl player)
    {
        eaten = true;
        cfg.OnEatItem(player, num);
        if (eatItemCfgValue != null)
        {
            // Forced, so eating the same item twice flies its icon twice.
            eatItemCfgValue.prop.SetValueAndForceNotify(cfg);
        }
        FlowText();
        cfg.ReturnItem(this);
    }

    private void FlowText()
    {
        if (textEffectPrefab == null)
        {
            return;
        }
        if (textPool == null)
        {
            textPool = new ActorPooler<ItemTextEffect>(textEffectPrefab);
        }
        var pool = textPool;
        var text = pool.Rent();
        text.FlowText(num, transform.position).Subscribe(_ => pool.Return(text));
    }

    public override void OnBeforeRent()
    {
    }

    public override void OnBeforeReturn()
    {
        disposables.Clear();
    }

    private void OnDestroy()
    {
        disposables.Clear();
    }
}
