/*
 * Lazily creates one shared instance that initializes Unity Ads on first access, then shows
 * rewarded videos; a finished view adds AD_PER_UNDO hints and refreshes the undo button given to
 * SetUndoButton, which must be set beforehand.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UnityAdsManager {
	private static UnityAdsManager manager;
	private static string PLACEMENT_ID = "rewardedVideo";
	private static string ANDROID_GAME_ID = "YOUR_GAME_ID";
	private static UndoButton undoButton;
	private const int AD_PER_UNDO = 10;

	public UnityAdsManager() {
	}

	public static UnityAdsManager GetInstance() {
		if(manager == null) {
			manager = new UnityAdsManager();
			Advertisement.Initialize (ANDROID_GAME_ID);
		}
		return manager;
	}

	public void ShowRewardedAd() {
		// If the placement isn't ready, nothing is shown and managerWorking stays unchanged.
		if (Advertisement.IsReady(PLACEMENT_ID))
		{
			GameManager.instance.managerWorking = true;
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show(PLACEMENT_ID, options);
		}
	}

	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			PreferenceManager.instance.AddHint(AD_PER_UNDO);
			undoButton.Refresh ();
			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			break;
		}

		// Cleared for every result, including skipped and failed views.
		GameManager.instance.managerWorking = false;
	}

	public static void SetUndoButton(UndoButton button) {
		undoButton = button;
	}
}
