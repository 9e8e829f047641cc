/*
 * Drives the in-level HUD and the menus layered over it. Init binds the player's health, money,
 * level, experience and weapon streams to the HUD, and the subscriptions go into disposables so
 * OnRestart can end them, while Start wires the menu buttons. Each menu sets the shared state to
 * InLevelPause and hides the in-level canvases, and OnBack restores InLevel and closes every
 * overlay. On EndLose the lose screen offers restart, which resets the player and switches to
 * Restart, or a rewarded relive.
 */
using DG.Tweening;
using System;
using TLib.Unit;
using TMPro;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class GameUI : MonoBehaviour
{
    public GameStatus gameStatus;
    
    public FloatReactiveProperty playerHP;
    public FloatReactiveProperty playerMaxHP;
    public ReactiveProperty<Weapon> playerWeaponValue;
    public IntReactiveProperty playerMoney;
    private PlayerConfigControl playerCfgCtrl;
    public LevelModel levelModel;
    private PlayerControl _player;
    public TextMeshProUGUI hpText;
    public TextMeshProUGUI moneyText;
    public Image hpBar;
    public TextMeshProUGUI LvText;
    public Image expBar;
    public EndNote endLose;
    public BulletCountUI bulletCountUI;
    public WeaponScroll weaponScroll;
    public GameObject pauseCanvas;
    public GameObject infoCanvas;
    public GameObject joysticKCanvas;
    public GameObject packageCanvas;
    public GameObject weaponCanvas;
    public GameObject gunBookCanvas;
    public GameObject enemyBookCanvas;
    public GameObject abbyBookCanvas;
    public AbillityPanel abilityPanel;
    public Button abiltyBtn;
    public Button pauseBtn;
    public Button enemyBookBtn;
    public Button gunBookBtn;
    public Button abbyBookBtn;
    public GuideUI guide;
    /// <summary>
    /// Holds the subscriptions of one play session; Clear disposes them all while the component
    /// lives on.
    /// </summary>
    CompositeDisposable disposables = new CompositeDisposable();
    void Start()
    {

        pauseBtn.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(0.2f)).Subscribe( _ =>
        {
            OnPause();
        }).AddTo(this);
        abiltyBtn.OnClickAsObservable().Subscribe(_ =>
        {
            OnPackage();
        }).AddTo(this);
        enemyBookBtn.OnClickAsObservable().Subscribe(_ =>
        {
            OnEnemyBookClick();
        }).AddTo(this);

       gunBookBtn.OnClickAsObservable().Subscribe(_ =>
       {
           OnGunBookClick();
       }).AddTo(this);

       abbyBookBtn.OnClickAsObservable().Subscribe(_ =>
       {
           OnAbbyBookClick();
       }).AddTo(this);
    }
    /// <summary>
    /// Runs on every enable, so the guide reopens each time until the Guide pref becomes nonzero.
    /// </summary>
    private void OnEnable()
    {
        ShowGuide();
    }
    public void Init(PlayerControl player)
    {
        if(player == null)
        {
            Debug.LogError("GameUI player null init");
        }
        // The player's reactive values are copied into fields that InitHp and InitExpAndLv
        // subscribe to, so Init must run before them.
        _player = player;
        playerHP = player.playerHP;
        playerMaxHP = player.playerMaxHP;
        playerMoney = player.playerMoney;
        playerCfgCtrl = player.cfgCtrl;
        playerWeaponValue = player.weaponManager.weapon;
        
       
        InitHp();
        InitExpAndLv();
        playerMoney.Select(h => Mathf.CeilToInt(h))
        .Subscribe(h =>
        {
            moneyText.text = h.ToString();
        }).AddTo(disposables).AddTo(this);

        WatchEndLose();

        playerWeaponValue.Subscribe(w => { OnWeaponChange(w); }).AddTo(disposables).AddTo(this);
        OnWeaponChange(playerWeaponValue.Value);
        weaponScroll.Init(player, disposables);
    }
    /// <summary>
    /// First() opens the lose screen once per death; Init and Relive each watch for the next one.
    /// </summary>
    private void WatchEndLose()
    {
        gameStatus.gameState.Where(s=>s==GameState.EndLose).First().Subscribe(s =>
        {
            OnEndLose();
        }).AddTo(disposables).AddTo(this);
    }
    private void InitHp()
    {
        // Health is clamped and rounded for the label, so h=-3 with max=50.4 reads "0/50".
        playerHP.CombineLatest(playerMaxHP, (h, max) => 
        string.Format("{0}/{1}", Mathf.RoundToInt(Mathf.Clamp(h, 0, max)),
        Mathf.RoundToInt(max))).Subscribe(s =>
        {
            hpText.text = s;
        }).AddTo(disposables).AddTo(this);
        
        // Non-positive maxima are dropped so the fraction never divides by zero.
        playerHP.CombineLatest(playerMaxHP.Where(x=>x>0),
            (h ,max) => Mathf.Clamp(h, 0, max) / max)
            .Subscribe(x => {
                OnHPChange(x);
            }
            ) .AddTo(disposables).AddTo(this);
        
     }
    private void OnHPChange(float x)
    {
        hpBar.DOFillAmount(x ,0.1f);
    }

    private void InitExpAndLv()
    {
        // A player already at full level gets the Max label and a full bar, with no level or
        // experience subscriptions.
        if (playerCfgCtrl.fullLevel.Value)
        {
            OnLvMax();
        }
        else
        {
            // TakeWhile ends the label stream at the first level that arrives once fullLevel is
            // true, so that value never overwrites "Max".
            playerCfgCtrl.playerLevel.TakeWhile(l => !playerCfgCtrl.fullLevel.Value)
                .Subscribe(l =>
                {
                    LvText.text = string.Format("Lv {0}", l);
                })
                .AddTo(disposables).AddTo(this);
            // The bar is recomputed when either the experience or the level config changes, with
            // c.exp used as the upper bound.
            playerCfgCtrl.playerExp.CombineLatest(playerCfgCtrl.prop,
                (exp, c) => {
                    return ExpPercent(exp, c.exp, playerCfgCtrl);
                })
                .TakeWhile(l => !playerCfgCtrl.fullLevel.Value)
                .Subscribe(x =>
                {
                    OnExpChange(x);
                })
                .AddTo(disposables).AddTo(this);
            // The two streams above stop at their next value, and this one sets Max as soon as
            // fullLevel turns true.
            playerCfgCtrl.fullLevel.Where(b=>b)
                .Subscribe(b =>
                {
                    OnLvMax();
                }) .AddTo(disposables).AddTo(this);
        }
    }
    /// <summary>
    /// Progress between the previous level's experience and c: pre=100, c=300, exp=250 gives 0.75.
    /// Experience below pre, or c not above pre, returns 0 instead of a negative value or a
    /// division by zero.
    /// </summary>
    private float ExpPercent(int exp , int c ,PlayerConfigControl playerCfgCtrl)
    {
        var pre = playerCfgCtrl.LastLevelExp();
        if (exp >= pre && c > pre)
        {
            return (exp - pre) / (float)(c - pre);
        }
        return 0;
    }
    private void OnExpChange(float x )
    {
        expBar.DOFillAmount(x, 0.1f);
    }

    /// <summary>
    /// Called both when Init finds the player at full level and when fullLevel turns true later.
    /// </summary>
    private void OnLvMax()
    {
        LvText.text = "Max";
        OnExpChange(1);

    }
    private void OnDestroy()
    {
        disposables.Clear();
    }
    /// <summary>
    /// A null weapon hides the bullet counter.
    /// </summary>
    private void OnWeaponChange(Weapon w)
    {
        if (w == null)
        {
            bulletCountUI.gameObject.SetActive(false);
        }
        else
        {
            bulletCountUI.gameObject.SetActive(true);
            bulletCountUI.Init(w);
        }
    }
    /// <summary>
    /// The restart and relive subscriptions go only into disposables, which OnRestart clears; a
    /// rewarded relive ad revives the player.
    /// </summary>
    private void OnEndLose()
    {
        
        endLose.gameObject.SetActive(true);
        // The restart handler resets the main player before OnRestart switches the state.
        endLose.OnRestartClick().Subscribe(_ =>
        {
            MainPlayer.Instance.player.Reset();
            OnRestart();
        }).AddTo(disposables);
        // Only a true reward result counts, and First ends the stream after one relive.
        endLose.ReliveBtn.OnAdsClickRewardObservable().Where(b => b).First().Subscribe(_ =>
        {
            Relive();
        }).AddTo(disposables);
    }
    private void Relive()
    {
        _player.Init(_player.cfgCtrl.playerLevel.Value, _player.cfgCtrl.playerExp.Value);
        endLose.gameObject.SetActive(false);
        // The state has to leave EndLose before WatchEndLose subscribes, because the reactive
        // property replays its current value and the new watcher would fire at once.
        gameStatus.gameState.Value = GameState.InLevel;
        WatchEndLose();
    }
    public void OnRestart()
    {
        // Once the state is Restart, further calls do nothing, so disposables is cleared only
        // once.
        if(gameStatus.gameState.Value != GameState.Restart)
        {
            disposables.Clear();
            endLose.gameObject.SetActive(false);
            gameStatus.gameState.Value = GameState.Restart;
        }
        
    }
    public void OnPause()
    {
        // Pausing while already paused is a no-op, so Escape and the app-pause callback can both
        // call this.
        if (gameStatus.gameState.Value != GameState.InLevelPause)

        {
            gameStatus.gameState.Value = GameState.InLevelPause;
            pauseCanvas.SetActive(true);
            SetInLevelUI(false);
        }
    }
    /// <summary>
    /// Closes every overlay whichever one is open and returns control to the level.
    /// </summary>
    public void OnBack()
    {
        gameStatus.gameState.Value = GameState.InLevel;
        pauseCanvas.SetActive(false);
        packageCanvas.SetActive(false);
        gunBookCanvas.SetActive(false);
        enemyBookCanvas.SetActive(false);
        abbyBookCanvas.SetActive(false);
        SetInLevelUI(true);

    }
    public void OnSave()
    {
        DataStore.Instance.SaveDatas(levelModel, MainPlayer.Instance.player);
    }
    public void OnPackage()
    {
        // Unlike OnPause there is no state check, and each opening rebuilds the ability rows
        // through Show.
        gameStatus.gameState.Value = GameState.InLevelPause;
        packageCanvas.SetActive(true);
        SetInLevelUI(false);
        abilityPanel.Show();
    }
    /// <summary>
    /// The three in-level canvases are always shown or hidden together.
    /// </summary>
    private void SetInLevelUI(bool on)
    {
        infoCanvas.SetActive(on);
        joysticKCanvas.SetActive(on);
        weaponCanvas.SetActive(on);
    } 
    public void OnEnemyBookClick()
    {
        gameStatus.gameState.Value = GameState.InLevelPause;
        enemyBookCanvas.SetActive(true);
        SetInLevelUI(false);
    }
    public void OnGunBookClick()
    {
        gameStatus.gameState.Value = GameState.InLevelPause;
        gunBookCanvas.SetActive(true);
        SetInLevelUI(false);
    }
    public void OnAbbyBookClick()
    {
        gameStatus.gameState.Value = GameState.InLevelPause;
        abbyBookCanvas.SetActive(true);
        abbyBookCanvas.GetComponent<AbbyBook>().Show();
        SetInLevelUI(false);
    }
    public void ShowGuide()
    {
        // The guide shows while the Guide pref is 0, which is also its value when the key is
        // absent.
        if (PlayerPrefs.GetInt("Guide", 0) == 0)
        {
            guide.gameObject.SetActive(true);
        }
    }
    private void Update()
    {
        // Escape first closes any open menu; otherwise it pauses, and when the pause canvas is
        // already up it hands over to PauseUI.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (packageCanvas.activeSelf || 
                gunBookCanvas.activeSelf ||
                abbyBookCanvas.activeSelf || 
                enemyBookCanvas.activeSelf)
            {
                OnBack();
            }
            else if (!pauseCanvas.activeSelf)
            {
                OnPause();
            }
            else
            {
                pauseCanvas.GetComponent<PauseUI>().OnEsc();
            }
        }
    }
    /// <summary>
    /// Pauses when the app goes to the background; the resume and start calls (false) leave the
    /// game as it is.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            OnPause();
        }
    }


}
