/*
 * Translates only the Text components listed in textParts. Their non-empty starting strings become
 * keys at Start and are replaced by I18n.__ of the key on start and on each SystemLanguage
 * message. Nothing is set up when I18n.Instance is null.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class TranslateUIText : MonoBehaviour
{
    public Text[] textParts;

    Dictionary<Text, string> originTextDic = new Dictionary<Text, string>();

    private void Start()
    {
        if (I18n.Instance == null)
        {
            return;
        }
        foreach (var text in textParts)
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
            item.Key.text = I18n.__(item.Value);
        }
    }
}
