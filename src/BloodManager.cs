/*
 * Spawns blood effects under the TempObjects container. Bursts only get a random spin around their
 * hit point. Splats also get a random vertical flip, a random sprite and a random offset. That
 * offset moves them behind the hit along the given back direction, with some sideways scatter.
 */
using System;
using UnityEngine;

public class BloodManager : MonoBehaviour {
    public static BloodManager instance;

    [SerializeField]
    GameObject PREFAB_BloodSplat;
    [SerializeField]
    GameObject PREFAB_BloodBurst;
    [SerializeField]
    Sprite[] bloodSplats;
    [SerializeField]
    float maxOffsetDistanceBack = 0.7f;
    [SerializeField]
    float maxOffsetDistanceSide = 0.2f;



    void Awake()
    {
        // Plain assignment, so the last BloodManager to wake becomes the instance.
        instance = this;
    }

    public void spawnBloodSplat(Vector3 hitPosition, Vector3 BackDirection)
    {
        GameObject splat = GameObject.Instantiate(PREFAB_BloodSplat);
        splat.transform.SetParent(ContainersManager.TempObjects);

        if (UnityEngine.Random.value > 0.5)
        {
            splat.transform.localScale = new Vector3(
            splat.transform.localScale.x, 
            splat.transform.localScale.y * -1f, 
            splat.transform.localScale.z);
        }

        Vector3 offset = getRandomOffset(BackDirection);
        // The hit's z and the offset's z are both dropped, so splats sit at z = 0.
        splat.transform.position = new Vector3(
            hitPosition.x, hitPosition.y)+
            new Vector3(offset.x,offset.y,0);

        splat.transform.Rotate(new Vector3(0f,0f,UnityEngine.Random.Range(0f, 360f)));

        splat.GetComponent<SpriteRenderer>().sprite = getRandomSprite();
    }

    public void spawnBloodBurst(Vector2 hitPosition)
    {
        GameObject burst = GameObject.Instantiate(PREFAB_BloodBurst);
        burst.transform.SetParent(ContainersManager.TempObjects);
        burst.transform.position = hitPosition;

        burst.transform.Rotate(
            new Vector3
            (
                0f,
                0f,
                UnityEngine.Random.Range(0f, 360f)
            )
        );
        
    }

    Sprite getRandomSprite()
    {
        // The int overload excludes its upper bound, so every index can be picked; this needs at
        // least one sprite.
        int index = UnityEngine.Random.Range(0, bloodSplats.Length);
        return bloodSplats[index];
    }

    Vector3 getRandomOffset(Vector3 BackDirection)
    {
        // Rotates the direction 90° clockwise in the XY plane; for example, back (0,1) gives right
        // (1,0).
        Vector3 right = new Vector3(BackDirection.y, -BackDirection.x, BackDirection.z);

        Vector3 sideOffset = UnityEngine.Random.Range(-maxOffsetDistanceSide, maxOffsetDistanceSide) * right;
        // BackDirection is not normalised, so its length scales both offsets.
        Vector3 backOffset = UnityEngine.Random.Range(0f, maxOffsetDistanceBack) * BackDirection;

        return sideOffset + backOffset;
    }
}
