/*
 * Attaches one public inspector flag, rotatePlacedObject, to a GameObject; the class has no
 * behaviour of its own.
 */
using UnityEngine;

public class CDragDropSurface : MonoBehaviour 
{
	public bool rotatePlacedObject = false;
}
