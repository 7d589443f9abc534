/*
 * At Start, switches off every Renderer on this object and its active children.
 */
using UnityEngine;

public class DisableChildRenderers : MonoBehaviour {

	void Start () {

        Renderer[] childrenRenderers = GetComponentsInChildren<Renderer>();
        foreach(Renderer r in childrenRenderers)
        {
            r.enabled=false;
        }
	}	
}
