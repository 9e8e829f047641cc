/*
 * Shows the player's stats on a stat sheet. Show reads the live player: it fills the level and
 * experience labels, works out attack from the equipped weapon, then passes the player's current
 * config to ShowPlayerConfig. Start sets up the slider to browse the configs in levelList by
 * index. Each whole-number slider change rewrites only the base stats and lvText1, and leaves the
 * attack, weapon and experience labels as Show last set them.
 */
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class AbbyBook : MonoBehaviour
{
    public PlayerConfigLevelList levelList;

    public TextMeshProUGUI nameText;

    public TextMeshProUGUI descText;

    public TextMeshProUGUI attackText;

    public TextMeshProUGUI bulletDamageText;

    public TextMeshProUGUI weaponRatioText;

    public TextMeshProUGUI hpText;

    public TextMeshProUGUI speedText;

	public TextMeshProUGUI lvText;
	public TextMeshProUGUI lvText1;
	public TextMeshProUGUI expText;

    public TextMeshProUGUI bigAttackRatioText;
	public TextMeshProUGUI bigAttackPossibilityText;
	public TextMeshProUGUI curPerSecondText;
    public TextMeshProUGUI jumpCdText;

    public Slider lvSlider;
    
    void Start()
    {
        lvSlider.minValue = 0;
        // The range 0..Length-1 keeps every rounded slider value a valid index into cfgs, so 5
        // configs give the range 0..4.
        lvSlider.maxValue = levelList.cfgs.Length - 1;

        // Rounding first and then dropping repeats means a drag from 2.2 to 2.4 fires once for
        // level 2, not on every float step. AddTo ends the subscription with this component.
        lvSlider.OnValueChangedAsObservable()
			.Select(Mathf.RoundToInt)
			.DistinctUntilChanged()
			.Subscribe(l => OnlvSliderChange(l)).AddTo(this);
    }

	void OnlvSliderChange (int lv)
	{
		lvText1.text = lv.ToString();
		ShowPlayerConfig(levelList.cfgs[lv]);
	}

    public void Show()
    {
        var player = MainPlayer.Instance.player;

        var cfgControl = player.cfgCtrl;
        var playerCfg = cfgControl.prop.Value;
        var weapon = player.weaponManager.weapon.Value;
        
        // With no weapon both ratios stay 0, so the two ratio labels and the attack label all show
        // 0.
        var effectRatio = 0f; 
        var damageRatio = 0f;
        
        if (weapon != null)
        {
            effectRatio = weapon.cfg.EffectRatio(weapon.num.Value);
            damageRatio = weapon.cfg.bulletCfg.damageRatio;
        }

        bulletDamageText.text = damageRatio.ToString();
        weaponRatioText.text = effectRatio.ToString();
        // Attack is the product of the three values: damage 10, damageRatio 1.5 and effectRatio 2
        // show 30.
        attackText.text = (playerCfg.damage * damageRatio * effectRatio).ToString();

        lvText.text = cfgControl.playerLevel.Value.ToString();
        expText.text = cfgControl.playerExp.Value.ToString();

        ShowPlayerConfig(playerCfg);
    }

    private void ShowPlayerConfig(PlayerConfig playerCfg)
	{
        hpText.text = playerCfg.hp.ToString();
        speedText.text = $"{playerCfg.moveSpeed}m/s";

        jumpCdText.text = $"{playerCfg.jumpCoolTime}s";

        bigAttackRatioText.text = $"{playerCfg.bigAttack}x";
        // The chance is stored as a fraction: 0.237 becomes 23.7, rounds to 24 and shows "24%".
        bigAttackPossibilityText.text = $"{Mathf.Round(playerCfg.bigAttackPossibility * 100)}%";
        curPerSecondText.text = playerCfg.curePerSecond.ToString();
	}
}
