/*
 * Runs on the end screen. Awake shows the Chinese or English content to match the system language.
 * It then zeroes the chapter number and the boss count in levelModel, saves through DataStore and
 * hides the return button. OnEnd reveals the button, and clicking it runs OnBack.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class EndUI : MonoBehaviour
{
	public GameObject cnObj;
	public GameObject enObj;

	public Button returnBtn;

	public LevelModel levelModel;

	public LocalPlayerValue localPlayer;

    public GameStatus gameStatus;

	void Awake()
	{
		var isCn = Application.systemLanguage == SystemLanguage.Chinese ||
			Application.systemLanguage == SystemLanguage.ChineseTraditional ||
			Application.systemLanguage == SystemLanguage.ChineseSimplified;

		cnObj.SetActive(isCn);
		enObj.SetActive(!isCn);

		// These are reset before SaveAtFinish, so the saved data already holds the zeroed values.
		levelModel.chapterNum.Value = 0;
		levelModel.travelBossCount.Value = 0;

		DataStore.Instance.SaveAtFinish(levelModel, localPlayer.prop.Value);

		returnBtn.gameObject.SetActive(false);
		returnBtn.OnClickAsObservable().Subscribe(_ => OnBack()).AddTo(this);
	}

	public void OnEnd ()
	{
		returnBtn.gameObject.SetActive(true);
	}

	public void OnBack ()
	{
		// When no MainManager exists, OnBack does nothing, and the time scale and player stay as
		// they are.
		if (MainManager.Instance != null)
		{
			Time.timeScale = 1.0f;

            MainPlayer.Instance.player.Reset();
            // The state is written only when it differs, and it is set before the menu switch.
            if (gameStatus.gameState.Value != GameState.Restart)
                gameStatus.gameState.Value = GameState.Restart;

            MainManager.Instance.SwitchMenu();
		}
	}
}
