/*
 * Flashes lightObject: on for OnTime seconds, then off for OffTime seconds, looping while the
 * component is enabled.
 */
using UnityEngine;
using System.Collections;

public class Blinker : MonoBehaviour
{
    public float OnTime;
    public float OffTime;

    [SerializeField]
    private GameObject lightObject;

    void OnEnable()
    {
        StartCoroutine(Blink());
    }

    void OnDisable()
    {
        // Stopping here means re-enabling starts one fresh loop, not a second one.
        StopAllCoroutines();
    }

    public void Restart()
    {
        // Restart begins again with the light on.
        StopAllCoroutines();
        StartCoroutine(Blink());
    }

    private IEnumerator Blink()
    {
        while (true)
        {
            lightObject.SetActive(true);
            yield return new WaitForSeconds(OnTime);
            lightObject.SetActive(false);
            yield return new WaitForSeconds(OffTime);
        }
    }
}
