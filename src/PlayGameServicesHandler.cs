using System;
using UnityEngine;

/// <summary>
/// Persistent Google Play Games reporter: the leaderboard score and the achievements, through UnityEngine.Social.
/// </summary>
public class PlayGameServicesHandler : MonoBehaviour {
	public static PlayGameServicesHandler Instance;
	public string leaderboardId;
	public string[] achievementIds;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void PushScoreToLeaderBoard(long score, Action<bool> callback)
	{
		Social.ReportScore(score, leaderboardId, callback);
	}

	public void UnlockAchievement(int index)
	{
		Social.ReportProgress(achievementIds[index], 100.0, null);
	}
}
