/*
 * Presents one talking NPC under m_CharacterRoot and plays its motions, while the inherited
 * m_Animator moves the whole panel in and out. CreateInstance destroys any previous body, spawns
 * the new one hidden for a frame, and marks it as new. PlayMotion forwards to
 * CharacterUtility.PlayMotion only when the motion changes or the body is new. DestroyInstance
 * resets the tracking state through Initialize.
 */
using UnityEngine;
using System.Collections;

public class TalkCharacter : TalkCharacterBase
{
	// ▼▼▼アタッチ変数
	[SerializeField] public GameObject m_CharacterRoot = null;
	// ▲▲▲
	
	private Animator m_CharacterAnimator = null;
	
	private int m_NowCharacterId = 0;
	public int NowCharacterID { get { return m_NowCharacterId; } }

	private bool m_IsNewCharactor = false;
	private CharacterPieceBase.MotionType m_NowMotion = CharacterPieceBase.MotionType.Idle;
	
	public IEnumerator CreateInstance(int characterId)
	{
		// Asking again for the current id keeps the existing body; since the id resets to 0, an id
		// of 0 never creates one.
		if (m_NowCharacterId == characterId) {
			yield break;
		}

		// 作成済インスタンを破棄
		DestroyInstance ();

		m_NowCharacterId = characterId;

		GameObject prefab = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource (ResourceCategory.ObjectInGame,
													 "GameAvatarBodyResource",
													 "NPC" + characterId.ToString()) as GameObject;
		GameObject goCharactor = MenuUtility.CreateObject (prefab, m_CharacterRoot.transform, Vector3.zero);
		if (goCharactor == null) {
			yield break;
		}
		
		m_CharacterAnimator = goCharactor.GetComponent<Animator> ();
		if (m_CharacterAnimator == null) {
			Destroy (goCharactor);
			yield break;
		}

		// 左右で見た目が異なる
		if (characterId == 300001) {
			Vector3 scale = goCharactor.transform.localScale;
			scale.x *= -1.0f;
			goCharactor.transform.localScale = scale;
		}

		m_IsNewCharactor = true;
		
		goCharactor.SetActive (false);

		yield return null;

		// The body may have been destroyed, for example by DestroyInstance, while this coroutine
		// waited a frame.
		if (goCharactor == null) {
			yield break;
		}

		goCharactor.SetActive (true);
		MenuUtility.SetLayerChildren (goCharactor, m_CharacterRoot.layer);
	}
	
	public void Initialize()
	{		
		if (m_Animator != null) {
			m_Animator.Play (MenuDefs.HashIdle);
		}
		m_NowCharacterId = 0;
		m_NowMotion = CharacterPieceBase.MotionType.Idle;
		m_IsNewCharactor = false;
	}
	
	public void PlayMotion(CharacterPieceBase.MotionType motion)
	{
		if (m_CharacterAnimator == null) {
			return;
		}

		// The new flag forces the first motion through even if it equals the remembered one; after
		// that, a repeated motion such as Happy twice does not refire its trigger.
		if (m_IsNewCharactor == true || motion != m_NowMotion) {
			CharacterUtility.PlayMotion (motion, m_CharacterAnimator);
		}

		m_IsNewCharactor = false;
		m_NowMotion = motion;
	}
	
	public void DestroyInstance()
	{
		if (m_CharacterAnimator == null) {
			return;
		}
		
		Destroy (m_CharacterAnimator.gameObject);
		Initialize ();
	}
	
	public override IEnumerator MoveIn()
	{		
		yield return StartCoroutine (MenuUtility.PlayAnimation (m_Animator, MenuDefs.HashOpen));
	}
	
	public override IEnumerator MoveOut()
	{
		yield return StartCoroutine (MenuUtility.PlayAnimation (m_Animator, MenuDefs.HashClose));
	}
}
