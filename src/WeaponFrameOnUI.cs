/*
 * Sets the label text of one weapon frame slot.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WeaponFrameOnUI : MonoBehaviour
{
    public TextMeshProUGUI txt;

    public void Init(string textStr)
    {
        txt.text = textStr;
    }
}
