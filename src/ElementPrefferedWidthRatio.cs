/*
 * Keeps a layout element's preferred width at a fixed fraction of the screen width, in edit mode
 * too.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(LayoutElement))]
public class ElementPrefferedWidthRatio : MonoBehaviour 
{
    [Range(0f, 1f)]
    public float ratio;
    private LayoutElement elem;

	void Awake()
	{
		elem = GetComponent<LayoutElement>();
	}

    void Update()
    {
        // With ratio 0.5 on a 1920-pixel-wide screen, this gives 960.
        elem.preferredWidth = Screen.width * ratio;
    }

}
