/*
 * Keeps one sprite for a decor object and sizes the required BoxCollider to that sprite's width
 * and height, with a depth of 1. Past positions go on a stack, so UndoMove restores them in
 * reverse order. The object deactivates itself in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
public class DecorHandler : MonoBehaviour
{
	Sprite mSprite;
    public bool underCursor = false;
	Stack<Vector3> mUndoPos = new Stack<Vector3>();

	public void Start()
	{
		// hide everything!
		this.gameObject.active = false;
	}

	public void SetSprite(Sprite sp)
	{
		mSprite = sp;

		BoxCollider boxCollider = this.gameObject.GetComponent<BoxCollider>();
		boxCollider.size = new Vector3(sp.width, sp.height, 1);
	}

	public float Z
	{
		get
		{
			return mSprite.GetZ();
		}
	}

	public Sprite Sprite
	{
		get
		{
			return mSprite;
		}
	}

	//---------------------------------------------------------------------------

	public void StoreUndoPos()
	{
		mUndoPos.Push(this.gameObject.transform.position);
	}

	public void UndoMove()
	{
		// Undoing with no stored position leaves the object where it is.
		if (mUndoPos.Count == 0)
			return;
		//recover old pos
		Vector3 oldPos = mUndoPos.Pop();
		this.gameObject.transform.position = oldPos;
	}
}
