/*
 * Swaps the font of every child TextMeshProUGUI, inactive ones included, to I18n.font at Start and
 * on each SystemLanguage message, leaving the text unchanged. The components are gathered once, at
 * Start.
 */
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class SettingUITextProOnly : MonoBehaviour
{
    TextMeshProUGUI[] textList;

    private void Start()
    {
        textList = GetComponentsInChildren<TextMeshProUGUI>(true);
        MessageBroker.Default.Receive<SystemLanguage>().Subscribe(x =>
        {
            SetText();
        }).AddTo(this);
        SetText();
    }

    void SetText()
    {
        if (textList != null)
        {
            for (int i = 0; i < textList.Length; i++)
            {
                textList[i].font = I18n.font;
            }
        }
    }
}
