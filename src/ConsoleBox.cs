/*
 * A box that can be bought again and again. Each sale rerolls the item and charges the current
 * price. The box shows as opened for one second, then closes, and the price rises by addPrice per
 * sale.
 */
using System;
using UniRx;
using UnityEngine;

public class ConsoleBox : Box
{
    IntReactiveProperty sellTime = new IntReactiveProperty(0);
    /// <summary>
    /// Replaced in Start by a property derived from sellTime; until then it holds 0.
    /// </summary>
    ReactiveProperty<int> price = new ReactiveProperty<int>();

    protected override void Start()
    {
        base.Start();
        // ToReactiveProperty takes the current sellTime at once, so price starts at
        // ComputePrice(0).
        price = sellTime.Select(s=>boxCfg.ComputePrice(s)).ToReactiveProperty();
        price.Subscribe(p=>SetPriceText(PriceText()));
    }

    public override void Init(){
        sellTime.Value = 0;
        // base.Init is not called, so opened is not reset and no item is rolled here. The sorting
        // order comes from y: at y 2.5 it is -40, so lower boxes draw in front.
        GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(transform.position.y*16)*(-1);
    }

    protected override void OnSuccessOpenBox()
    {
        itemInBox = boxCfg.GetRandomItem();
        if (itemInBox.cfg != null) {
            itemInBox.cfg.PutItem(ItemPlacePt.position, boxCfg.localPlayer.prop.Value, itemInBox.itemNum, GetParentMapManager());
        }
        opened.SetValueAndForceNotify(true);
        DecressPlayerMoney();
        // Closing again after one second re-enables the trigger and shows the new price.
        Observable.Timer(System.TimeSpan.FromSeconds(1)).Subscribe(_=>opened.SetValueAndForceNotify(false));
        // The increment comes after charging, so a sale pays the old price; with initPrice 10 and
        // addPrice 5, the first sale costs 10 and the next 15.
        sellTime.Value += 1;
    }

    protected override void DecressPlayerMoney() {
        IntReactiveProperty playerMoney = boxCfg.localPlayer.prop.Value.playerMoney;
        playerMoney.Value = playerMoney.Value- price.Value;
    }

    protected override bool CanOpen()
    {
        return true;
    }

    protected override string PriceText()
    {
        return string.Format("{0}$",price.Value);
    }
}
