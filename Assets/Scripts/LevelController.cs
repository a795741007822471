using UnityEngine;

/// <summary>
/// The "Mission" level's end: the flight (not part of this code) calls Complete or Fail.
/// </summary>
public class LevelController : MonoBehaviour
{
	/// <summary>The coins that the completed mission paid.</summary>
	public static int Reward;

	[SerializeField] private MissionCompleteScreen _missionCompleteScreen;
	[SerializeField] private MissionFailScreen _missionFailScreen;
	private int _restartPrice;

	private void Awake()
	{
		_missionCompleteScreen.EventContinue += Continue;
		_missionFailScreen.EventContinue += Continue;
		_missionFailScreen.EventRestartMission += Restart;
		_missionFailScreen.EventRetryMission += Retry;
	}

	public void Complete(bool star1, bool star2, bool star3, int reward, int videoReward, int xpReward)
	{
		var user = App.User;
		var previousXP = user.XP;
		Reward = reward;
		user.SoftCurrency += reward;
		user.AddXP(xpReward);
		App.LastPlayedLevel.Level.Completed = true;
		App.SaveGame();
		_missionCompleteScreen.Show(star1, star2, star3, reward, videoReward, previousXP, xpReward);
	}

	public void Fail(int restartPrice, bool retry, string cause)
	{
		_restartPrice = restartPrice;
		_missionFailScreen.Show(restartPrice, retry, cause);
	}

	private void Continue()
	{
		App.GotoModeSelect(App.User.Regions.Selected);
	}

	private void Restart()
	{
		App.PlayLevel(App.LastPlayedLevel.Level);
	}

	/// <summary>Takes the restart price in coins; with too few coins nothing happens.</summary>
	private void Retry()
	{
		if (App.User.SoftCurrency >= _restartPrice)
		{
			App.User.SoftCurrency -= _restartPrice;
			App.SaveGame();
			Restart();
		}
	}
}
