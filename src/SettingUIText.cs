/*
 * Translates every non-empty child Text, inactive ones included. Each starting string is recorded
 * as a key at Start and run through I18n.__ then and on every SystemLanguage message, so each
 * retranslation starts from the original key.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class SettingUIText : MonoBehaviour
{
    Dictionary<Text, string> originTextDic = new Dictionary<Text, string>();

    private void Start()
    {
        var texts = GetComponentsInChildren<Text>(true);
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
            }
        }
    }
}
