/*
 * Runs the pause menu. Each enable shows the pause panel and hides settings, the settings button
 * swaps the two, and the home button replaces the button row with a confirm prompt. Confirming
 * sets time scale to 1, resets the player and calls gameUI.OnRestart; declining brings back the
 * buttons. OnEsc closes an open prompt, and otherwise hands control to gameUI.OnBack.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

public class PauseUI : MonoBehaviour
{
    public GameObject pauseUI;
    public GameObject settingUI;
    public Button homeBtn;
    public Button settingBtn;
    public Button yesBackBtn;
    public Button noBackBtn;
    public GameObject backQueryObj;
    public GameObject btnObj;
    public GameUI gameUI;

    private void Start()
    {
        // Every button here ignores further clicks for 10 frames after one is handled.
        settingBtn.OnClickAsObservable().ThrottleFirstFrame(10).Subscribe(_ =>
        {
            OnSettingClick();
        }).AddTo(this);

        homeBtn.OnClickAsObservable().ThrottleFirstFrame(10).Subscribe(_ =>
        {
            OnHomeBtnClick();
        }).AddTo(this);
        noBackBtn.OnClickAsObservable().ThrottleFirstFrame(10).Subscribe(_ =>
        {
            OnNoBackClick();
        }).AddTo(this);
        yesBackBtn.OnClickAsObservable().ThrottleFirstFrame(10).Subscribe(_ =>
        {
            OnYesBackClick();
        }).AddTo(this);
    }

    private void OnEnable()
    {
        pauseUI.SetActive(true);
        settingUI.SetActive(false);
    }

    private void OnSettingClick()
    {
        pauseUI.SetActive(false);
        settingUI.SetActive(true);
    }

    private void OnHomeBtnClick()
    {
        backQueryObj.SetActive(true);
        btnObj.SetActive(false);
    }

    private void OnNoBackClick()
    {
        backQueryObj.SetActive(false);
        btnObj.SetActive(true);
    }

    private void OnYesBackClick()
    {
        Time.timeScale = 1;
        MainPlayer.Instance.player.Reset();
        gameUI.OnRestart();
    }

    public void OnEsc()
    {
        if (backQueryObj.activeSelf)
        {
            OnNoBackClick();
        }
        else
        {
            gameUI.OnBack();
        }
    }
}
