/*
 * Reports game progress to the platform's social achievement service. setAllAchievementsProgress
 * derives a 0–100 percentage from saved player data for each achievement, stores it with
 * setAchievementProgress, and hands it to SubmitAchievement. Achievements stored elsewhere are
 * only resubmitted. Each achievement uses two PlayerPrefs keys: its name holds the float progress,
 * and its code holds a reported flag. The code is also the id sent to Social.ReportProgress.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AchievementsManager : MonoBehaviour {

    public static void setAllAchievementsProgress()
    {
        SubmitAchievement(PlayerPrefsManager.Achievements.PerfectRun, PlayerPrefsManager.Achievements.PerfectRun_code);

        // Read as an int but stored in a float, so the divisions below keep fractions.
        float progress = PlayerPrefs.GetInt(PlayerPrefsManager.LastCompletedLevel);

        // For example, last level 25 gives 250 here and 50 for Level100. SubmitAchievement clamps
        // the 250 down to 100.
        setAchievementProgress(PlayerPrefsManager.Achievements.Level10, PlayerPrefsManager.Achievements.Level10_code, (progress / 10 * 100));
        setAchievementProgress(PlayerPrefsManager.Achievements.Level20, PlayerPrefsManager.Achievements.Level20_code, (progress / 20 * 100));
        setAchievementProgress(PlayerPrefsManager.Achievements.Level50, PlayerPrefsManager.Achievements.Level50_code, (progress / 50 * 100));
        setAchievementProgress(PlayerPrefsManager.Achievements.Level100, PlayerPrefsManager.Achievements.Level100_code, (progress / 100 * 100));
        setAchievementProgress(PlayerPrefsManager.Achievements.Level500, PlayerPrefsManager.Achievements.Level500_code, (progress / 500 * 100));
        setAchievementProgress(PlayerPrefsManager.Achievements.Level1000, PlayerPrefsManager.Achievements.Level1000_code, (progress / 1000 * 100));

        SubmitAchievement(PlayerPrefsManager.Achievements.Consumable, PlayerPrefsManager.Achievements.Consumable_code);

        float gunsProgress = PlayerPrefs.GetInt(PlayerPrefsManager.Guns.lastUnlockedGunID);
        // Progress is the ratio of the last unlocked gun id to the last gun id in the list.
        setAchievementProgress(PlayerPrefsManager.Achievements.BuyAllGuns, PlayerPrefsManager.Achievements.BuyAllGuns_code, (gunsProgress / GunsList.instance.getLastGunID() * 100));

        SubmitAchievement(PlayerPrefsManager.Achievements.FirstUpgrade, PlayerPrefsManager.Achievements.FirstUpgrade_code);
        bool hasAGun = GunsList.instance.getDroppableGunsQte() > 0;
        // A zero result is stored but never reported, because SubmitAchievement needs progress
        // above 0.
        setAchievementProgress(PlayerPrefsManager.Achievements.FirstGun, PlayerPrefsManager.Achievements.FirstGun_code, hasAGun ? 100 : 0);
    }

    static void SubmitAchievement(string name, string code)
    {
        float progress = PlayerPrefs.GetFloat(name);
        // Only the reported value is clamped; the stored float keeps what setAchievementProgress
        // wrote.
        progress = Mathf.Clamp(progress, 0, 100);
        
        // Once any report succeeds, the code flag stays 1 and this achievement is skipped on every
        // later call.
        if (PlayerPrefs.GetInt(code) < 1 && progress > 0 )
        {
            Debug.Log("Reporting achievement " + name + "...");
            Social.ReportProgress(code, progress, (bool success) =>
            {
                if(success)
                {
                    // Set inside the asynchronous callback, so a report still pending can be sent
                    // again.
                    PlayerPrefs.SetInt(code, 1);
                    Debug.Log("Report successful");
                }
                else
                {
                    Debug.Log("Report failed");
                }
            });
            
        }
    }
    
    public static void setAchievementProgress(string name, string code, float progress)
    {
        PlayerPrefs.SetFloat(name, progress);
        SubmitAchievement(name, code);
    }
}
