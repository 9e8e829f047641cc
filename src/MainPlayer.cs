/*
 * Persistent singleton that owns the local PlayerControl and wires shared data assets to it. Awake
 * binds the position asset to the player object and clears the E-button flag. Init runs for each
 * new or continued run. It connects the movement and skill inputs, points the camera at this
 * transform, sets level and experience, and publishes the player as the local player.
 */
using UnityEngine;

[RequireComponent (typeof (PlayerControl))]
/// <summary>
/// 一定要挂载在GameManager物体上，使游戏的生命周期与其同步
/// </summary>
public class MainPlayer : MonoBehaviour {
	public static MainPlayer Instance;

	public PositionValue playerPos;
	public PlayerControl player;
	public BoolValue playerEButton;

	public Vector2Value playerMoveAxis;
	public Vector2Value playerFireAxis;
	public UnitValue playerSkillSignal;

	public LocalPlayerValue localPlayer;


	void Awake () {
		DontDestroyOnLoad (gameObject);
		Instance = this;
		player = GetComponent<PlayerControl> ();

		playerPos.Init (player.gameObject);
		playerEButton.prop.Value = false;
	}

	public void Init(int lv, int exp) {
		playerEButton.prop.Value = false;
		player._MoveAxis = playerMoveAxis.prop;
		player._SkillSignal = playerSkillSignal.prop;

		VCamSwitch.Instance.BindPlayer (transform);
		player.Init (lv, exp);
		localPlayer.prop.Value = player;
	}
}
