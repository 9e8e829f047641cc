/*
 * An openable box the local player buys by standing in its 2D trigger and pressing the E button.
 * When opened, it drops its rolled item through the item's config, or shows an empty effect if
 * there is none. It then plays sound and a light haptic, marks itself opened and deducts its price
 * from the player's money. The opened property drives all visuals: trigger collider, sprite or
 * animation, price label, explode component, layer and shine. Subclasses change the behaviour
 * through CanOpen, DoOpen, OnSuccessOpenBox, PriceText and DecressPlayerMoney.
 */
using System;
using CnControls;
using TapticPlugin;
using TMPro;
using UniRx;
using UnityEngine;
[RequireComponent(typeof(EButtonNote))]
[RequireComponent(typeof(SpriteOutline))]
public class Box : MonoBehaviour {
    public Transform ItemPlacePt;
    public BoxCfg boxCfg;
    public BoxAudioCfg boxAudioCfg;
    public TextMeshPro priceText;
    /// <summary>
    /// Every notification, including forced repeats of the same value, runs OnOpenStateChange.
    /// </summary>
    protected BoolReactiveProperty opened = new BoolReactiveProperty();
    //只有玩家进入触发才能打开箱子
    protected ReactiveProperty<bool> playerInTrigger = new ReactiveProperty<bool>();
    /// <summary>
    /// Rolled from boxCfg in Init; a null cfg means the box holds nothing and opening shows the
    /// empty effect.
    /// </summary>
    protected ItemCfgWeight itemInBox;
    Collider2D boxTrigger;
    IBoxAnim anim;
    protected AudioSource audioSource;
    BoxExplode explodeOpen;
    _2dxFX_Shiny_Reflect shinyEffect;
    public GameStatus gameStatus;

    /// <summary>
    /// Components are optional, so every later use of these is null-checked.
    /// </summary>
    private void Awake() {
        if (anim == null) anim = GetComponent<IBoxAnim>();
        if (audioSource == null) audioSource = GetComponent<AudioSource>();
        if (boxTrigger == null) boxTrigger = GetComponent<Collider2D>();
    }

    /// <summary>
    /// The explode component works only once opened, and the layer moves from "Key" while closed to
    /// "MoveItem" when opened.
    /// </summary>
    private void InitExplode(bool opened) {
        if(explodeOpen == null) explodeOpen = this.transform.GetComponent<BoxExplode>();
        if(explodeOpen!=null){
            explodeOpen.enabled = opened;
        }
        gameObject.layer = opened ? LayerMask.NameToLayer("MoveItem"):LayerMask.NameToLayer("Key");
    }

    /// <summary>
    /// The shine shows only while the box is closed.
    /// </summary>
    private void InitShiny(bool opened) {
        if(shinyEffect == null) {
            shinyEffect = this.transform.GetComponent<_2dxFX_Shiny_Reflect>();
        }
        if(shinyEffect!=null){
            shinyEffect.enabled = !opened;
        }
    }

    protected virtual void Start() {
        this.gameObject.OnTriggerEnter2DAsObservable().Where(other => other.gameObject.tag.Equals("Player"))
            .Subscribe(_ => playerInTrigger.Value = true).AddTo(this);
        this.gameObject.OnTriggerExit2DAsObservable().Where(other => other.gameObject.tag.Equals("Player"))
            .Subscribe(_ => playerInTrigger.Value = false).AddTo(this);

        // The button is polled on each stayStream emission; ThrottleFirst passes the first press
        // and drops any others within 0.5 s, so one press cannot open twice.
        gameStatus.stayStream
            .Where(_ => playerInTrigger.Value && CnInputManager.GetButtonDown("EButton"))
            .ThrottleFirst(TimeSpan.FromSeconds(0.5f))
            .Subscribe(_ => OpenBox()).AddTo(this);
        
        if(anim == null) anim = GetComponent<IBoxAnim>();
        // Subscribing emits the current value at once, and Init then forces a closed notification,
        // so the visuals start in the closed state.
        opened.Subscribe(b => OnOpenStateChange(b)).AddTo(this);
        Init();
    }

    protected virtual void OnOpenStateChange(bool isOpened){
        if (boxTrigger != null) {
            boxTrigger.enabled = !isOpened;
        }
        if(anim!=null){
            anim.ChangeState(isOpened);
        }
        if(isOpened){
            // An opened box shows no price.
            SetPriceText(string.Empty);
        }else{
            SetPriceText(PriceText());
        }
        InitExplode(isOpened);
        InitShiny(isOpened);
    }

    /// <summary>
    /// Resets to closed and rerolls the contents. The forced notify refreshes visuals even when the
    /// box is already closed. Spawners call this right after Instantiate, before Start, and Start
    /// calls it again.
    /// </summary>
    public virtual void Init() {
        opened.SetValueAndForceNotify(false);
        itemInBox = boxCfg.GetRandomItem();
    }

    protected void OpenBox() {
        if (CanOpen()) {
            DoOpen();
        } else {
            if (audioSource != null) audioSource.PlayOneShot(boxAudioCfg.failedAudioClip);
        }
    }

    protected virtual void DoOpen() {
        OnSuccessOpenBox();
    }

    /// <summary>
    /// Returns null when there is no GameManager or no mapDispatch.
    /// </summary>
    protected MapManager GetParentMapManager() {
        MapManager mapManager = null;
        if (GameManager.Instance!=null && GameManager.Instance.mapDispatch!=null) {
            mapManager = GameManager.Instance.mapDispatch.current;
        }
        return mapManager;
    }

    /// <summary>
    /// Order matters: the item drops first, then opened is set, which clears the price text, and
    /// only then is money deducted.
    /// </summary>
    protected virtual void OnSuccessOpenBox() {
        if (audioSource != null) audioSource.PlayOneShot(boxAudioCfg.openedAudioClip);
        if (itemInBox.cfg != null) {
            itemInBox.cfg.PutItem(ItemPlacePt.position, boxCfg.localPlayer.prop.Value, itemInBox.itemNum, GetParentMapManager());
        }
        else {
            boxCfg.PutEmptyEffect(transform.position);
        }
        TapticManager.Impact(ImpactFeedback.Light);
        opened.SetValueAndForceNotify(true);
        DecressPlayerMoney();
    }

    /// <summary>
    /// InitPrice is recomputed here, so the charge follows finishRoundRatio at the moment of
    /// opening.
    /// </summary>
    protected virtual void DecressPlayerMoney() {
        IntReactiveProperty playerMoney = boxCfg.localPlayer.prop.Value.playerMoney;
        // The player pays the shown price.
        playerMoney.Value = playerMoney.Value- boxCfg.InitPrice();
    }

    protected virtual bool CanOpen() {
        return true;
    }

    protected void SetPriceText(string text) {
        priceText.text = text;
    }

    /// <summary>
    /// With InitPrice 12 the label is "12$"; zero or a negative price gives an empty label.
    /// </summary>
    protected virtual string PriceText() {
        if(boxCfg.InitPrice()>0){
            return string.Format("{0}$",boxCfg.InitPrice());
        }
        return string.Empty;
    }
}
