/*
 * Tags an object as a gun by its numeric id, which is filled in when the object is built.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
	public int gunID;
}
