/*
 * Plays the box scenes through host commands and checks money, dropped items and layers, then
 * tests the weighted pickers and price formulas directly. Active finds live objects by name, also
 * counting instantiated copies whose names end in "(Clone)"; Near accepts a position within 0.1
 * units and is used to tie a drop to its box's ItemPlacePt. The money checks run in order on one
 * player, so each expected total builds on the one before.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Paid, random, shop and console boxes; breakable boxes and objects.</summary>
public class BoxTests : GameTest {
    static GameObject[] Active(string name) => EngineLoop.AllObjects
        .Where(g => g.activeInHierarchy && (g.name == name || g.name == name + "(Clone)")).ToArray();

    static bool Near(GameObject g, Vector3 p) => (g.transform.position - p).magnitude < 0.1f;

    [Fact]
    public void PaidBoxesTakeTheirPriceAndDropTheirItem() {
        StartGame();
        Run("goto Gold");
        // Gold brings the money to 50; the price box then costs 10 (40 left), the shop box 15 (25)
        // and the random box 4 (21).
        Assert.Equal(50, Player.playerMoney.Value);

        Run("goto PriceBox");
        Assert.True(World.eButtonNote.prop.Value);
        var place = Host.FindObject("PriceBox").GetComponent<Box>().ItemPlacePt.position;
        Assert.Contains("PriceBoxPrice=\"10$\"", Run("show"));
        Run("e", "wait 0.3");
        Assert.Equal(40, Player.playerMoney.Value);
        Assert.Contains(Active("Food"), g => Near(g, place));
        // An opened box moves to the MoveItem layer, and pressing e on it again charges nothing.
        Assert.Equal(LayerMask.NameToLayer("MoveItem"), Host.FindObject("PriceBox").layer);
        Run("e", "wait 0.6", "e");
        Assert.Equal(40, Player.playerMoney.Value);

        Run("goto ShopBox");
        Assert.Contains("ShopNum=\"3\"", Run("show"));
        Run("e", "wait 0.3");
        Assert.Equal(25, Player.playerMoney.Value);
        Assert.DoesNotContain("ShopNum", Run("show"));
        Assert.Null(Host.Find<ShopBox>("ShopBox").itemShow.sprite);

        Run("goto RandomBox", "e", "wait 0.3");
        Assert.Equal(21, Player.playerMoney.Value);
    }

    [Fact]
    public void OpenedBreakableBoxExplodesUnderFireAndDropsItsPrize() {
        StartGame();
        Run("fire on", "wait 3", "fire off");   // the map's enemy first, so it does not take the shots
        Run("goto BreakBox", "e", "wait 0.3");
        var box = Host.FindObject("BreakBox");
        var place = box.GetComponent<Box>().ItemPlacePt.position;
        Assert.Equal(LayerMask.NameToLayer("MoveItem"), box.layer);
        // Stepping left gives room to shoot, and turning GuideAutoFocus off keeps the aim fixed to
        // the right, on the box.
        Run("move -1 0", "wait 0.4", "move 0 0", "toggle GuideAutoFocus off", "aim 1 0", "fire on", "wait 1", "fire off");
        Assert.False(box.activeInHierarchy);
        Assert.Contains(Active("Gold"), g => Near(g, place));
        Assert.Equal(SoundManager.Instance.explodeClip, SoundManager.Instance.audioSource.lastPlayed);

        var barrels = Active("Barrel");
        Assert.Equal(2, barrels.Length);
        // The barrel is shot the same way; the extra 0.1 seconds let the explosion finish before
        // the pool check.
        Run("goto Barrel", "move -1 0", "wait 0.4", "move 0 0", "aim 1 0", "fire on", "wait 1.2", "fire off", "wait 0.1");
        // A shot barrel is hidden and, once the explosion finishes, back in its pool.
        Assert.Contains(barrels, b => !b.activeInHierarchy && b.transform.parent.name == "Pool ObjExplode");
    }

    // ---- rules ----

    [Fact]
    public void WeightedPicksFollowTheWeights() {
        var cfg = ScriptableObject.CreateInstance<BoxCfg>();
        cfg.boxItemList = new[] {
            new ItemCfgWeight { cfg = World.gold, weight = 1 },
            new ItemCfgWeight { cfg = World.oil, weight = 0 },
            new ItemCfgWeight { cfg = World.food, weight = 3 },
        };
        // 4000 rolls with weights 1, 0 and 3: oil never appears, and food over gold should come
        // out near 3, accepted between 2.6 and 3.4.
        var rolls = Enumerable.Range(0, 4000).Select(_ => cfg.GetRandomItem().cfg).ToList();
        Assert.DoesNotContain(World.oil, rolls);
        Assert.InRange(rolls.Count(c => c == World.food) / (float)rolls.Count(c => c == World.gold), 2.6f, 3.4f);
        foreach (var w in cfg.boxItemList) w.weight = 0;
        // With every weight at zero, the pick falls back to the first entry, gold.
        Assert.Equal(World.gold, cfg.GetRandomItem().cfg);

        var choose = ScriptableObject.CreateInstance<ChooseBoxCfg>();
        var never = World.randomBox.boxPrefab;
        var boxes = new[] { new WeightBox { prefab = never, weight = 0 }, new WeightBox { prefab = World.consoleChoice.prefabs[0].prefab, weight = 2 } };
        // A zero-weight prefab is never chosen over one weighted 2, checked over 50 draws.
        Assert.All(Enumerable.Range(0, 50), _ => Assert.NotEqual(never, choose.RandomBox(boxes)));
    }

    [Fact]
    public void PriceScalesWithTheFinishedRounds() {
        StartGame();
        DataStore.Instance.finishRoundRatio = 1.25f;
        // At a ratio of 1.25 the prices are 12 and 5, which fit the 10 and 4 seen in the first
        // test scaled up, with 12.5 brought down to 12.
        Assert.Equal(12, World.priceBoxCfg.InitPrice());
        Assert.Equal(5, World.randomBoxCfg.InitPrice());
    }

    [Fact]
    public void ConsolePriceRisesByAddPriceEachSale() {
        StartGame();
        // The price after n earlier sales is 5 + 3n: 5, 8, 11.
        Assert.Equal(new[] { 5, 8, 11 }, new[] { 0, 1, 2 }.Select(World.consoleBoxCfg.ComputePrice).ToArray());
        Run("goto Gold", "goto ConsoleBox");
        Assert.Contains("ConsoleBoxPrice=\"5$\"", Run("show"));
        Run("e", "wait 1.2");
        Assert.Equal(45, Player.playerMoney.Value);
        Assert.Contains("ConsoleBoxPrice=\"8$\"", Run("show"));
        Run("e", "wait 1.2", "e", "wait 1.2");
        // Money goes 50 - 5 = 45, then the next two sales at 8 and 11 leave 26.
        Assert.Equal(45 - 8 - 11, Player.playerMoney.Value);
    }
}
