using UnityEngine;
using UnityEngine.Events;

public class DontDestroyOnLoad : MonoBehaviour {
    UnityAction uaSelfDestroy;

    // Use this for initialization
    void Awake()
    {
        // Passing the component still keeps its whole GameObject across scene loads.
        DontDestroyOnLoad(this);

        // Destroy this object when the game is reloaded
        uaSelfDestroy = () => {
            selfDestroy();
        };
        EventsManager.AddListner("ReloadGame", uaSelfDestroy);
    }

    void selfDestroy()
    {
        // Unsubscribes before destroying, so the event does not call into a destroyed object.
        EventsManager.RemoveListner("ReloadGame", uaSelfDestroy);
        Destroy(gameObject);
    }
}
