/*
 * Places one decoration part on the field map. Initialize picks a sprite by the part's master id,
 * with dummy and mirrored fallbacks, and prepares an optional overlay sprite and info balloon.
 * InitializePosition then adds the sprite mesh to a shared batch drawer and positions the balloon
 * and overlay. The batch object, balloon and overlay are kept so that Remove can take them out and
 * destroy them, and Harvest forwards its flags to the balloon's DecoInfo.
 */
using UnityEngine;
using MasterData;

/// <summary>
/// 街のデコレーションクラス.
/// </summary>
public class GridPanelDeco
{
	/// <summary>
	/// Used to look up sprite definitions; the part itself is drawn through the batch object built
	/// from its current definition.
	/// </summary>
	private tk2dSprite m_Sprite = null;
	private int m_MasterId = 0;
	private int m_UniqueId = 0;
	private GameObject m_InfoBaroon = null;
	private tk2dSprite m_SubSprite = null;

	/// <summary>
	/// Set by InitializePosition and cleared by Remove.
	/// </summary>
	private BatchManager.BatchObject m_BatchObject = null;

	/// <summary>
	/// タグ情報を持っているパーツのIDを取得.
	/// </summary>
	public int uniqueId
	{
		get { return m_UniqueId; }
	}

	/// <summary>
	/// タグ情報を持っていないパーツのIDを取得.
	/// </summary>
	public int masterId
	{
		get { return m_MasterId; }
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initialize(UserDecopartsData data, tk2dSprite sprite, BatchManager.BatchMeshRendererDrawer batchDrawer, App.Vector2i size, GameObject infoPrefab = null, tk2dSprite subPanelSprite = null)
	{
		m_MasterId = data.MasterId;
		m_UniqueId = data.UniqueId;
		m_Sprite = sprite;

		// The offset depends on the part's size and invert flag, and it shifts the sprite, balloon
		// and overlay alike.
		Vector2 validOffset = App.SingletonMonoBehaviour<FieldMapController>.Instance.CalcDecoOffset(size, data.Invert);

		bool invert = data.Invert;

		tk2dSpriteDefinition def = sprite.Collection.GetSpriteDefinition("DCP" + m_MasterId);
		int spriteId = sprite.GetSpriteIdByName("DCP" + m_MasterId);

		// A missing part falls back to a dummy named by its size, for example DUMMY_2X3 for size
		// 2x3, and then to DUMMY_1X1; the invert flag is kept, so a dummy can still be flipped.
		if (def == null)
		{
			def = sprite.Collection.GetSpriteDefinition("DUMMY_" + size.x + "X" + size.y);
			if (def == null)
			{
				spriteId = sprite.GetSpriteIdByName("DUMMY_1X1");
			}
			else
			{
				spriteId = sprite.GetSpriteIdByName("DUMMY_" + size.x + "X" + size.y);
			}
		}
		else if (invert)
		{
			// An inverted part prefers a pre-mirrored sprite whose name ends in R. If it exists
			// FlipX stays off; otherwise the plain sprite is flipped.
			def = sprite.Collection.GetSpriteDefinition("DCP" + m_MasterId + "R");
			if (def != null)
			{
				invert = false;
				spriteId = sprite.GetSpriteIdByName("DCP" + m_MasterId + "R");
			}
		}

		m_Sprite.SetSprite(spriteId);
		m_Sprite.FlipY = false;
		m_Sprite.FlipX = invert;


		// 上に乗せるスプライト.
		if (subPanelSprite != null)
		{
			// The overlay follows the same scheme with S and SR names: SR is used when inverted,
			// and if only S exists it is flipped instead.
			tk2dSpriteDefinition addDef = subPanelSprite.Collection.GetSpriteDefinition("DCP" + m_MasterId + "S");
			int addSpriteId = subPanelSprite.GetSpriteIdByName("DCP" + m_MasterId + "S");
			if (addDef != null)
			{
				bool spriteChange = false;
				if (data.Invert)
				{
					addDef = subPanelSprite.Collection.GetSpriteDefinition("DCP" + m_MasterId + "SR");
					if (addDef != null)
					{
						addSpriteId = subPanelSprite.GetSpriteIdByName("DCP" + m_MasterId + "SR");

						spriteChange = true;
					}
				}

				m_SubSprite = subPanelSprite;
				m_SubSprite.SetSprite(addSpriteId);
				m_SubSprite.FlipY = false;
				m_SubSprite.FlipX = false;
				if (data.Invert && !spriteChange)
				{
					m_SubSprite.FlipX = true;
				}

				// 子は共有するので、アニメ等はリセットしておく.
				m_SubSprite.transform.localPosition = Vector3.zero;


				// アニメーションデータをアタッチ.
				RuntimeAnimatorController runtimeAnime = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(
					ResourceCategory.ObjectInGame, "GameMenuDecoResource", "DCP" + m_MasterId + "_ANM") as RuntimeAnimatorController;
				if (runtimeAnime != null)
				{
					// When inverted, an R_ANM controller replaces the plain one if present;
					// without any _ANM resource the animator is left untouched.
					Animator anim = m_SubSprite.gameObject.GetComponent<Animator>();
					
					RuntimeAnimatorController runtimeRevAnime = null;
					if (data.Invert)
					{
						runtimeRevAnime = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(
							ResourceCategory.ObjectInGame, "GameMenuDecoResource", "DCP" + m_MasterId + "R_ANM") as RuntimeAnimatorController;
					}

					if (anim != null)
					{
						if (runtimeRevAnime != null)
						{
							anim.runtimeAnimatorController = runtimeRevAnime;
						}
						else
						{
							anim.runtimeAnimatorController = runtimeAnime;
						}
					}
				}
			}
			else
			{
				// パネルがないなら削除する.
				Object.Destroy(subPanelSprite.transform.parent.gameObject);
				// Without an S sprite the overlay's parent object is destroyed, so
				// InitializePosition and Remove skip the overlay.
				m_SubSprite = null;
			}
		}

		// 吹き出し.
		if (infoPrefab != null)
		{
			// The balloon object passed in is kept and initialized with the part's data.
			m_InfoBaroon = infoPrefab;

			DecoInfo decoInfo = m_InfoBaroon.GetComponent<DecoInfo>();
			if (decoInfo != null)
			{
				decoInfo.Initialize(data);
			}
		}

		// スプライトの位置を設定.
		InitializePosition(data.Position.x, data.Position.y, batchDrawer, validOffset);
	}

	/// <summary>
	/// スプライトの位置を設定.
	/// </summary>
	private void InitializePosition(int x, int y, BatchManager.BatchMeshRendererDrawer batchDrawer, Vector2 offset)
	{
		tk2dSpriteDefinition def = m_Sprite.CurrentSprite;
		
		// 座標の取得.
		Vector2 pos = App.SingletonMonoBehaviour<FieldMapController>.Instance.GetWorldPosition(x, y, 0);

		Vector3 flipVect = Vector3.one;
		if (m_Sprite.FlipX) flipVect.x = -1.0f;
		if (m_Sprite.FlipY) flipVect.y = -1.0f;

		// バッチに追加.
		m_BatchObject = new BatchManager.BatchObject(
			def.positions,
			def.uvs,
			def.indices,
			def.material,
			new Vector3(pos.x + offset.x, pos.y + offset.y, (pos.y + offset.y + 0.5f) * 5.0f),
			flipVect);
		// With y plus offset equal to 2, the sprite mesh gets z 12.5, the overlay parent 12 and
		// the balloon 11.5, one unit higher, so the balloon has the smallest z and the sprite the
		// largest.
		batchDrawer.AddBatch(m_BatchObject, false);

		// 吹き出しがあれば位置を指定.
		if (m_InfoBaroon != null)
		{
			m_InfoBaroon.transform.localPosition = new Vector3(pos.x + offset.x, pos.y + offset.y + 1.0f, (pos.y + offset.y + 0.3f) * 5.0f);
		}

		// 吹き出し上のパネルがあれば、親オブジェクトの位置を指定.
		if (m_SubSprite != null)
		{
			m_SubSprite.transform.parent.localPosition = new Vector3(pos.x + offset.x, pos.y + offset.y, (pos.y + offset.y + 0.4f) * 5.0f);
		}
	}

	/// <summary>
	/// 取り払う.
	/// </summary>
	public void Remove(BatchManager.BatchMeshRendererDrawer batchDrawer)
	{
		// Each reference is cleared after its removal, so a second call finds nothing left to
		// remove.
		if (m_BatchObject != null)
		{
			batchDrawer.RemoveBatch(m_BatchObject, true);
		}

		m_BatchObject = null;

		// 吹き出しがあれば削除.
		if (m_InfoBaroon != null)
		{
			DecoInfo decoInfo = m_InfoBaroon.GetComponent<DecoInfo>();
			if (decoInfo != null)
			{
				decoInfo.Remove();
			}

			Object.Destroy(m_InfoBaroon);
		}
		m_InfoBaroon = null;

		// 吹き出し上のパネルがあれば削除.
		if (m_SubSprite != null)
		{
			Object.Destroy(m_SubSprite.transform.parent.gameObject);
		}
		m_SubSprite = null;
	}

	/// <summary>
	/// 収穫.
	/// </summary>
	public void Harvest(bool cautionInfo = false, bool harvestSend = false, bool playSE = false)
	{
		if (m_InfoBaroon != null)
		{
			DecoInfo decoInfo = m_InfoBaroon.GetComponent<DecoInfo>();
			if (decoInfo != null)
			{
				decoInfo.Harvest(cautionInfo, harvestSend, playSE);
			}
		}
	}
}
