/*
 * Shows the end-of-level results panel and turns the run's outcome into coins and score.
 * processResults doubles the cash if a rewarded ad was watched within the last 30 minutes, then
 * starts a coroutine. The coroutine resets the panel, rolls random gift items and fades in and
 * counts up each row in turn, adding points per item and per energy and updating the cash bonus
 * live. Only after the last row does it add coins and score to PlayerPrefs and report the total to
 * the leaderboard. btn_MainMenu loads an ad scene or the career menu.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class ResultsUI : MonoBehaviour
{
    //Btns
    public GameObject panel;
    [SerializeField] private Button btn_Shop;

    [SerializeField] AudioClip song;

    /// <summary>
    /// Starts hidden; the panel appears only through Display(true).
    /// </summary>
    void Start()
    {
        Display(false);
    }

    // Text Panel
    [SerializeField] Text cashEarned;
    [SerializeField] Text spatula;
    [SerializeField] Text toaster;
    [SerializeField] Text dvd;
    [SerializeField] Text iron;
    [SerializeField] Text microwave;
    [SerializeField] Text energy;
    [SerializeField] Text totalScore;
    [SerializeField] Text cashBonus;

    /// <summary>
    /// Coins per 100 points: the bonus is (int)(score / 100 * 168.167), so a score of 1000 gives
    /// (int)1681.67 = 1681 coins.
    /// </summary>
    float scoreMultiplier = 168.167f;

    /// <summary>
    /// Showing the panel also swaps LevelManager's AudioSource clip to song and restarts it; hiding
    /// it leaves the music untouched.
    /// </summary>
    public void Display(bool value)
    {
        panel.SetActive(value);

        if (value)   // if we show it...
        {
            LevelManager.instance.GetComponent<AudioSource>().clip = song;
            LevelManager.instance.GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Goes through AdScene only when more than 300 seconds have passed since the last ad and the
    /// noAds flag is not 1; for example, a last ad at 100 s and a current time of 450 s gives 400
    /// &lt; 450, so the ad plays unless ads were removed.
    /// </summary>
    public void btn_MainMenu()
    {
        if (GameManager.instance.lastAdWatched + 300 < Time.time && PlayerPrefs.GetInt(PlayerPrefsManager.InApp.noAds) != 1)
        {
            SceneManager.LoadScene("AdScene");
        }
        else
        {
            SceneManager.LoadScene("CareerMenu");
        }
    }


    /// <summary>
    /// Calculates the results
    /// </summary>
    public void processResults(int _cashEarned, int _giftsQte, int _LifesLeft, float _rollMultiplier)
    {
        // Stops a previous results animation and its fades, so a second call restarts from the
        // defaults; coins are saved only at the end of that coroutine, so an animation stopped
        // here adds nothing.
        StopAllCoroutines();

        // If rewarded ad watched in the last 30min, double the cash
        float timeSinceLastRewardedAd = GameManager.instance.lastRewardedAdWatched + 30 * 60 - Time.time;
        if (timeSinceLastRewardedAd > 0)
        {
            _cashEarned *= 2;
        }

        StartCoroutine(processAnimatedResults(_cashEarned, _giftsQte, _LifesLeft, _rollMultiplier));

    }

    /// <summary>
    /// Hides every row by zeroing its parent's CanvasGroup alpha so fadeIn can reveal it, and
    /// presets the total score and cash bonus from the level score; each Text must sit under a
    /// parent that has a CanvasGroup.
    /// </summary>
    public void DisplayDefaults()
    {
        cashEarned.text = "0";
        cashEarned.transform.parent.GetComponent<CanvasGroup>().alpha = 0;
        spatula.text = "0";
        spatula.transform.parent.GetComponent<CanvasGroup>().alpha = 0;
        toaster.text = "0";
        toaster.transform.parent.GetComponent<CanvasGroup>().alpha = 0;
        dvd.text = "0";
        dvd.transform.parent.GetComponent<CanvasGroup>().alpha = 0;
        iron.text = "0";
        iron.transform.parent.GetComponent<CanvasGroup>().alpha = 0;
        microwave.text = "0";
        microwave.transform.parent.GetComponent<CanvasGroup>().alpha = 0;
        energy.text = "0";
        energy.transform.parent.GetComponent<CanvasGroup>().alpha = 0;
        totalScore.text = LevelManager.instance.getScore().ToString();
        cashBonus.text = "" + (int)(LevelManager.instance.getScore() / 100f * scoreMultiplier);

        btn_Shop.interactable = false;
        btn_Shop.GetComponent<CanvasGroup>().alpha = 0;


    }

    /// <summary>
    /// Runs the rows in a fixed order: cash, spatula, toaster, DVD, iron, microwave, energy, then
    /// the shop button, with a 0.1 s pause before each row after cash. Each counter climbs by
    /// target × deltaTime / 0.6 per frame and is clamped at the target, so it takes about 0.6 s
    /// whatever the target.
    /// </summary>
    IEnumerator processAnimatedResults(int _cashEarned, int _giftsQte, int _LifesLeft, float _rollMultiplier)
    {        //Conditions
        float fadeTime = 0.17f;
        float timeBetweenDisplays = 0.1f;
        float timeToDisplay = 0.6f;

        //Initialization
        int score = LevelManager.instance.getScore();
        DisplayDefaults();
        int spatulaQte = 0;
        int toasterQte = 0;
        int dvdQte = 0;
        int ironQte = 0;
        int microwaveQte = 0;

        // Chooses what items to give
        for (int i = 0; i < _giftsQte; i++)
        {
            // Random.value is in [0,1], so with a multiplier of 1 the odds are microwave 2%, iron
            // 10%, DVD 18%, toaster 30% and spatula 40%. A multiplier of 2 stretches the range to
            // [0,2] and cuts microwave to 1%, making rarer items less likely; a multiplier below 1
            // does the opposite.
            float roll = Random.value * _rollMultiplier;
            if (roll < 0.02f)
            {
                microwaveQte++;
            }
            else if (roll < 0.12f)
            {
                ironQte++;
            }
            else if (roll < 0.30f)
            {
                dvdQte++;
            }
            else if (roll < 0.60f)
            {
                toasterQte++;
            }
            else
            {
                spatulaQte++;
            }
        }

        // Start Anim
        StartCoroutine(fadeIn(cashEarned.transform.parent.GetComponent<CanvasGroup>(), fadeTime));
        // The cash counter changes only the cash bonus text, not score, because cash is added to
        // the bonus separately from the score-based coins.
        if (_cashEarned > 0)
        {
            float currentDisplayedQte = 0;
            while (currentDisplayedQte < _cashEarned)
            {
                currentDisplayedQte += _cashEarned * (Time.deltaTime / timeToDisplay);
                if (currentDisplayedQte > _cashEarned)
                {
                    currentDisplayedQte = _cashEarned;
                }
                cashEarned.text = "" + (int)currentDisplayedQte;
                cashBonus.text = "" + ((int)(score / 100f * scoreMultiplier) + (int)currentDisplayedQte);
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSeconds(timeBetweenDisplays);
        StartCoroutine(fadeIn(spatula.transform.parent.GetComponent<CanvasGroup>(), fadeTime));
        if (spatulaQte > 0)
        {
            float currentDisplayedQte = 0;
            int lastDisplayedInt = 0;
            while (currentDisplayedQte < spatulaQte)
            {
                currentDisplayedQte += spatulaQte * (Time.deltaTime / timeToDisplay);
                if (currentDisplayedQte > spatulaQte)
                {
                    currentDisplayedQte = spatulaQte;
                }
                spatula.text = "" + (int)currentDisplayedQte;
                // Points are added only for the whole units crossed since the last frame, so a
                // frame that jumps from 1.7 to 3.2 adds (3 - 1) × 20 = 40, and the total ends at
                // quantity × 20 because the counter finishes clamped at the quantity.
                score += ((int)(currentDisplayedQte) - lastDisplayedInt) * 20;
                lastDisplayedInt = (int)currentDisplayedQte;
                totalScore.text = "" + score;
                // The bonus shown is the score-based coins plus the full cash, matching what is
                // saved at the end.
                cashBonus.text = "" + ((int)(score / 100f * scoreMultiplier) + _cashEarned);
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSeconds(timeBetweenDisplays);
        StartCoroutine(fadeIn(toaster.transform.parent.GetComponent<CanvasGroup>(), fadeTime));
        if (toasterQte > 0)
        {
            float currentDisplayedQte = 0;
            int lastDisplayedInt = 0;
            while (currentDisplayedQte < toasterQte)
            {
                currentDisplayedQte += toasterQte * (Time.deltaTime / timeToDisplay);
                if (currentDisplayedQte > toasterQte)
                {
                    currentDisplayedQte = toasterQte;
                }
                toaster.text = "" + (int)currentDisplayedQte;
                score += ((int)(currentDisplayedQte) - lastDisplayedInt) * 40;
                lastDisplayedInt = (int)currentDisplayedQte;
                totalScore.text = "" + score;
                cashBonus.text = "" + ((int)(score / 100f * scoreMultiplier) + _cashEarned);
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSeconds(timeBetweenDisplays);
        StartCoroutine(fadeIn(dvd.transform.parent.GetComponent<CanvasGroup>(), fadeTime));
        if (dvdQte > 0)
        {
            float currentDisplayedQte = 0;
            int lastDisplayedInt = 0;
            while (currentDisplayedQte < dvdQte)
            {
                currentDisplayedQte += dvdQte * (Time.deltaTime / timeToDisplay);
                if (currentDisplayedQte > dvdQte)
                {
                    currentDisplayedQte = dvdQte;
                }
                dvd.text = "" + (int)currentDisplayedQte;
                score += ((int)(currentDisplayedQte) - lastDisplayedInt) * 60;
                lastDisplayedInt = (int)currentDisplayedQte;
                totalScore.text = "" + score;
                cashBonus.text = "" + ((int)(score / 100f * scoreMultiplier) + _cashEarned);
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSeconds(timeBetweenDisplays);
        StartCoroutine(fadeIn(iron.transform.parent.GetComponent<CanvasGroup>(), fadeTime));
        if (ironQte > 0)
        {
            float currentDisplayedQte = 0;
            int lastDisplayedInt = 0;
            while (currentDisplayedQte < ironQte)
            {
                currentDisplayedQte += ironQte * (Time.deltaTime / timeToDisplay);
                if (currentDisplayedQte > ironQte)
                {
                    currentDisplayedQte = ironQte;
                }
                iron.text = "" + (int)currentDisplayedQte;
                score += ((int)(currentDisplayedQte) - lastDisplayedInt) * 120;
                lastDisplayedInt = (int)currentDisplayedQte;
                totalScore.text = "" + score;
                cashBonus.text = "" + ((int)(score / 100f * scoreMultiplier) + _cashEarned);
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSeconds(timeBetweenDisplays);
        StartCoroutine(fadeIn(microwave.transform.parent.GetComponent<CanvasGroup>(), fadeTime));
        if (microwaveQte > 0)
        {
            float currentDisplayedQte = 0;
            int lastDisplayedInt = 0;
            while (currentDisplayedQte < microwaveQte)
            {
                currentDisplayedQte += microwaveQte * (Time.deltaTime / timeToDisplay);
                if (currentDisplayedQte > microwaveQte)
                {
                    currentDisplayedQte = microwaveQte;
                }
                microwave.text = "" + (int)currentDisplayedQte;
                // Per-item points rise with rarity: 20, 40, 60, 120 and 300 from spatula to
                // microwave.
                score += ((int)(currentDisplayedQte) - lastDisplayedInt) * 300;
                lastDisplayedInt = (int)currentDisplayedQte;
                totalScore.text = "" + score;
                cashBonus.text = "" + ((int)(score / 100f * scoreMultiplier) + _cashEarned);
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSeconds(timeBetweenDisplays);
        StartCoroutine(fadeIn(energy.transform.parent.GetComponent<CanvasGroup>(), fadeTime));
        if (_LifesLeft > 0)
        {
            float currentDisplayedQte = 0;
            int lastDisplayedInt = 0;
            while (currentDisplayedQte < _LifesLeft)
            {
                // Halves the display time, so energy counts up in about 0.3 s; each life is worth
                // 30 points.
                currentDisplayedQte += _LifesLeft * (Time.deltaTime / (timeToDisplay / 2));
                if (currentDisplayedQte > _LifesLeft)
                {
                    currentDisplayedQte = _LifesLeft;
                }
                energy.text = "" + (int)currentDisplayedQte;
                score += ((int)(currentDisplayedQte) - lastDisplayedInt) * 30;
                lastDisplayedInt = (int)currentDisplayedQte;
                totalScore.text = "" + score;
                cashBonus.text = "" + ((int)(score / 100f * scoreMultiplier) + _cashEarned);
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSeconds(timeBetweenDisplays);
        // The shop button becomes clickable only once every row has finished. The saving below
        // comes after it, with coins equal to cash plus (int)(score / 100 × 168.167); for example,
        // 500 cash and a score of 2000 give 500 + 3363 = 3863.
        btn_Shop.interactable = true;
        StartCoroutine(fadeIn(btn_Shop.GetComponent<CanvasGroup>(), fadeTime));

        // Finally add to player persistance
        PlayerPrefsManager.AddInt(PlayerPrefsManager.Coins, _cashEarned + (int)(score / 100f * scoreMultiplier));
        PlayerPrefsManager.AddInt(PlayerPrefsManager.TotalScore, score);



        // Reports the cumulative TotalScore read back from PlayerPrefs after the addition above,
        // not this run's score; the result callback ignores success.
        Social.ReportScore(PlayerPrefs.GetInt(PlayerPrefsManager.TotalScore), "YOUR_LEADERBOARD_ID", (bool success) => { });




    }

    /// <summary>
    /// Raises alpha by deltaTime / time each frame and clamps it at 1, so a time of 0.17 takes
    /// about 0.17 s; a group already at 1 returns at once.
    /// </summary>
    IEnumerator fadeIn(CanvasGroup cg, float time)
    {
        while (cg.alpha < 1)
        {
            cg.alpha += (Time.deltaTime / time);
            cg.alpha = Mathf.Clamp01(cg.alpha);
            yield return new WaitForEndOfFrame();
        }
    }
}
