/*
 * Singleton that plays announcer lines for game events through one AudioSource. Each event has its
 * own clip array and remembers its last index, so the same line is not picked twice in a row. A
 * call is dropped if a clip is still playing or the array is empty. Win, game over and after-shop
 * lines also play only by chance.
 */
using UnityEngine;

public class AnnouncerVoiceManager : MonoBehaviour {

    public static AnnouncerVoiceManager instance;
    AudioSource myAS;

    public AudioClip[] Intro;
    public AudioClip[] Win;
    public AudioClip[] GameOver;
    public AudioClip[] BonusRound;
    public AudioClip[] AfterShop;

    int lastIntro = -1;
    int lastWin = -1;
    int lastGameOver = -1;
    int lastBonusRound = -1;
    int lastAfterShop = -1;

    void Awake() {
        // A later duplicate destroys itself and keeps the first instance. That first instance
        // survives scene loads (Start).
        if (instance) Destroy(gameObject);
        else instance = this;

        myAS = GetComponent<AudioSource>();
    }

    void Start() {
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Both ends are inclusive: Random.Range with ints excludes its upper bound, hence to + 1. With
    /// from 0, to 2 and otherThan 1, it rerolls until it gets 0 or 2.
    /// </summary>
    int pickRandom(int from, int to, int otherThan = -1) {
        // A single-element range returns at once, so the reroll loop cannot spin forever on it.
        if (to - from <= 0)
            return from;

        int chosen = Random.Range(from, to + 1);
        while (chosen == otherThan) {
            chosen = Random.Range(from, to + 1);
        }
        return chosen;
    }

    void play(AudioClip clip) {
        myAS.clip = clip;
        myAS.Play();
    }

    public void playIntro() {
        if (myAS.isPlaying) return;
        if (Intro.Length == 0) return;

        lastIntro = pickRandom(0, Intro.Length - 1, lastIntro);
        play(Intro[lastIntro]);
    }

    public void playWin() {

        if (myAS.isPlaying) return;
        if (Win.Length == 0) return;

        float chance = 0.3f;
        // Random.value lies in [0,1], so this line plays on about 30% of calls.
        if (Random.value > chance) return;

        lastWin = pickRandom(0, Win.Length - 1, lastWin);
        play(Win[lastWin]);
    }

    public void playGameOver() {

        if (myAS.isPlaying) return;
        if (GameOver.Length == 0) return;

        float chance = 0.3f;
        if (Random.value > chance) return;

        lastGameOver = pickRandom(0, GameOver.Length - 1, lastGameOver);
        play(GameOver[lastGameOver]);
    }

    public void playBonusRound() {

        if (myAS.isPlaying) return;
        if (BonusRound.Length == 0) return;

        lastBonusRound = pickRandom(0, BonusRound.Length - 1, lastBonusRound);
        play(BonusRound[lastBonusRound]);
    }

    public void playAfterShop() {
        if (myAS.isPlaying) return;
        if (AfterShop.Length == 0) return;

        float chance = 0.4f;
        if (Random.value > chance) return;

        lastAfterShop = pickRandom(0, AfterShop.Length - 1, lastAfterShop);
        play(AfterShop[lastAfterShop]);
    }
}
