using UnityEngine;

public class AddPlayerPrefInt : MonoBehaviour
{
    public string playerPrefName;
    public int amount = 1;

    // Start is called before the first frame update
    void Start() {
        PlayerPrefsManager.AddInt(playerPrefName, amount);
    }
}
