using UnityEngine;

/// <summary>
/// One kind of item. By default a drop is an itemOnMapPrefab from this asset's own pool, and eating
/// it plays getSound and adds the count to the player's owned items; subclasses change any part.
/// </summary>
[CreateAssetMenu(fileName = "ItemCfg", menuName = "Item/ItemCfg")]
public class ItemCfg : ScriptableObject
{
    public int id;
    public ItemType type;
    public string nameKey;
    public string descKey;
    public Sprite icon;
    public AudioClip getSound;
    public ItemOnMap itemOnMapPrefab;

    private ActorPooler<ItemOnMap> itemPool;

    /// <summary>
    /// The effect scales linearly with the count.
    /// </summary>
    public virtual float EffectRatio(int itemCount = 1)
    {
        return itemCount;
    }

    /// <summary>
    /// The argument of the description text for num items.
    /// </summary>
    public virtual string EffectStr(PlayerConfig config, int num)
    {
        return EffectRatio(num).ToString();
    }

    /// <summary>
    /// Builds this asset's pickup pool once; a cfg without a prefab gets none.
    /// </summary>
    public virtual void InitPool()
    {
        if (itemPool == null && itemOnMapPrefab != null)
        {
            itemPool = new ActorPooler<ItemOnMap>(itemOnMapPrefab);
        }
    }

    public virtual void PutItem(Vector3 position, PlayerControl player, int num = 1, MapManager map = null)
    {
        InitPool();
        var item = itemPool.Rent();
        item.Init(this, num, position, player, map);
    }

    public virtual void ReturnItem(ItemOnMap item)
    {
        if (itemPool != null)
        {
            itemPool.Return(item);
        }
    }

    public virtual void OnEatItem(PlayerControl player, int num = 1)
    {
        var playerItem = player.GetComponent<PlayerItem>();
        if (getSound != null)
        {
            playerItem.PlaySound(getSound);
        }
        playerItem.AddItem(this, num);
    }

    /// <summary>
    /// Per-run reset hook; the base keeps nothing per run.
    /// </summary>
    public virtual void OnReset()
    {
    }
}
