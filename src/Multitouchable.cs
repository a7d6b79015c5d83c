/*
 * Base class with empty virtual touch-down, drag and touch-up hooks for subclasses to override.
 */
using UnityEngine;

public class Multitouchable : MonoBehaviour
{
	public bool canMoveOutside;
	
	public virtual void OnTouchDown(Vector3 touchPos, bool moved = false)
	{
	}

	public virtual void OnTouchDrag(Vector3 touchPos)
	{
	}
	
	public virtual void OnTouchUp(bool moved = false)
	{
	}
}
