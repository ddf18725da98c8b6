/*
 * Mirrors the public scale and color fields onto the tk2dBaseSprite on the same object; Start
 * copies the sprite's own values into them first.
 */
using UnityEngine;

public class tk2dAnimationHelper : MonoBehaviour {
	tk2dBaseSprite sprite;
	public bool changeChildColor = false;
	public Vector3 scale = Vector3.one;
	public Color color = Color.white;
	public float mulAlpha = 1;		// 左有 color, 这个乘完有
	void Awake(){	// 防止先跑了 Update
		sprite = GetComponent<tk2dBaseSprite>();
	}
	void Start () {
		scale = sprite.scale;
		color = sprite.color;
	}
	
	// Update is called once per frame
	void Update () {
		if (scale != sprite.scale) {
			sprite.scale = scale;
		}
		if (color != sprite.color) {
			Color finalColor = color;
			// Example: an alpha of 0.8 with mulAlpha 0.5 gives 0.4. With changeChildColor, child
			// tk2d sprites get the color too.
			finalColor.a *= mulAlpha;
			if (changeChildColor) {
				MenuUtility.SetMyselfAndChildTk2DColor(gameObject,finalColor);
			} else {
				sprite.color = finalColor;
			}
		}
	}
}
