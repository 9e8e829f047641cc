// Items and boxes: one cfg and pickup prefab of each kind (gold, oil, food, key, weapon, pet,
// dead bomb, rocket, net), the box prefabs and their BoxCfgs, the explodable barrels, and their
// places on the first map and its sub-map.
using System.Collections.Generic;
using System.Linq;
using Exploder2D;
using TMPro;
using UnityEngine;

public static partial class World {
    public static GoldCfg gold;
    public static OilCfg oil;
    public static FoodCfg food;
    public static KeyItemCfg keyItem;
    public static PetItemCfg petItem;
    public static PetCfg petCfg;
    public static DeadBombCfg deadBomb;
    public static SuckBloodCfg suckBlood;
    public static RocketCfg rocket;
    public static NetCfg net;
    public static BoxAudioCfg boxAudio;
    /// <summary>
    /// The drop tables for every box, the break box and its prize, and the barrel prize, built in
    /// BuildBoxAssets.
    /// </summary>
    public static BoxCfg priceBoxCfg, randomBoxCfg, shopBoxCfg, consoleBoxCfg, breakBoxCfg, breakPrizeCfg, barrelPrizeCfg;
    public static RandomBoxCfg randomBox;
    public static ChooseBoxCfg consoleChoice;
    public static ObjExplodeCfg barrel;

    /// <summary>
    /// Level designers' drop spot (the host's stand-in for a pickup or barrel laid out in the map's
    /// scene): when its map is first entered, it puts the item (or the explodable object) there.
    /// </summary>
    public class ItemPt : MonoBehaviour, IAfterEnter {
        public ItemCfg item;
        public int num = 1;
        public ObjExplodeCfg obj;
        /// <summary>
        /// Per instance, so a drop spot places its item only on the first AfterEnter; entering its
        /// map again does nothing.
        /// </summary>
        bool put;

        public void AfterEnter(MapManager map) {
            if (put) return;
            put = true;
            // Item and explodable object are placed independently, so a spot may place one, both
            // or neither.
            if (item != null) item.PutItem(transform.position, null, num, map);
            if (obj != null) obj.PutOnMap(transform.position, map.transform, map);
        }
    }

    /// <summary>
    /// Builds a pickup prefab on layer Item with a 0.5 box and a "&lt;name&gt;Lv" text child for
    /// the count, and wires the eat-item value and text effect.
    /// </summary>
    static T Pickup<T>(string name) where T : ItemOnMap {
        var go = Go(name);
        go.layer = LayerMask.NameToLayer("Item");
        Box(go, 0.5f, 0.5f, true);
        go.AddComponent<SpriteRenderer>().sprite = Blank(name);
        var p = go.AddComponent<T>();
        p.eatItemCfgValue = eatItem;
        p.textEffectPrefab = itemTextPrefab;
        p.numText = Text<TextMeshPro>(name + "Lv", go.transform);
        return Prefab(p);
    }

    /// <summary>
    /// Adds every cfg to items under its id. The name and description keys follow the pattern
    /// "&lt;name&gt;" and "&lt;name&gt;_desc", and the get sound is "&lt;name&gt; get".
    /// </summary>
    static T Item<T>(string name, int id, ItemOnMap pickup, ItemType type = ItemType.Item) where T : ItemCfg {
        var c = Asset<T>(name);
        c.id = id;
        c.type = type;
        c.nameKey = name;
        c.descKey = name + "_desc";
        c.icon = Blank(name);
        c.getSound = Clip(name + " get");
        c.itemOnMapPrefab = pickup;
        items.Add(c);
        return c;
    }

    /// <summary>
    /// Every box uses the same empty effect, so emptyEffect must exist before this is called.
    /// </summary>
    static BoxCfg BoxCfgOf(string name, int price, int addPrice, params ItemCfgWeight[] list) {
        var c = Asset<BoxCfg>(name);
        c.initPrice = price;
        c.addPrice = addPrice;
        c.boxItemList = list;
        c.localPlayer = localPlayer;
        c.emptyEffectPrefab = emptyEffect;
        return c;
    }
    static TimerEffect emptyEffect;

    /// <summary>
    /// One weighted entry of a box's drop table: cfg, weight and itemNum. The cfg may be null, as
    /// in the random box and barrel tables.
    /// </summary>
    static ItemCfgWeight W(ItemCfg cfg, int weight, int num = 1) => new ItemCfgWeight { cfg = cfg, weight = weight, itemNum = num };

    /// <summary>
    /// Gold and oil both use the GoldOnMap pickup; every other item uses ItemOnMap.
    /// </summary>
    static partial void BuildItemAssets() {
        var goldPickup = Pickup<GoldOnMap>("Gold");
        gold = Item<GoldCfg>("Gold", 1, goldPickup);
        // Amounts per pickup: gold 10, oil 1, food 20.
        gold.amount = 10;
        oil = Item<OilCfg>("Oil", 2, Pickup<GoldOnMap>("Oil"));
        oil.amount = 1;
        food = Item<FoodCfg>("Food", 3, Pickup<ItemOnMap>("Food"));
        food.amount = 20;
        keyItem = Item<KeyItemCfg>("Key", 4, Pickup<ItemOnMap>("Key"));

        var petGo = Go("Pet");
        petGo.AddComponent<SpriteRenderer>().sprite = Blank("pet");
        var pet = petGo.AddComponent<Pet>();
        // The pet only looks at objects that the "Enemy" filter selects.
        pet.filter2D = Filter("Enemy");
        petCfg = Asset<PetCfg>("PetCfg");
        petCfg.petPrefab = Prefab(pet);
        petItem = Item<PetItemCfg>("Pet", 5, Pickup<ItemOnMap>("PetEgg"), ItemType.Pet);
        petItem.petCfg = petCfg;

        deadBomb = Item<DeadBombCfg>("DeadBomb", 6, Pickup<ItemOnMap>("DeadBomb"));
        deadBomb.radius = 2.5f;
        deadBomb.damage = 3;   // told apart from the 5 of a shot, a rocket or a net

        var rgo = Go("Rocket");
        // The rocket flies on the PlayerBullet layer at initial speed 8, with separate sounds for
        // firing, enemy hits and wall hits.
        rgo.layer = LayerMask.NameToLayer("PlayerBullet");
        Body(rgo);
        rgo.AddComponent<CircleCollider2D>().radius = 0.2f;
        rgo.AddComponent<AudioSource>();
        var re = rgo.AddComponent<RocketEffect>();
        re.SpObj = Go("RocketSprite", rgo.transform);
        re.SpObj.AddComponent<SpriteRenderer>().sprite = Blank("rocket");
        re.filter2D = Filter("Enemy");
        re.initSpeed = 8;
        re.missileFireSound = Clip("missile fire");
        re.enemyHitSound = Clip("missile hit");
        re.wallHitSound = Clip("missile wall");
        var bomb = Effect("RocketBomb");
        // AutoPlay starts the rocket's explosion effect without a trigger.
        bomb.gameObject.AddComponent<AutoPlay>();
        rocket = Item<RocketCfg>("Rocket", 7, Pickup<ItemOnMap>("RocketItem"));
        rocket.rocketPrefab = Prefab(re);
        rocket.bombPrefab = bomb;

        var ngo = Go("Net");
        ngo.AddComponent<SpriteRenderer>().sprite = Blank("net");
        var ne = ngo.AddComponent<NetEffect>();
        ne.filter2D = Filter("Enemy");
        // The net searches for enemies within 2 units.
        ne.searchRadius = 2;
        net = Item<NetCfg>("Net", 8, Pickup<ItemOnMap>("NetItem"));
        net.netPrefab = Prefab(ne);
        suckBlood = Item<SuckBloodCfg>("SuckBlood", 9, Pickup<ItemOnMap>("SuckBloodItem"));
        // SuckBlood's ratio is set to 0.5.
        suckBlood.ratio = 0.5f;

        // The second weapon gets its pickup prefab and get sound here, alongside the other items.
        secondWeapon.itemOnMapPrefab = Pickup<WeaponOnMap>("ShotgunPickup");
        secondWeapon.getSound = Clip("weapon get");

        showLines.Add(ShowPickups);
    }

    /// <summary>
    /// Each pickup prints as its name without "(Clone)", its count and position. A Gold clone
    /// holding 5 at (2.5, 1.5) reads "Gold x5 at (2.5, 1.5)".
    /// </summary>
    static string ShowPickups() {
        var active = EngineLoop.AllObjects.Where(g => g.activeInHierarchy).ToList();
        var list = active.Select(g => g.GetComponent<ItemOnMap>()).Where(p => p != null)
            .Select(p => p.name.Replace("(Clone)", "") + " x" + p.num + " at " + Pos(p.transform.position)).ToList();
        int pets = active.Count(g => g.GetComponent<Pet>() != null);
        if (pets > 0) list.Add("pets " + pets);
        // Owned items at work: rockets in flight, nets cast, a box's empty effect.
        list.AddRange(active.Where(g => g.GetComponent<RocketEffect>() != null && g.GetComponent<RocketEffect>().SpObj.activeSelf)
            .Select(g => "rocket at " + Pos(g.transform.position)));
        list.AddRange(active.Where(g => g.GetComponent<NetEffect>() != null).Select(g => "net at " + Pos(g.transform.position)));
        list.AddRange(active.Where(g => g.GetComponent<TimerEffect>() != null).Select(g => "empty effect at " + Pos(g.transform.position)));
        // The eaten item's icon flying to the HUD, and the last pickup sound.
        list.AddRange(active.Select(g => g.GetComponent<AbillityImg>()).Where(a => a != null).Select(a => "icon flying " + a.icon.sprite.name));
        // The clip last played on the player's item audio source, reported by name.
        var sound = mainPlayer != null ? mainPlayer.player.playerItem.audioSource.lastPlayed : null;
        if (sound != null) list.Add("pickup sound " + sound.name);
        return list.Count == 0 ? "" : "pickups: " + string.Join(", ", list);
    }

    /// <summary>
    /// Up to two decimals with the invariant culture: (2.5, 1.5) prints as "(2.5, 1.5)" and 1/3 as
    /// 0.33.
    /// </summary>
    public static string Pos(Vector3 v) => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", v.x, v.y);

    /// <summary>
    /// Builds a box on layer Key at a local position. Passing a null parent at (0, 0) builds a box
    /// that is then made into a prefab.
    /// </summary>
    static T BoxOf<T>(string name, Transform parent, float x, float y, BoxCfg cfg) where T : Box {
        var go = Go(name, parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.layer = LayerMask.NameToLayer("Key");
        Box(go, 1, 1, true);
        go.AddComponent<SpriteRenderer>().sprite = Blank(name);
        go.AddComponent<AudioSource>();
        var box = go.AddComponent<T>();
        go.GetComponent<EButtonNote>().showNoteStream = eButtonNote;
        box.boxCfg = cfg;
        box.boxAudioCfg = boxAudio;
        box.gameStatus = gameStatus;
        box.priceText = Text<TextMeshPro>(name + "Price", go.transform);
        box.ItemPlacePt = Go("ItemPlacePt", go.transform).transform;
        box.ItemPlacePt.localPosition = new Vector3(0, -1.5f, 0);
        // ConsoleBox gets no BoxAnim, so it has no open or closed sprite swap, and ShowBoxes
        // prints no sprite for it.
        if (!(box is ConsoleBox)) {
            var anim = go.AddComponent<BoxAnim>();
            anim.srenderer = go.GetComponent<SpriteRenderer>();
            anim.close = Blank(name + " closed");
            anim.open = Blank(name + " open");
        }
        return box;
    }

    /// <summary>
    /// Builds the empty effect first, since every BoxCfgOf call below reads it.
    /// </summary>
    static partial void BuildBoxAssets() {
        var eff = Go("EmptyEffect");
        eff.AddComponent<SpriteRenderer>().sprite = Blank("empty");
        emptyEffect = Prefab(eff.AddComponent<TimerEffect>());
        boxAudio = Asset<BoxAudioCfg>("BoxAudio");
        boxAudio.openedAudioClip = Clip("box open");
        boxAudio.failedAudioClip = Clip("box failed");
        boxAudio.resetAudioClip = Clip("box reset");

        // The price box costs 10, the shop box 15 and the random box 4. The console costs 5 and
        // adds 3. Break and barrel prizes cost nothing.
        priceBoxCfg = BoxCfgOf("PriceBoxCfg", 10, 0, W(food, 1, 2));
        // Weights 2:1:1 over 3 gold, 10 oil and a null entry, so out of a total weight of 4 the
        // gold entry has 2.
        randomBoxCfg = BoxCfgOf("RandomBoxCfg", 4, 0, W(gold, 2, 3), W(oil, 1, 10), W(null, 1));
        shopBoxCfg = BoxCfgOf("ShopBoxCfg", 15, 0, W(food, 1, 3));
        consoleBoxCfg = BoxCfgOf("ConsoleBoxCfg", 5, 3, W(gold, 1, 1), W(food, 1, 1));
        breakBoxCfg = BoxCfgOf("BreakBoxCfg", 0, 0, W(oil, 1, 5));
        breakPrizeCfg = BoxCfgOf("BreakPrizeCfg", 0, 0, W(gold, 1, 2));
        barrelPrizeCfg = BoxCfgOf("BarrelPrizeCfg", 0, 0, W(gold, 1, 1), W(null, 1));

        randomBox = Asset<RandomBoxCfg>("RandomBox");
        randomBox.boxCfg = randomBoxCfg;
        randomBox.boxPrefab = Prefab(BoxOf<Box>("RandomBox", null, 0, 0, randomBoxCfg));

        var console = BoxOf<ConsoleBox>("ConsoleBox", null, 0, 0, consoleBoxCfg);
        console.gameObject.AddComponent<ConsoleAnim>();
        var screen = Go("ConsoleScreen", console.transform).AddComponent<Animator>();
        screen.AddState("play", "Base Layer.Sell", 0.5f);
        consoleChoice = Asset<ChooseBoxCfg>("ConsoleChoice");
        // The console chooser has a single choice, the console prefab, with weight 1.
        consoleChoice.prefabs = new[] { new WeightBox { prefab = Prefab(console), weight = 1 } };

        var bgo = Go("Barrel");
        // Barrels sit on layer MoveItem with 3 hp and two sprites; breaking one uses
        // barrelPrizeCfg.
        bgo.layer = LayerMask.NameToLayer("MoveItem");
        Box(bgo, 1, 1);
        var ox = bgo.AddComponent<ObjExplode>();
        ox.spRenderer = bgo.AddComponent<SpriteRenderer>();
        barrel = Asset<ObjExplodeCfg>("BarrelCfg");
        barrel.hp = 3;
        barrel.sprites = new[] { Blank("barrel a"), Blank("barrel b") };
        barrel.boxcfg = barrelPrizeCfg;
        barrel.prefab = Prefab(ox);

        showLines.Add(ShowBoxes);
    }

    /// <summary>
    /// Any box not on MoveItem is labelled layer Key. The sprite, the shop's shown item and hp are
    /// added only when present, and hp only while BoxExplode is enabled.
    /// </summary>
    static string ShowBoxes() {
        var active = EngineLoop.AllObjects.Where(g => g.activeInHierarchy).ToList();
        var boxes = active.Select(g => g.GetComponent<Box>()).Where(b => b != null).Select(b => {
            var anim = b.GetComponent<BoxAnim>();
            var shop = b as ShopBox;
            var explode = b.GetComponent<BoxExplode>();
            return b.name.Replace("(Clone)", "") + " at " + Pos(b.transform.position)
                + (b.gameObject.layer == LayerMask.NameToLayer("MoveItem") ? " layer MoveItem" : " layer Key")
                + (anim != null ? " sprite " + anim.srenderer.sprite.name : "")
                + (shop != null && shop.itemShow.sprite != null ? " shows " + shop.itemShow.sprite.name : "")
                + (explode != null && explode.enabled ? " hp " + explode.hp : "");
        });
        // Explodable objects such as barrels are listed after the boxes in the same line.
        var objs = active.Select(g => g.GetComponent<ObjExplode>()).Where(o => o != null)
            .Select(o => o.name.Replace("(Clone)", "") + " at " + Pos(o.transform.position) + " hp " + o.hp);
        var all = boxes.Concat(objs).ToList();
        return all.Count == 0 ? "" : "boxes: " + string.Join(", ", all);
    }

    /// <summary>
    /// The position is local to the map. Barrel spots pass a null item with count 0 and set obj
    /// instead.
    /// </summary>
    static void PutPt(MapManager map, string name, float x, float y, ItemCfg item, int num = 1, ObjExplodeCfg obj = null) {
        var pt = Go(name, map.transform).AddComponent<ItemPt>();
        pt.transform.localPosition = new Vector3(x, y, 0);
        pt.item = item;
        pt.num = num;
        pt.obj = obj;
    }

    static partial void FirstMapItems(MapManager map) {
        // Pickups along the bottom row.
        PutPt(map, "GoldPt", 2.5f, 1.5f, gold, 5);
        PutPt(map, "FoodPt", 4.5f, 1.5f, food, 1);
        // The weapon spot places secondWeapon with count 2.
        PutPt(map, "WeaponPt", 6.5f, 1.5f, secondWeapon, 2);
        PutPt(map, "PetPt", 8.5f, 1.5f, petItem, 1);
        PutPt(map, "DeadBombPt", 10.5f, 1.5f, deadBomb, 1);
        PutPt(map, "RocketPt", 12.5f, 1.5f, rocket, 1);
        PutPt(map, "NetPt", 14.5f, 1.5f, net, 1);
        PutPt(map, "SuckBloodPt", 16.5f, 1.5f, suckBlood, 1);

        // Boxes along the top row.
        BoxOf<Box>("PriceBox", map.transform, 6.5f, 8.5f, priceBoxCfg);
        // Two candidate spots, at (9.5, 8.5) and (9.5, 10.5), for a single random box.
        var spawnPt = Go("RandomBoxPts", map.transform).AddComponent<BoxSpawnPt>();
        spawnPt.randomBoxCfg = randomBox;
        spawnPt.boxOnMapCount = 1;
        spawnPt.boxList = new[] { Go("RandomPt0", spawnPt.transform).transform, Go("RandomPt1", spawnPt.transform).transform };
        spawnPt.boxList[0].localPosition = new Vector3(9.5f, 8.5f, 0);
        spawnPt.boxList[1].localPosition = new Vector3(9.5f, 10.5f, 0);
        var shop = BoxOf<ShopBox>("ShopBox", map.transform, 12.5f, 8.5f, shopBoxCfg);
        shop.itemShow = Go("ShopItem", shop.transform).AddComponent<SpriteRenderer>();
        shop.numText = Text<TextMeshPro>("ShopNum", shop.transform);
        var spawner = Go("ConsoleSpawner", map.transform).AddComponent<BoxSpawner>();
        spawner.cfg = consoleChoice;
        // The console box spawns at cell (15, 8).
        spawner.m_Targets = new List<Vector3Int> { new Vector3Int(15, 8, 0) };
        var breakBox = BoxOf<Box>("BreakBox", map.transform, 18.5f, 8.5f, breakBoxCfg);
        // BreakBox gets a second 1 by 1 box collider and a BoxExplode that drops breakPrizeCfg.
        Box(breakBox.gameObject, 1, 1);
        breakBox.gameObject.AddComponent<BoxExplode>().explodePrize = breakPrizeCfg;

        // Explodable barrels and the scene's exploder.
        PutPt(map, "BarrelPt0", 16.5f, 4.5f, null, 0, barrel);
        PutPt(map, "BarrelPt1", 18.5f, 4.5f, null, 0, barrel);
        // The map's exploder object carries both the Exploder2D object and its singleton.
        var exploder = Go("Exploder", map.transform);
        exploder.AddComponent<Exploder2DObject>();
        exploder.AddComponent<Exploder2DSingleton>();
    }

    /// <summary>The back room: a key and a pack of three gun enemies, where owned items show their effects.</summary>
    static partial void FirstSubMapContent(MapManager map) {
        PutPt(map, "KeyPt", 3.5f, 4.5f, keyItem, 1);
        // Three gun enemies, close together near (6, 3).
        SpawnPt(map, "PackEnemy0", gunEnemy, 6.5f, 2.5f);
        SpawnPt(map, "PackEnemy1", gunEnemy, 6.5f, 3.5f);
        SpawnPt(map, "PackEnemy2", gunEnemy, 5.8f, 3f);
    }
}
