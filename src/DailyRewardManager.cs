/*
 * Tracks time toward a daily reward across sessions in PlayerPrefs. Awake adds the time since the
 * last quit to a saved running total in GameConstants.difference. When that total reaches 24
 * hours, Awake logs a claim event and resets the total to zero. OnApplicationQuit adds the
 * session's length and saves both the total and the quit time.
 */
using System;
using UnityEngine;

public class DailyRewardManager : MonoBehaviour
{
    public static event ClaimReward OnClaimReward;

    private void Awake()
    {
        if (PlayerPrefs.GetInt(MyPlayerPrefs.playingForTheFirstTime, 0) == 0)
        {
            PlayerPrefs.SetInt(MyPlayerPrefs.playingForTheFirstTime, 1);
        }
        // GameConstants.adjustTimer limits the time-away step to once per run, even if this object
        // wakes again. The same step records the session start that OnApplicationQuit measures
        // from.
        if (!GameConstants.adjustTimer)
        {
            GameConstants.adjustTimer = true;
            GameConstants.gameStartTime = DateTime.Now.ToBinary();
            currentDate = DateTime.Now;
            // On a first run sysString is missing, so the default is the current time and the time
            // away is zero.
            oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("sysString", DateTime.Now.ToBinary().ToString())));
            TimeSpan difference = currentDate.Subtract(oldDate);
            // The running total saved at the last quit, and the time away is added once per start.
            GameConstants.difference = TimeSpan.Parse(PlayerPrefs.GetString("differnce", difference.ToString()));
            GameConstants.difference += difference;
        }
        Debug.Log(GameConstants.difference.Hours);
        // For example, 20 saved hours plus 5 hours away gives 25, which passes this check and is
        // cleared to zero.
        if (GameConstants.difference.TotalHours >= 24)
        {
            Debug.Log("Claim Reward");
            CustomAnalytics.logDesignEvent(ConsoliAds.Instance.productName + "DailyRewardClaimed");
            GameConstants.difference -= GameConstants.difference;
        }
    }

    private void OnApplicationQuit()
    {
        currentDate = DateTime.Now;
        oldDate = DateTime.FromBinary(GameConstants.gameStartTime);
        GameConstants.difference += currentDate.Subtract(oldDate);
        Debug.Log(GameConstants.difference);
        PlayerPrefs.SetString("sysString", DateTime.Now.ToBinary().ToString());
        PlayerPrefs.SetString("differnce", GameConstants.difference.ToString());
    }

    private System.Collections.IEnumerator ShowDailyAward()
    {
        yield return new WaitForSeconds(1f);
        if (OnClaimReward != null)
        {
            OnClaimReward();
        }
        yield break;
    }

    private DateTime currentDate;

    private DateTime oldDate;

    public delegate void ClaimReward();
}
