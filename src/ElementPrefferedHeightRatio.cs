/*
 * Keeps a layout element's preferred height at a fixed fraction of the screen height, in edit mode
 * too.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(LayoutElement))]
public class ElementPrefferedHeightRatio : MonoBehaviour 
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
        // With ratio 0.25 on a 1080-pixel-high screen, this gives 270.
        elem.preferredHeight = Screen.height * ratio;
    }

}
