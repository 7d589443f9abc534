using UnityEngine;

public class DisableOnPlatform : MonoBehaviour {
    public bool WebGL;
    public bool WebPlayer;
    public bool Android;
    public bool iOS;
    // Use this for initialization
    void Awake()
    {
        // Deactivates the object whenever Android is ticked, before any Start on it runs.
        if (Android)
            gameObject.SetActive(false);
    }
}
