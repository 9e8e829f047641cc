/*
 * Starts a host through the menu and checks the networked player's weapons. NetWeapons reaches
 * them through the one WeaponManagerNet in the scene. The first test checks the order of network
 * callbacks, and that aim, fire and slot choice reach the networked WeaponManager. The second pins
 * down how the fire axis comes through its packed form.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The UNET host and the networked player's weapon sync.</summary>
public class NetTests : GameTest {
    /// <summary>
    /// Single throws unless exactly one WeaponManagerNet exists, so this only works after Host has
    /// spawned the networked player.
    /// </summary>
    WeaponManager NetWeapons => Object.FindObjectsOfType<WeaponManagerNet>().Single().GetComponent<WeaponManager>();

    void Host() => Run("wait 4", "click Multi", "click Host", "wait 0.2");

    [Fact]
    public void TheHostSpawnsANetworkedPlayerWhoseAimFireAndWeaponGoThroughCommands() {
        World.bossHp.prop.Value = 5;
        Host();
        Assert.False(MainPlayer.Instance.gameObject.activeSelf);
        Assert.Equal(0, World.bossHp.prop.Value);
        var order = log.ToString().Split('\n').Where(l => l.StartsWith("_On")).ToArray();
        Assert.Equal(new[] { "_OnStartServer", "_OnStartHost", "_OnStartClient", "_OnServerConnect", "_OnClientConnect", "_OnServerReady", "_OnServerAddPlayer" }, order);
        Run("aim 0.5 -1", "fire on");
        Assert.Contains("net player: NetPlayer(Clone) local True weapons Pistol, Shotgun | current Pistol | fire axis (0.5, -1) press True", global::Host.Show());
        Run("click SlotShotgun", "fire off");
        Assert.Equal("Shotgun", NetWeapons.weapon.Value.cfg.name);
        Assert.False(NetWeapons._FirePress.Value);
    }

    [Fact]
    public void TheAxisPackingKeepsHundredthsWithinItsByteAndWrapsPastIt() {
        Host();
        var wm = NetWeapons;
        World.fireAxis.prop.Value = new Vector2(1.27f, -1.28f);
        // 1.27 and -1.28 are 127 and -128 hundredths, the two ends of the range, and both come
        // back unchanged.
        Assert.Equal(new Vector2(1.27f, -1.28f), wm._FireAxis.Value);
        World.fireAxis.prop.Value = new Vector2(0.004f, -0.006f);
        Assert.Equal(new Vector2(0f, -0.01f), wm._FireAxis.Value);
        World.fireAxis.prop.Value = new Vector2(1.28f, 0f);
        // 1.28 is one hundredth past the top, so the test expects it to wrap to -1.28.
        Assert.Equal(new Vector2(-1.28f, 0f), wm._FireAxis.Value);
    }
}
