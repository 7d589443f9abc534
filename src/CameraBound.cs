/*
 * Keeps the camera's orthographic view inside a background map centred on the world origin. The
 * map's size in world units comes from the background sprite's pixel size and scale. Clamp must
 * run after the size is set by Start or setBackground.
 */
using UnityEngine;

public class CameraBound : MonoBehaviour
{
    public Sprite background;
    private float mapX;
    private float mapY;

    // Use this for initialization
    void Start()
    {
        if (background != null)
        {
            init(new Vector2(1f, 1f));
        }
    }

    void init(Vector2 scale)
    {
        // For example, a 2048-pixel-wide sprite at 100 pixels per unit and scale 1 gives 20.48
        // units.
        mapX = background.rect.width * scale.x / background.pixelsPerUnit;
        mapY = background.rect.height * scale.y / background.pixelsPerUnit;
    }

    public void setBackground(Sprite value, Vector2 scale)
    {
        background = value;
        init(scale);
    }

    public void Clamp()
    {
        float height = Camera.main.orthographicSize;
        // Half-width of the view from the half-height and the screen's aspect ratio.
        float width = height * Screen.width / Screen.height;

        float minW = width - mapX / 2;
        float maxW = mapX / 2 - width;
        float minY = height - mapY / 2;
        float maxY = mapY / 2 - height;

        Vector3 v3 = transform.position;
        v3.x = Mathf.Clamp(v3.x, minW, maxW);
        v3.y = Mathf.Clamp(v3.y, minY, maxY);
        transform.position = v3;
    }
}
