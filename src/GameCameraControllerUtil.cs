/*
 * Static helpers that aim the field camera at the local player, another user's player, a map grid
 * cell or the active decoration cursor, and that turn player positions into screen coordinates.
 * Each helper fetches GameCameraController, and often FieldMapController, through its singleton
 * Instance, and does nothing or returns a default when a needed instance or the player object is
 * missing. Players are looked up under the "Player" tag with a second key of "MyPlayer" or
 * "FriendCharacter_" plus a user id. The class also forwards decoration display toggles to
 * FieldMapController and finds two tagged cameras.
 */
using UnityEngine;

public class GameCameraControllerUtil
{
	
	// プレイヤーオブジェクトのキャラクタの半分の高さの位置を取得します.
	private static Vector3 GetPlayerLocalPos(GameObject player)
	{
		CharacterPieceBase characterPiece = player.GetComponent<CharacterPieceBase>();
		if (characterPiece != null)
		{
			// The result is the local position raised by HalfHeight, so a piece at (2,0,3) with
			// HalfHeight 0.5 gives (2,0.5,3). Objects without CharacterPieceBase get their
			// unshifted local position.
			return player.transform.localPosition + (Vector3.up * characterPiece.HalfHeight);
		}
		return player.transform.localPosition;
	}
	
	/// <summary>
	/// マイプレイヤーにカメラを直接設定します.
	/// </summary>
	public static void SetCameraToMyPlayer()
	{
	    GameObject player = GameObjectUtil.FindGameObjectWithTag("Player", "MyPlayer");
		GameCameraController gameCameraController = App.SingletonMonoBehaviour<GameCameraController>.Instance;
		if (gameCameraController != null && player != null)
		{
			Vector3 pos3D = GetPlayerLocalPos(player);
			gameCameraController.SetCamera(pos3D);
		}
	}
	
	/// <summary>
	/// マイプレイヤーにカメラを向けます.
	/// </summary>
	public static void GotoMyPlayer(float time)
	{
		GameObject player = GameObjectUtil.FindGameObjectWithTag("Player", "MyPlayer");
		GameCameraController gameCameraController = App.SingletonMonoBehaviour<GameCameraController>.Instance;
		if (gameCameraController != null && player != null)
		{
			Vector3 pos3D = GetPlayerLocalPos(player);
			// A time of zero or less jumps at once through SetCamera, so GotoTarget only ever
			// receives a positive duration.
			if (time > 0.0f)
			{
				gameCameraController.GotoTarget(pos3D, time);
			}
			else
			{
				gameCameraController.SetCamera(pos3D);
			}
		}
	}
	
	/// <summary>
	/// 指定ユーザーのプレイヤーにカメラを直接設定します.
	/// </summary>
	public static void SetCameraToTargetPlayer(string userId)
	{
		// Null or empty ids return early, so no lookup is made with the bare "FriendCharacter_"
		// key.
		if(string.IsNullOrEmpty(userId)){
			return;
		}
		string playerTag = "FriendCharacter_"+userId;
	    GameObject player = GameObjectUtil.FindGameObjectWithTag("Player", playerTag);
		if(player == null){
			return;
		}
		GameCameraController gameCameraController = App.SingletonMonoBehaviour<GameCameraController>.Instance;
		if (gameCameraController != null)
		{
			Vector3 pos3D = GetPlayerLocalPos(player);
			gameCameraController.SetCamera(pos3D);
		}
	}
	
	/// <summary>
	/// 指定のマップグリッドにカメラを直接設定します.
	/// </summary>
	public static void SetCameraToGrid(App.Vector2i pos2D)
	{
		GameCameraController gameCameraController = App.SingletonMonoBehaviour<GameCameraController>.Instance;
		if (gameCameraController != null)
		{
			Vector3 pos3D = App.SingletonMonoBehaviour<FieldMapController>.Instance.GetWorldPosition(pos2D.x, pos2D.y, 0); 
			// The world y is copied into z, so world (4,6,0) becomes the target (4,6,6). GotoGrid
			// applies the same conversion.
			pos3D.z = pos3D.y;
			gameCameraController.SetCamera(pos3D);
		}
	}
	
	/// <summary>
	/// 指定のマップグリッドにカメラを向けます.
	/// </summary>
	public static void GotoGrid(App.Vector2i pos2D, float time)
	{
		GameCameraController gameCameraController = App.SingletonMonoBehaviour<GameCameraController>.Instance;
		if (gameCameraController != null && App.SingletonMonoBehaviour<FieldMapController>.Instance != null)
		{
			Vector3 pos3D = App.SingletonMonoBehaviour<FieldMapController>.Instance.GetWorldPosition(pos2D.x, pos2D.y, 0); 
			pos3D.z = pos3D.y;
			gameCameraController.GotoTarget(pos3D, time);
		}
	}
	
	/// <summary>
	/// マップ画面の表示対象にカメラを向けます.
	/// </summary>
	public static void GotoCenteringTarget()
	{
		GameCameraController gameCameraController = App.SingletonMonoBehaviour<GameCameraController>.Instance;
		if (gameCameraController != null)
		{
			// The active decoration cursor takes priority over the player. If there is no cursor
			// and no sugoroku part, the camera stays where it is. Both branches use a fixed 0.5
			// duration.
			if (App.SingletonMonoBehaviour<FieldMapController>.Instance != null && App.SingletonMonoBehaviour<FieldMapController>.Instance.IsActivateDecoCursol())
			{	// 有効なカーソルの位置にカメラを向けます.
				gameCameraController.GotoTarget(App.SingletonMonoBehaviour<FieldMapController>.Instance.DecoCursolWorldPosition, 0.5f);
			}
			else if (App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance != null)
			{	// すごろくパートが存在しているなら、マイプレイヤーに向けます.
				GameCameraControllerUtil.GotoMyPlayer(0.5f);
			}
		}
	}
	
	/// <summary>
	/// 自身使用デコメ非表示切替
	/// </summary>
	public static bool DecoDispChange()
	{
		if (App.SingletonMonoBehaviour<FieldMapController>.Instance != null)
		{
			// The result of FlipDecoDisp is passed through unchanged. When there is no field map,
			// the method returns false and nothing is toggled.
			return App.SingletonMonoBehaviour<FieldMapController>.Instance.FlipDecoDisp();
		}
		return false;
	}
	
	/// <summary>
	/// 自身使用デコメ非表示state取得
	/// </summary>
	public static int DecoDispState()
	{
		if (App.SingletonMonoBehaviour<FieldMapController>.Instance != null)
		{
			return App.SingletonMonoBehaviour<FieldMapController>.Instance.FlipDispState;
		}
		// When there is no field map instance, the fallback state is 2.
		return 2;
	}
	
	/// <summary>
	/// 自身使用デコメ非表示かどうか取得
	/// </summary>
	public static bool IsDecoDisp()
	{
		if (App.SingletonMonoBehaviour<FieldMapController>.Instance != null)
		{
			return App.SingletonMonoBehaviour<FieldMapController>.Instance.IsDecoDisp();
		}
		return false;
	}
	
	/// <summary>
	/// プレイヤー座標を取得
	/// </summary>
	public static Vector3 GetPlayerScreenPosition()
	{
	    GameObject player = GameObjectUtil.FindGameObjectWithTag("Player", "MyPlayer");
		GameCameraController gameCameraController = App.SingletonMonoBehaviour<GameCameraController>.Instance;
		Vector3 newScreenPosition = Vector3.zero;
		if (gameCameraController != null && player != null)
		{
			// Unlike the camera targets, this point gets no half-height lift. The player's local
			// position is offset by the field map's world position before projection. Vector3.zero
			// is returned if the camera or the player is missing.
			Vector3 pos3D = player.transform.localPosition + App.SingletonMonoBehaviour<FieldMapController>.Instance.transform.position;
			newScreenPosition = gameCameraController.GetWorld2Screen(pos3D);
		}
		return newScreenPosition;
	}

	/// <summary>
	/// プレイヤー座標を取得
	/// </summary>
	public static Vector3 GetPlayerOverheadScreenPosition()
	{
		// Passing null selects the "MyPlayer" key in the overload below.
		return GetPlayerOverheadScreenPosition(null);
	}
	/// <summary>
	/// プレイヤー座標を取得
	/// </summary>
	public static Vector3 GetPlayerOverheadScreenPosition(string userId)
	{
		string playerTag = "MyPlayer";
		if(!string.IsNullOrEmpty(userId)){
			playerTag = "FriendCharacter_"+userId;
		}
	    GameObject player = GameObjectUtil.FindGameObjectWithTag("Player", playerTag);
		GameCameraController gameCameraController = App.SingletonMonoBehaviour<GameCameraController>.Instance;
		Vector3 newScreenPosition = Vector3.zero;
		if (gameCameraController != null && player != null)
		{
			Vector3 pos3D = player.transform.localPosition + App.SingletonMonoBehaviour<FieldMapController>.Instance.transform.position;
			PlayerPiece playerPiece = player.GetComponent<PlayerPiece>();
			if ((null != playerPiece) && (null != playerPiece.cordeSelector))
			{
				// When the PlayerPiece has a cordeSelector, its overheadPosition replaces the
				// computed point entirely. Without one, the projection falls back to the player's
				// position offset by the field map.
				pos3D = playerPiece.cordeSelector.overheadPosition;
			}
			newScreenPosition = gameCameraController.GetWorld2Screen(pos3D);
		}
		return newScreenPosition;
	}
	
	/// <summary>
	/// サイコロカメラを取得
	/// </summary>
	public static Camera GetDiceCamera()
	{
		// The camera is looked up under the "Camera" tag with the key "Dice Camera".
		// GetUIEffectCamera below uses "GameEffectCamera" in the same way.
		return GameObjectUtil.FindGameObjectComponentWithTag<Camera>("Camera","Dice Camera");
	}
	
	/// <summary>
	/// UIエフェクトカメラを取得
	/// </summary>
	public static Camera GetUIEffectCamera()
	{
		return GameObjectUtil.FindGameObjectComponentWithTag<Camera>("Camera","GameEffectCamera");
	}
}
