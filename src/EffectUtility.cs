/*
 * Static helpers for effect hierarchies: set the UI effect layer, stop particle systems with or
 * without animators, scale particle transforms, and look up the game effect canvas through
 * GameObjectUtil.
 */
using UnityEngine;

/// <summary>
/// Effectを扱うユーティリティクラス
/// </summary>
public class EffectUtility
{
    /// <summary>
	/// EffectレイヤーにEffectUIレイヤーを設定する
	/// </summary>
    /// <param name="gameObject">設定したいエフェクト以下すべてが設定の対象になる</param>
    public static void SetLayerToUIEffect(GameObject gameObject)
    {
        GameObjectUtil.SetLayerRecursive(gameObject, LayerDefs.LayerUIEffect);
    }
    
    /// <summary>
	/// 再帰的にパーティクルを停止させる
	/// </summary>
	/// <param name="gameObject">停止させたいパーティクルの親</param>
	/// <param name="withLoopOff">ループOFFモードフラグ</param>
    public static void StopParticleRecursive(GameObject gameObject, bool withLoopOff = false)
    {
		if( gameObject == null ){
			return;
		}
        // GetComponentsInChildren includes the object itself but, by default, skips inactive
        // children.
        ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
		for(int i = 0; i < particleSystems.Length; i++)
		{
			if(withLoopOff) {
				particleSystems[i].loop = false;
			}
			// Stop(true) also stops child systems, so nested systems receive Stop more than once.
			particleSystems[i].Stop(true);
		}
    }
	
	/// <summary>
	/// エフェクトを停止させる
	/// </summary>
	/// <param name="gameObject">停止させたいエフェクトの親</param>
	/// <param name="withLoopOff">ループOFFモードフラグ</param>
	public static void StopEffect(GameObject gameObject ,bool withLoopOff=false)
    {
		if( gameObject == null ){
			return;
		}
        ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
		for(int i = 0; i < particleSystems.Length; i++)
		{
			if(withLoopOff) {
				particleSystems[i].loop = false;
			}
			particleSystems[i].Stop(true);
		}
		// Unlike StopParticleRecursive, this also stops every animator in the hierarchy.
		Animator[] anim = gameObject.GetComponentsInChildren<Animator>();
		for(int i = 0; i< anim.Length;++i)
		{
			anim[i].Stop();
		}
    }

	/// <summary>
	/// パーティクルのスケールを変更する
	/// </summary>
	/// <param name="gameObject">対象のパーティクルの親</param>
	/// <param name="scale">スケール倍率</param>	
	public static void SetLocalScale( GameObject gameObject , Vector3 scale )
	{
		ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();

		for(int i = 0; i < particleSystems.Length; i++)
		{
			// Each transform holding a particle system gets the same local scale, and transform
			// scale multiplies down the hierarchy: scale 2 on a parent and on its child gives the
			// child a world scale of 4.
			particleSystems[i].transform.localScale = scale;
		}
	}
	
	// ゲームエフェクト用キャンバスを取得
	public static GameObject GetGameEffectCanvasObject()
	{
		return GameObjectUtil.FindGameObjectWithTag("Canvas", "GameEffectCanvas");
	}
	
	// ゲームエフェクト用キャンバスの位置情報を取得
	public static Transform GetGameEffectCanvasTransform()
	{
		// Same lookup as GetGameEffectCanvasObject, but returns null when nothing is found.
		GameObject go = GameObjectUtil.FindGameObjectWithTag("Canvas", "GameEffectCanvas");
		if( go != null )
		{
			return go.transform;
		}
		
		return null;
	}
	
	// ゲームエフェクト用キャンバスを取得
	public static Canvas GetGameEffectCanvas()
	{
		return GameObjectUtil.FindGameObjectComponentWithTag<Canvas>("Canvas", "GameEffectCanvas");
	}
	
	// ゲームエフェクト用キャンバスのレクトトランスフォームを取得
	public static RectTransform GetGameEffectCanvasRectTransform()
	{
		return GameObjectUtil.FindGameObjectComponentWithTag<RectTransform>("Canvas", "GameEffectCanvas");
	}
}
