using UnityEngine;

public class DisableOnPlatform : MonoBehaviour {
    public bool WebGL;
    public bool WebPlayer;
    public bool Android;
    public bool iOS;
    // Use this for initialization
    void Awake()
    {
        // Deactivates the object when the platform it runs on is ticked, before any Start on it runs.
        bool disable = false;
#if UNITY_ANDROID
        disable = Android;
#elif UNITY_IOS
        disable = iOS;
#elif UNITY_WEBGL
        disable = WebGL;
#elif UNITY_WEBPLAYER
        disable = WebPlayer;
#endif
        if (disable)
            gameObject.SetActive(false);
    }
}
