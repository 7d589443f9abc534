using UnityEngine;

public class BackgroundManager : MonoBehaviour {


    // Use this for initialization
    void Start() {
        // Activate the clamping by the map size
        Camera.main.GetComponent<CameraBound>().setBackground(GetComponent<SpriteRenderer>().sprite, new Vector2(transform.localScale.x, transform.localScale.y));
    }
}
