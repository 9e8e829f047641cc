/*
 * Records each non-empty child TextMeshProUGUI's starting string at Start as a translation key. On
 * start and on each SystemLanguage message, it sets that text to I18n.__ of the key and its font
 * to I18n.font.
 */
using System.Collections.Generic;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class SettingUITextPro : MonoBehaviour
{
    Dictionary<TextMeshProUGUI, string> originTextDic = new Dictionary<TextMeshProUGUI, string>();

    private void Start()
    {
        var texts = GetComponentsInChildren<TextMeshProUGUI>(true);
        foreach (var text in texts)
        {
            if (!string.IsNullOrEmpty(text.text))
            {
                originTextDic[text] = text.text;
            }
        }
        MessageBroker.Default.Receive<SystemLanguage>().Subscribe(x =>
        {
            SetText();
        }).AddTo(this);
        SetText();
    }

    void SetText()
    {
        foreach (var item in originTextDic)
        {
            if (item.Key != null)
            {
                item.Key.text = I18n.__(item.Value);
                item.Key.font = I18n.font;
            }
        }
    }
}
