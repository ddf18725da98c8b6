/*
 * Spawns NPC avatar bodies from the resource manager and drives their animators from a motion
 * value. The three CreateInstance coroutines share one sequence: look up the prefab named "NPC"
 * plus the id (id 7 gives "NPC7"), create it under the parent at the local origin, keep it
 * inactive for one frame, then activate it and copy the parent's layer to its children. The longer
 * overloads also set scale, an animator trigger and, in CreateInstancePos, the local position.
 * PlayMotion maps each motion to animator bool and trigger parameters, and TalkCharacter reuses
 * it.
 */
using UnityEngine;
using System.Collections;

public class CharacterUtility
{
	/// <summary>
	/// Must run as a coroutine, for example through StartCoroutine, because the activation and the
	/// layer change happen only after the yield resumes on the next frame.
	/// </summary>
	public static IEnumerator CreateInstance(int characterId, GameObject parent)
	{
		GameObject prefab = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource (ResourceCategory.ObjectInGame,
													 "GameAvatarBodyResource",
													 "NPC" + characterId.ToString()) as GameObject;
		
		GameObject instance = MenuUtility.CreateObject (prefab, parent.transform, Vector3.zero);
		instance.SetActive (false);

		yield return null;

		instance.SetActive (true);
		MenuUtility.SetLayerChildren (instance, parent.layer);
	}

	/// <summary>
	/// Scale and trigger are applied after the one-frame wait, once the instance is active again;
	/// the trigger is skipped when the root object has no Animator.
	/// </summary>
	public static IEnumerator CreateInstance(int characterId, GameObject parent, Vector3 size, string triggerName)
	{
		GameObject prefab = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource (ResourceCategory.ObjectInGame,
													 "GameAvatarBodyResource",
													 "NPC" + characterId.ToString()) as GameObject;
		
		GameObject instance = MenuUtility.CreateObject (prefab, parent.transform, Vector3.zero);
		instance.SetActive (false);
		
		yield return null;
		
		instance.SetActive (true);
		if (instance != null) {
			instance.transform.localScale = size;
			Animator anim = instance.GetComponent<Animator>();
			if (anim != null) {
				anim.SetTrigger (triggerName);
			}
		}
		MenuUtility.SetLayerChildren (instance, parent.layer);
	}
	
	/// <summary>
	/// Same sequence as the sized overload, except that pos, relative to the parent, replaces the
	/// zero position given at creation.
	/// </summary>
	public static IEnumerator CreateInstancePos(int characterId, GameObject parent, Vector3 size, string triggerName, Vector3 pos)
	{
		GameObject prefab = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource (ResourceCategory.ObjectInGame,
													 "GameAvatarBodyResource",
													 "NPC" + characterId.ToString()) as GameObject;
		
		GameObject instance = MenuUtility.CreateObject (prefab, parent.transform, Vector3.zero);
		instance.SetActive (false);
		
		yield return null;
		
		instance.SetActive (true);
		if (instance != null) {
			instance.transform.localScale = size;
			instance.transform.localPosition = pos;
			Animator anim = instance.GetComponent<Animator>();
			if (anim != null) {
				anim.SetTrigger (triggerName);
			}
		}
		MenuUtility.SetLayerChildren (instance, parent.layer);
	}

	/// <summary>
	/// Returns without effect for a null animator. The Walk_L, Walk_R and HappyLoop bools persist
	/// in the animator, so most body motions clear them first. Walk sets only Walk_R, and Down sets
	/// Down_R, which stays on until an Up motion clears both Down bools.
	/// </summary>
	public static void PlayMotion(CharacterPieceBase.MotionType motion, Animator animator)
	{
		if (animator == null) {
			return;
		}
		
		switch (motion) {
		case CharacterPieceBase.MotionType.Idle:
		// Motions without their own case fall back to the idle state: the three looping bools are
		// cleared and no trigger fires.
		default:
			animator.SetBool ("HappyLoop", false);
			animator.SetBool ("Walk_L", false);
			animator.SetBool ("Walk_R", false);
			break;
		case CharacterPieceBase.MotionType.Walk:
			animator.SetBool ("HappyLoop", false);
			animator.SetBool ("Walk_R", true);
			animator.SetBool ("Walk_L", false);
			break;
		case CharacterPieceBase.MotionType.Happy:
			animator.SetBool ("HappyLoop", false);
			animator.SetBool ("Walk_L", false);
			animator.SetBool ("Walk_R", false);
			animator.SetTrigger ("Happy");
			break;
		case CharacterPieceBase.MotionType.Sad:
			animator.SetBool ("HappyLoop", false);
			animator.SetBool ("Walk_L", false);
			animator.SetBool ("Walk_R", false);
			animator.SetTrigger ("Sad");
			break;
		case CharacterPieceBase.MotionType.Down:
			animator.SetBool ("HappyLoop", false);
			animator.SetBool ("Walk_L", false);
			animator.SetBool ("Walk_R", false);
			animator.SetBool ("Down_R", true);
			animator.SetBool ("Down_L", false);
			break;
		// Up clears only the Down bools and HappyLoop, leaving any walk bool as it was.
		case CharacterPieceBase.MotionType.Up:
			animator.SetBool ("HappyLoop", false);
			animator.SetBool ("Down_R", false);
			animator.SetBool ("Down_L", false);
			break;
		case CharacterPieceBase.MotionType.HappyLoop:
			animator.SetBool ("HappyLoop", true);
			animator.SetBool ("Walk_L", false);
			animator.SetBool ("Walk_R", false);
			break;
		case CharacterPieceBase.MotionType.Corde01:
			animator.SetBool ("HappyLoop", false);
			animator.SetBool ("Walk_L", false);
			animator.SetBool ("Walk_R", false);
			animator.SetTrigger ("Coord01");
			break;
		case CharacterPieceBase.MotionType.Corde02:
			animator.SetBool ("HappyLoop", false);
			animator.SetBool ("Walk_L", false);
			animator.SetBool ("Walk_R", false);
			animator.SetTrigger ("Coord02");
			break;
		case CharacterPieceBase.MotionType.Corde03:
			animator.SetBool ("HappyLoop", false);
			animator.SetBool ("Walk_L", false);
			animator.SetBool ("Walk_R", false);
			animator.SetTrigger ("Coord03");
			break;
		// From here to the end, each case only fires a trigger and leaves every bool untouched, so
		// a walk or down loop that is on stays on underneath.
		case CharacterPieceBase.MotionType.DemoTalk1:
			animator.SetTrigger ("Talk1");
			break;
		case CharacterPieceBase.MotionType.DemoTalk2:
			animator.SetTrigger ("Talk2");
			break;
		case CharacterPieceBase.MotionType.DemoCry:
			animator.SetTrigger ("Cry");
			break;
		case CharacterPieceBase.MotionType.DemoJoy:
			animator.SetTrigger ("Joy");
			break;
		case CharacterPieceBase.MotionType.DemoWorry:
			animator.SetTrigger ("Worry");
			break;
		case CharacterPieceBase.MotionType.DemoTerrible:
			animator.SetTrigger ("Terrible");
			break;
		case CharacterPieceBase.MotionType.DemoOops:
			animator.SetTrigger ("Oops");
			break;
		case CharacterPieceBase.MotionType.DemoIdle:	// 追加反転用
			animator.SetTrigger ("Idle");
			break;
		// Fires the same Happy trigger as the Happy case, but without clearing the loop bools
		// first.
		case CharacterPieceBase.MotionType.DemoHappy:		// 追加 喜
			animator.SetTrigger ("Happy");
			break;
		case CharacterPieceBase.MotionType.DemoLaugh:		// 追加 笑
			animator.SetTrigger ("Laugh");
			break;
		case CharacterPieceBase.MotionType.DemoSad:		// 追加 悲
			animator.SetTrigger ("Sad");
			break;
		case CharacterPieceBase.MotionType.DemoTut:		// 追加 舌
			animator.SetTrigger ("Tut");
			break;
		case CharacterPieceBase.MotionType.DemoRegret:		// 後悔
			animator.SetTrigger ("Regret");
			break;
		case CharacterPieceBase.MotionType.DemoPrease:		// 哀願
			animator.SetTrigger ("Prease");
			break;
		case CharacterPieceBase.MotionType.DemoPicture:		// 撮影
			animator.SetTrigger ("Photo");
			break;
		}
	}
}
