/*
 * Shows the rewarded video when it is ready. Only when the viewer finishes it are 80 points added
 * to the saved gamePoints and the bar refreshed, if one named Bar exists. A skipped or failed view
 * only logs.
 */
using UnityEngine;

public class UnityAdsController : MonoBehaviour
{
	public UnityAdsController() {
		
	}
	
    public void ShowRewardedAd()
    {
        // If the placement isn't ready, nothing is shown and no callback runs, so no points are
        // given.
        if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
        {
            var options = new UnityEngine.Advertisements.ShowOptions { resultCallback = HandleShowResult };
            UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
    {
        switch (result)
        {
            case UnityEngine.Advertisements.ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                setGamePoints();
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case UnityEngine.Advertisements.ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
	
	void setGamePoints() {
		var currentPoints = PlayerPrefs.GetInt("gamePoints", 0);
		currentPoints += 80;
		PlayerPrefs.SetInt("gamePoints", currentPoints);
	
		// Find by name returns null in scenes without the bar, so the refresh is skipped there and
		// the points are still saved.
		GameObject bar = GameObject.Find("Bar");
		if (bar != null) {
			bar.GetComponent<BarController>().updateScore();
		}
	}
}
