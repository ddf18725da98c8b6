/*
 * Turns a die model so the face for a given value shows, by setting its local rotation to a fixed
 * Euler angle per value.
 */
using UnityEngine;

public class DiceModelController : MonoBehaviour {

	/// <summary>
	/// 面の向きを決める
	/// </summary>
	/// <param name="value">向き　(面)</param>
	public void SetValue(int value, bool force)
	{
		Vector3 diceRotation;
		// Values 6 and 7 share one pose; 1 and any value not listed, including 0 or negatives, get
		// the default (90,0,0).
		switch (value)
		{
		case 2:
			{
				diceRotation = new Vector3(0,0,0);
				break;
			}
		case 3:
			{
				diceRotation = new Vector3(0,270,0);
				break;
			}
		case 4:
			{
				diceRotation = new Vector3(0,90,0);
				break;
			}
		case 5:
			{
				diceRotation = new Vector3(0,180,0);
				break;
			}
		case 6:
		case 7:
			{
				diceRotation = new Vector3(90,180,0);
				break;
			}
		default:
			{
				diceRotation = new Vector3(90,0,0);
				break;
			}
		}
		
		this.transform.localRotation = Quaternion.Euler(diceRotation.x, diceRotation.y,diceRotation.z);
	}
}
