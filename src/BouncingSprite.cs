/*
 * Gives a press-and-release bounce through gesture events. While pressed, the object shrinks
 * toward minScale; on release it grows past maxScale and then settles back to scale 1.
 */
using UnityEngine;
using System;
using BRIVETO.UI;
using TouchScript.Gestures;

public class BouncingSprite : MonoBehaviour
{
	public	Action<BouncingUI>	clickCallBack;
	public	float maxScale = 1.04f;
	public	float minScale = 0.95f;
	private	float curScale = 1.0f;
	private	bool clicked = false;
	private	bool bouncedOut = false;
	private PressGesture	pGesture;
	private ReleaseGesture	rGesture;
	
	void OnEnable()
	{
		// Both gesture components must be on this object, because a missing one leaves a null and
		// the subscription throws.
		pGesture            = GetComponent<PressGesture>();
        pGesture.Pressed    += pressedHandler;
		rGesture            = GetComponent<ReleaseGesture>();
        rGesture.Released   += releasedHandler;
	}

	void OnDisable()
	{
		if (null != pGesture)
		{
			pGesture.Pressed    -= pressedHandler;
		}
        if (null != rGesture)
        {
            rGesture.Released   -= releasedHandler;
        }
	}

	private void releasedHandler(object sender, EventArgs args)
	{
		clicked		= false;
		bouncedOut	= true;
	}

	private void pressedHandler(object sender, EventArgs args)
	{
		clicked 	= true;
	}

	// Update is called once per frame
	void Update () {
		if (clicked) {
			if (curScale > minScale)
			{
				// Scale changes by 1 per second, so going from 1 to 0.95 takes about 0.05 seconds.
				// It can pass minScale by one frame's step before being snapped back.
				curScale -= Time.deltaTime;
			}
			else
			{
				curScale = minScale;
			}
			transform.localScale = new Vector3(curScale, curScale, curScale);
		}
		else {
			if (bouncedOut)
			{
				if (curScale < maxScale)
				{
					curScale += Time.deltaTime;
				}
				else
				{
					bouncedOut = false;
				}
			}
			else if (curScale > 1.0f)
			{
				curScale -= Time.deltaTime;
			}
			else
			{
				curScale = 1.0f;
			}

			transform.localScale = new Vector3(curScale, curScale, curScale);
		}
	}
}
