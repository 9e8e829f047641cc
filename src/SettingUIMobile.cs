/*
 * A settings panel that ties sliders and toggles to audio mixer parameters and shared bool values.
 * On enable, the sliders load saved volumes from PlayerPrefs. On disable, the current mixer
 * volumes are written back and the three bool settings are saved through DataStore. The auto-focus
 * toggle is the inverse of handFocusValue.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class SettingUIMobile : MonoBehaviour
{
    public Slider musicSlider;
    public Slider sfxSlider;
    public Toggle fixJoyStickToggle;
    public Toggle autoFocusTogge;
    public Toggle dir8Toggle;
    public BoolValue fixJoyStickValue;
    public BoolValue handFocusValue;
    public BoolValue enable8dirValue;
    public AudioMixer mixer;

    private void Start()
    {
        fixJoyStickToggle.isOn = fixJoyStickValue.prop.Value;
        autoFocusTogge.isOn = !handFocusValue.prop.Value;
        dir8Toggle.isOn = enable8dirValue.prop.Value;
    }

    private void OnEnable()
    {
        musicSlider.value = PlayerPrefs.GetFloat("musicVol", 0);
        sfxSlider.value = PlayerPrefs.GetFloat("sfxVol", 0);
    }

    private void OnDisable()
    {
        // GetFloat reads what the mixer holds now, so a mute of -80 set by a toggle is what gets
        // saved.
        mixer.GetFloat("musicVol", out float mVol);
        mixer.GetFloat("sfxVol", out float sfxVol);
        PlayerPrefs.SetFloat("musicVol", mVol);
        PlayerPrefs.SetFloat("sfxVol", sfxVol);
        DataStore.Instance.SaveSetting(fixJoyStickValue.prop.Value, handFocusValue.prop.Value, enable8dirValue.prop.Value);
    }

    public void SetSfxVol(float volume)
    {
        mixer.SetFloat("sfxVol", volume);
    }

    public void SetMusicVol(float volume)
    {
        mixer.SetFloat("musicVol", volume);
    }

    public void OnMusicToggle(bool on)
    {
        if (on)
        {
            mixer.SetFloat("musicVol", 0);
        }
        else
        {
            // -80 dB is the mixer's lowest level, so off mutes the group; on sets 0 dB, not the
            // slider's volume.
            mixer.SetFloat("musicVol", -80);
        }
    }

    public void OnSfxToggle(bool on)
    {
        if (on)
        {
            mixer.SetFloat("sfxVol", 0);
        }
        else
        {
            mixer.SetFloat("sfxVol", -80);
        }
    }

    public void OnFixJoyStickToggle(bool on)
    {
        fixJoyStickValue.prop.Value = on;
    }

    public void OnAutoFocusToggle(bool on)
    {
        handFocusValue.prop.Value = !on;
    }

    public void OnDir8Toggle(bool on)
    {
        enable8dirValue.prop.Value = on;
    }
}
