/*
 * Checks the camera rig, the pixel-size cameras, the weighted sounds and the widget line of the
 * host view, mostly by running host commands and reading the Host.Show() text. Shake builds a
 * CameraShakeValue tied to World.shakeSignal and to the shake virtual camera's noise profile; two
 * tests use it to switch cameras and to read the signal's count of running shakes. Obj looks up
 * objects by exact name among all engine objects.
 */
using System.Linq;
using Cinemachine;
using UnityEngine;
using Xunit;

/// <summary>Camera, sound and the scene's small widgets.</summary>
public class CameraSoundTests : GameTest {
    /// <summary>
    /// Single throws unless exactly one object has the name.
    /// </summary>
    static GameObject Obj(string name) => EngineLoop.AllObjects.Single(g => g.name == name);

    [Fact]
    public void CamerasFollowThePlayerSnapToPixelsAndShakeDuringAShake() {
        StartGame();
        Assert.Contains("camera: MainVCam follows MainPlayer lens 7.2 | camera size 7.2", Host.Show());
        Assert.Same(MainPlayer.Instance.transform, Obj("GameVCam").GetComponent<CinemachineVirtualCamera>().Follow);
        Run("move 0 -1", "wait 1", "move 0 0", "wait 3");
        var cam = Obj("MapCamera").transform.position;
        Assert.InRange(Vector2.Distance(cam, MainPlayer.Instance.transform.position), 0f, 0.2f);
        // The map camera's y lies on a 1/50 grid, so it snaps to 50 pixels per unit.
        Assert.Equal(cam.y * 50, Mathf.Round(cam.y * 50), 3);
        Run("fire on");
        Assert.Equal("FireNoise", Obj("GameVCam").GetComponent<CinemachineBasicMultiChannelPerlin>().m_NoiseProfile.name);
        Run("fire off");
        Shake().Shake(Vector3.right);
        Assert.Contains("camera: ShakeVCam follows MainPlayer", Host.Show());
        Run("wait 0.6");
        Assert.Contains("camera: MainVCam follows MainPlayer", Host.Show());
    }

    /// <summary>
    /// The noise amplitudes X 2 and Y 4 are the base that a shake direction scales into
    /// RunTimeNoise, the shake camera's live profile.
    /// </summary>
    static CameraShakeValue Shake() {
        var s = World.Asset<CameraShakeValue>("TestShake");
        s.shakeSignal = World.shakeSignal;
        s.noiseSettings = World.Asset<NoiseSettings>("TestNoise");
        s.noiseSettings.PositionNoise = new NoiseSettings.TransformNoiseParams[1];
        s.noiseSettings.PositionNoise[0].X.Amplitude = 2;
        s.noiseSettings.PositionNoise[0].Y.Amplitude = 4;
        s.RunTimeNoise = VCamSwitch.Instance.ShakeVcam.GetComponent<CinemachineBasicMultiChannelPerlin>().m_NoiseProfile;
        s.shakeTime = 0.5f;
        return s;
    }

    [Fact]
    public void OverlappingShakesKeepTheShakeCameraUntilTheLastEnds() {
        var s = Shake();
        s.Shake(new Vector3(1, 0, 0));
        Run("wait 0.3");
        s.Shake(new Vector3(0, -0.5f, 0));
        Assert.Equal(2, World.shakeSignal.prop.Value);
        // The second shake, with direction (0, -0.5), sets X to 2 × 0 = 0 and Y to 4 × 0.5 = 2;
        // the size of the negative component is used.
        Assert.Equal(0, s.RunTimeNoise.PositionNoise[0].X.Amplitude);
        Assert.Equal(2, s.RunTimeNoise.PositionNoise[0].Y.Amplitude);
        Run("wait 0.3");
        // The signal counts running shakes. The first started at 0 and ended at 0.5, so at 0.6 one
        // shake remains and the shake camera stays on. The second ends at 0.8, so at 0.9 the count
        // is 0 and the main camera returns.
        Assert.Equal(1, World.shakeSignal.prop.Value);
        Assert.True(VCamSwitch.Instance.ShakeVcam.gameObject.activeSelf);
        Run("wait 0.3");
        Assert.Equal(0, World.shakeSignal.prop.Value);
        Assert.True(VCamSwitch.Instance.mainVcam.gameObject.activeSelf);
        Assert.False(VCamSwitch.Instance.ShakeVcam.gameObject.activeSelf);
    }

    /// <summary>
    /// Both camera kinds turn a target into 360/target pixels per unit and set the size to
    /// 360/picked, so the picks 50 and 100 give 7.2 and 3.6.
    /// </summary>
    [Theory]
    [InlineData(8f, 7.2f)]   // 45 px per unit: 40 and 50 tie, the later wins
    [InlineData(2f, 3.6f)]   // 180 is past the list: 100
    public void CamerasTakeTheNearestPixelsPerUnit(float target, float size) {
        var go = World.Go("TestCam");
        var cam = go.AddComponent<Camera>();
        go.AddComponent<PixelDensityCamera>().targetSize = target;
        var vgo = World.Go("TestVCam");
        var vcam = vgo.AddComponent<CinemachineVirtualCamera>();
        vgo.AddComponent<PixelDensityVCamera>().targetSize = target;
        EngineLoop.Frame();
        Assert.Equal(size, cam.orthographicSize, 4);
        Assert.Equal(size, vcam.m_Lens.OrthographicSize, 4);
    }

    [Fact]
    public void TheWeightedPickFollowsTheWeightsAndSetsTheVolume() {
        var bgm = World.levelModel.levels[0].bgm;
        int second = Enumerable.Range(0, 400).Count(_ => bgm.GetRandomItem() == bgm.clips[1]);
        // Expects about 300 of 400 picks, roughly three quarters, to be the second clip.
        Assert.InRange(second, 260, 340);
        var zero = World.Asset<AudioClipVolume>("Zero");
        zero.clips = new[] { new AudioCfgWeight { clip = World.Clip("z0"), volume = 0.3f }, new AudioCfgWeight { clip = World.Clip("z1"), volume = 0.5f } };
        var src = World.Go("Src").AddComponent<AudioSource>();
        // The weights are left unset; the pick is the first clip, and its volume is copied to the
        // source.
        zero.Play(src);
        Assert.Equal("z0", src.clip.name);
        Assert.Equal(0.3f, src.volume);
    }

    [Fact]
    public void LevelMusicSoundEffectsAndSavedMixerVolumesPlay() {
        // The music volume is saved before Boot, so the mixer reads -12 at start; sfx has nothing
        // saved and shows 0.
        PlayerPrefs.SetFloat("musicVol", -12);
        Host.Boot();
        StartGame();
        Assert.Contains("mixer music -12 sfx 0", Host.Show());
        Run("move 1 0", "jump", "wait 0.1", "move 0 0");
        Assert.Contains("| player jump sound |", Host.Show());
        Run("fire on", "wait 3", "fire off", "goto AdDoor", "e", "wait 6");
        Assert.Contains("| sfx AdDoor sound |", Host.Show());
        // Two more exit doors end chapter 1: chapter 2's music plays at its clip's volume.
        Run("wait 2", "goto ExitDoor", "wait 6", "goto ExitDoor", "wait 6");
        var bgm = MainManager.Instance.BgmAudioSource;
        var pick = World.levelModel.levels[1].bgm.clips.Single(c => c.clip == bgm.clip);
        // The expected volume comes from the picked clip's entry and is formatted with the
        // invariant culture to match the host text.
        Assert.Contains("sound: bgm " + pick.clip.name + " vol " + pick.volume.ToString(System.Globalization.CultureInfo.InvariantCulture), Host.Show());
        Assert.True(bgm.isPlaying);
    }

    [Fact]
    public void WidgetsFollowTheirValues() {
        StartGame();
        string W() => Host.Show().Split('\n').Single(l => l.StartsWith("widgets:"));
        Assert.Contains("ENoteOn off, ENoteOff on, NoBoss on, CamSteady on, FireStick0 on, FireStick1 off", W());
        Run("move 1 0", "wait 0.1");
        Assert.Contains("MoveArrow on angle 0", W());
        Run("move 0 1", "wait 0.1");
        // The arrow angle follows the move direction: right is 0 and up is 90.
        Assert.Contains("MoveArrow on angle 90", W());
        Run("move 0 0");
        Run("fire on", "wait 3");
        Assert.Contains("FireFx on scale 1, IdleFx on scale 0", W());
        Run("fire off", "goto AdsBox");
        Assert.Contains("EBubble on", W());
        Assert.Contains("ENoteOn on, ENoteOff off", W());
        Run("wait 0.5");
        // Half a second in, the bubble is flashing with fractional flash and alpha values; 1.2
        // seconds later it is off.
        Assert.Matches(@"EBubble on flash 0\.\d+ alpha 0\.\d+", W());
        Run("wait 1.2");
        Assert.Contains("EBubble off", W());
        // The expected marker position is cut from the "player:" line: from index 8, at most 12
        // characters, ending at the first ')'.
        Assert.Contains("PlayerMarker on at " + Host.Show().Split('\n').Single(l => l.StartsWith("player:")).Substring(8, 12).Split(')')[0], W());
        World.bossHp.prop.Value = 50;
        Run("slide FireStickMode 1");
        Assert.Contains("NoBoss off", W());
        // A boss HP of 50 turns NoBoss off, and sliding FireStickMode to 1 swaps which fire stick
        // is shown.
        Assert.Contains("FireStick0 off, FireStick1 on", W());
        Shake().Shake(Vector3.one);
        Assert.Contains("CamSteady off", W());
    }
}
