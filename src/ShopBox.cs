using TMPro;
using UnityEngine;

public class ShopBox : Box
{
    public SpriteRenderer itemShow;
    public TextMeshPro numText;

    public override void Init()
    {
        base.Init();
        // The shown icon comes from a rolled item, so an entry with no cfg cannot be used here.
        itemShow.sprite = itemInBox.cfg.icon;
        // The count is shown only when more than one item is given.
        numText.text = itemInBox.itemNum>1?itemInBox.itemNum.ToString():string.Empty;
    }

    protected override void OnSuccessOpenBox()
    {
        base.OnSuccessOpenBox();
        // The icon and count are cleared so the opened shop box looks empty.
        itemShow.sprite = null;
        numText.text = string.Empty;
    }
}
