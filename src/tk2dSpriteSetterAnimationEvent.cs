/*
 * Animation event handlers that take a "child:spriteName" string, find the child by that transform
 * path and switch its tk2dSprite to the named sprite.
 */
using System;
using UnityEngine;

public class tk2dSpriteSetterAnimationEvent : MonoBehaviour {
	

	public void SetSprite(string name)
	{
		string[] split = name.Split (new char[]{ ':' });
		Transform t = transform.Find (split [0]);
		if (t != null) {
			tk2dSprite sprite = t.GetComponent<tk2dSprite>();
			if ( sprite != null ) {
				sprite.SetSprite(split [1]);
			}
		}
	}
	
	public void SetSpriteImage(string name)
	{
			string[] split = name.Split (new char[]{ ':' });
			if (split.Length == 0) {
					return;
			} 
			// A name with no colon sets the sprite on this object itself; "Arm:arm_open" sets the
			// child Arm to arm_open.
			if (split.Length == 1) {
					var sprite = transform.GetComponent<tk2dSprite> ();
					if (sprite != null) {
							sprite.SetSprite (split [0]);
					}
			} else {
					Transform t = transform.Find (split [0]);
						if (t != null) { 
							var sprite = t.GetComponent<tk2dSprite>();
							if ( sprite != null ) { 
									sprite.SetSprite(split [1]);
							}

				}
		}
	}
}
