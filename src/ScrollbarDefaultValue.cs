/*
 * Forces the attached Scrollbar to the inspector-set value, writing it at the end of each of the
 * three frames after Start, so changes that other components make during those frames are
 * overridden.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Scrollbar))]
public class ScrollbarDefaultValue : MonoBehaviour
{
    public float value;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(setValue());
    }

    IEnumerator setValue()
    {
        yield return new WaitForEndOfFrame();
        GetComponent<Scrollbar>().value = value;
        yield return new WaitForEndOfFrame();
        GetComponent<Scrollbar>().value = value;
        yield return new WaitForEndOfFrame();
        GetComponent<Scrollbar>().value = value;
    }

}
