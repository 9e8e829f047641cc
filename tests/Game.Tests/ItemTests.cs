/*
 * Checks drops, pickups and item effects with the host's goto and fire commands and with direct
 * calls on item configs. Pickups finds active clones by prefab name plus "(Clone)", and Enemies
 * finds active enemy controllers, both read fresh on each call. Pack walks into the back room and
 * freezes its enemies so the effect tests can compare each hp with World.gunEnemy.hp using exact
 * numbers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Drops and pickups, owned items, item effects in combat.</summary>
public class ItemTests : GameTest {
    /// <summary>
    /// The name must match exactly, so "Oil" finds "Oil(Clone)" and no other name that starts with
    /// Oil.
    /// </summary>
    static ItemOnMap[] Pickups(string name) => EngineLoop.AllObjects
        .Where(g => g.activeInHierarchy && g.name == name + "(Clone)").Select(g => g.GetComponent<ItemOnMap>()).ToArray();

    static EnemyController[] Enemies() => EngineLoop.AllObjects
        .Where(g => g.activeInHierarchy).Select(g => g.GetComponent<EnemyController>()).Where(e => e != null).ToArray();

    [Fact]
    public void KilledEnemyDropsOilAndPickupsApplyTheirEffects() {
        StartGame();
        // Four seconds of fire clear every enemy on the first map, which leaves three oil pickups.
        Run("fire on", "wait 4", "fire off");
        Assert.Empty(Enemies());
        Assert.Equal(3, Pickups("Oil").Length);
        // Walking onto the oil takes all of it and gives exp. The show text reports an amount of
        // 10, the flying icon and the pickup sound.
        Run("goto Oil", "wait 0.2");
        Assert.Empty(Pickups("Oil"));
        Assert.True(Player.cfgCtrl.playerExp.Value > 0 || Player.cfgCtrl.playerLevel.Value > 0);
        var shown = Run("show");
        Assert.Contains("ItemTextEffect(Clone)=\"10\"", shown);
        Assert.Contains("icon flying Oil", shown);
        Assert.Contains("pickup sound Oil get", shown);

        // HP is lowered first so the food's healing can be seen: HP must reach at least 50, and
        // the gold brings money to 50.
        Player.playerHP.Value = 30;
        Run("goto Gold", "goto Food");
        Assert.Equal(50, Player.playerMoney.Value);
        Assert.True(Player.playerHP.Value >= 50);
        // The map's shotgun pickup carries a count of 2, shown as Lv 2, and taking it adds a
        // Shotgun at Lv 2.
        Assert.Contains("ShotgunPickupLv=\"Lv 2\"", Run("show"));
        Run("goto ShotgunPickup");
        Assert.Contains("Shotgun Lv 2", Run("show"));
    }

    [Fact]
    public void OwnedItemsAreCountedAndListed() {
        StartGame();
        // Each pickup adds one of its item to itemCountDic under that item's id.
        Run("goto DeadBomb", "goto RocketItem");
        var owned = Player.playerItem;
        Assert.Equal(1, owned.itemCountDic[World.deadBomb.id].num.Value);
        Assert.Equal(1, owned.itemCountDic[World.rocket.id].num.Value);
        // HasCfg matches by config type: DeadBombCfg is owned and NetCfg is not.
        Assert.True(owned.HasCfg(typeof(DeadBombCfg)));
        Assert.False(owned.HasCfg(typeof(NetCfg)));
        Run("click abilityBtn", "wait 0.5");
        var shown = Run("show");
        Assert.Contains("Dead bomb", shown);
        Assert.Contains("Rocket", shown);
    }

    [Fact]
    public void PetRocketAndNetHurtTheBackRoomPack() {
        StartGame();
        // The pet egg, rocket and net are taken on the first map, then the player goes through
        // SubDoor into SubMap, where a pack of three waits.
        Run("goto PetEgg", "goto RocketItem", "goto NetItem", "goto SubDoor", "e", "wait 0.1");
        Assert.Contains("SubMap", Run("show"));
        Assert.Single(EngineLoop.AllObjects, g => g.activeInHierarchy && g.GetComponent<Pet>() != null);
        var pack = Enemies();
        Assert.Equal(3, pack.Length);
        // Twenty-five show outputs, 0.1 s apart, are joined so that activity at any moment of the
        // 2.5 s is caught.
        var seen = string.Concat(Enumerable.Range(0, 25).Select(_ => Run("wait 0.1", "show")));
        Assert.Contains("rocket at", seen);
        Assert.Contains("net at", seen);
        Assert.All(pack, e => Assert.True(e.hp.Value < World.gunEnemy.hp));
    }

    // ---- rules ----

    [Fact]
    public void ExpSplitsIntoOilOfAtMostTen() {
        StartGame();
        var enemy = Enemies().Single();
        enemy.OnAttacked(1000, Player.playerItem);
        Run("wait 0.1");
        // One 1000 hit kills the enemy, and its oil sorted by amount is 5, 10, 10, which adds up
        // to 25.
        Assert.Equal(new[] { 5, 10, 10 }, Pickups("Oil").Select(p => p.num).OrderBy(n => n).ToArray());
    }

    [Fact]
    public void WeaponPickupRaisesTheLevelByItsCount() {
        StartGame();
        Vector3 at = Player.transform.position + new Vector3(0, -3, 0);
        World.secondWeapon.PutItem(at, Player, 1);
        // A count of 1 shows no level text, and a count of 3 shows Lv 3.
        Assert.Equal("", Pickups("ShotgunPickup").First(p => p.transform.position == at).numText.text);
        World.secondWeapon.PutItem(at + Vector3.right, Player, 3);
        Assert.Equal("Lv 3", Pickups("ShotgunPickup").First(p => p.num == 3).numText.text);
        // Eating counts 1 and then 3 brings the weapon's num to 4.
        World.secondWeapon.OnEatItem(Player, 1);
        World.secondWeapon.OnEatItem(Player, 3);
        var w = Player.weaponManager.weaponList.Single(x => x.cfg == World.secondWeapon);
        Assert.Equal(4, w.num.Value);
        // At num 4 the expected ratio is 0.8 + 0.1 * 3 = 1.1, checked to three decimals.
        Assert.Equal(0.8f + 0.1f * 3, World.secondWeapon.EffectRatio(w.num.Value), 3);
    }

    /// <summary>The back room's pack, standing still (their moves stopped), for the effect numbers.</summary>
    EnemyController[] Pack() {
        Run("goto SubDoor", "e", "wait 0.1");
        var pack = Enemies();
        // Turning off EnemyMove and zeroing the velocity keeps each enemy in place, so distance
        // and radius checks hold.
        foreach (var e in pack) { e.GetComponent<EnemyMove>().enabled = false; e.GetComponent<Rigidbody2D>().velocity = Vector2.zero; }
        return pack;
    }

    [Fact]
    public void DeadBombHurtsNeighboursByDamageTimesCount() {
        StartGame();
        var pack = Pack();
        Player.playerItem.AddItem(World.deadBomb, 2);
        var far = pack[2];
        // far is placed radius + 1 to the right of pack[0], outside the bomb's reach.
        far.transform.position = pack[0].transform.position + new Vector3(World.deadBomb.radius + 1, 0, 0);
        Run("wait 0.05");
        // With a count of 2, killing pack[0] takes damage * 2 from pack[1] and nothing from far.
        pack[0].OnAttacked(1000, Player.playerItem);
        Assert.Equal(World.gunEnemy.hp - World.deadBomb.damage * 2, pack[1].hp.Value);
        Assert.Equal(World.gunEnemy.hp, far.hp.Value);
    }

    [Fact]
    public void RocketAndNetDamageIsLevelDamageTimesCount() {
        StartGame();
        var pack = Pack();
        // The player's configured damage is the base that both the rocket and the net scale.
        float level = Player.playerConfigValue.Value.damage;
        Player.playerItem.AddItem(World.rocket, 3);
        Run("wait 1");
        // After one second some enemy has lost exactly level * 3 to the rocket.
        Assert.Contains(pack, e => e.hp.Value == World.gunEnemy.hp - level * 3);

        var net = Player.playerItem;
        net.AddItem(World.net, 2);
        float[] before = pack.Select(e => e.hp.Value).ToArray();
        // Launched at pack[0] with a count of 2, the net takes level * 2 from every pack enemy at
        // once, with no wait.
        World.net.Launch(pack[0].transform.position, net);
        for (int i = 0; i < pack.Length; i++) Assert.Equal(before[i] - level * 2, pack[i].hp.Value);
    }

    [Fact]
    public void LifeStealHealsRatioTimesCountOfTheUnscaledAttack() {
        StartGame();
        var enemy = Pack()[0];
        Player.playerHP.Value = 50;
        enemy.OnAttacked(10, Player.playerItem);
        // Without the item a hit heals nothing.
        Assert.Equal(50, Player.playerHP.Value);
        Player.playerItem.AddItem(World.suckBlood, 2);
        enemy.OnAttacked(10, Player.playerItem);
        // With a count of 2 the heal is 10 * ratio * 2, based on the 10 passed in.
        Assert.Equal(50 + 10 * World.suckBlood.ratio * 2, Player.playerHP.Value);
    }

    [Fact]
    public void PetHitsOneNearbyEnemyForItsAttackEachInterval() {
        StartGame();
        var pack = Pack();
        // The player stands 1.5 units to the left of pack[2].
        Player.transform.position = pack[2].transform.position + new Vector3(-1.5f, 0, 0);
        World.petItem.OnEatItem(Player, 2);
        // Waits one attack interval plus 0.05 s, formatted with the invariant culture so the
        // number always uses a dot.
        Run("wait " + (World.petCfg.attackInterval + 0.05f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        // With a count of 2, the hp lost across the whole pack after one interval is 2 * attack.
        Assert.Equal(2 * World.petCfg.attack, pack.Sum(e => World.gunEnemy.hp - e.hp.Value));
    }
}
