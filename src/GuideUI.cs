/*
 * Steps a tutorial through a set of step panels. guideStep decides which panel is visible, the
 * next button advances it and saves it to PlayerPrefs under "Guide", and the object deactivates
 * once the step reaches the panel count. The auto-focus toggle shows the inverse of
 * handFocusValue, and that setting is saved when the object is disabled.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

public class GuideUI : MonoBehaviour
{
    public Button nextButton;
    public GameObject[] steps;
    public Toggle autoFocusTogge;
    public BoolValue handFocusValue;

    public IntReactiveProperty guideStep = new IntReactiveProperty();

    public void OnAutoFocusToggle(bool on)
    {
        handFocusValue.prop.Value = !on;
    }

    void Start()
    {
        guideStep.Subscribe(n =>
        {
            OnStep(n);
        }).AddTo(this);

        nextButton.OnClickAsObservable().ThrottleFirstFrame(10).Subscribe(_ =>
        {
            OnClickNext();
        }).AddTo(this);

        guideStep.Value = 0;
        autoFocusTogge.isOn = !handFocusValue.prop.Value;
    }

    private void OnDisable()
    {
        DataStore.Instance.SaveAutoFocusSetting(handFocusValue.prop.Value);
    }

    private void OnStep(int n)
    {
        if (n == steps.Length)
        {
            gameObject.SetActive(false);
            return;
        }

        for (int i = 0; i < steps.Length; i++)
        {
            steps[i].SetActive(i == n);
        }

        // Each click hides the next button, and it only reappears one second after the new panel
        // is shown.
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            nextButton.gameObject.SetActive(true);
        }).AddTo(this);

    }

    private void OnClickNext()
    {
        guideStep.Value++;
        PlayerPrefs.SetInt("Guide", guideStep.Value);
        nextButton.gameObject.SetActive(false);
    }
}
