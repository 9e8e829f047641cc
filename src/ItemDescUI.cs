/*
 * Fills the name and description texts, localized, when a non-null ItemDes is published. The note
 * node is shown only while the shared count is above zero.
 */
using System;
using TMPro;
using UniRx;
using UnityEngine;

public class ItemDescUI : MonoBehaviour
{
   public ItemDesValue itemDescSignal;
   public GameObject node;
   public TextMeshProUGUI nameText;
   public TextMeshProUGUI descText;
   public void Start()
   {
        // Resetting the count to 0 keeps the note hidden until something raises it.
        itemDescSignal.count.Value = 0;
        itemDescSignal.prop
            .Where(t => t != null)
            .DistinctUntilChanged()
            .Subscribe(t =>
            {
                Show(t);
            }).AddTo(this);
        itemDescSignal.count
            .Select((j) => j > 0)
            .Subscribe((b) =>
        {
            ShowNote(b);
        })
            .AddTo(this);
   }
    public void ShowNote(bool t)
    {
        node.SetActive(t);
    }
   public void Show(ItemDes cfg)
   {
        nameText.text = I18n.__(cfg.nameKey);
        descText.text = I18n.__(cfg.desKey);
   }


}
