/*
 * Drives a placement cursor for a decoration on the field map. Activeate picks body and sub-part
 * sprite ids from the sprite collection by decoration id, replaces the collider, and builds one
 * layout tile per grid cell; Deactivate destroys the tiles and the collider and hides the object.
 * SetPosition and SetFlip place the object at worldPos plus the offset
 * FieldMapController.CalcDecoOffset returns for the size and flip, and move the tiles to match.
 * Setting BuiltMap tints tiles and sprites by occupancy and by whether builtCost exceeds the
 * profile's m_Apple. Update keeps screenPos current so IsInScreen can test visibility.
 */
using UnityEngine;
using System.Collections.Generic;

public class DecoCursol : MonoBehaviour
{
	[SerializeField]
	private Object	m_PrefabLayout;
	
	private tk2dSprite	m_Sprite;
	private tk2dSprite	m_SubSprite;
	
	private bool	m_Flip			= false;
	/// <summary>
	/// When no separate flipped sprite exists, the flip id equals the normal id. SetFlip uses that
	/// equality to choose between swapping sprites and mirroring with FlipX.
	/// </summary>
	private int		m_SpriteNormalId;
	private int		m_SpriteFlipId;
	/// <summary>
	/// Both are -1 when the decoration has no sub-part. Activeate then hides the sub sprite, and
	/// IsExistSubParts returns false.
	/// </summary>
	private int		m_SubSpriteNormalId;
	private int		m_SubSpriteFlipId;
	
	private int		decoId;
	private int		uniqueId;

	/// <summary>
	/// Placement position before the size/flip offset; the transform itself sits at worldPos plus
	/// that offset.
	/// </summary>
	public Vector3	worldPos;
	/// <summary>
	/// Screen position of worldPos with z forced to 1, refreshed by Update and by SetPosition.
	/// </summary>
	public Vector3	screenPos;
	public App.Vector2i	gridPos;
	/// <summary>
	/// Width (x) by height (y) in grid cells; stays 1x1 until Activeate sets it.
	/// </summary>
	public App.Vector2i	size		= new App.Vector2i( 1, 1 );
	
	public AreaDefs.Region	region;
	
	/// <summary>
	/// True only when every entry of the last BuiltMap was zero, which includes an empty array.
	/// </summary>
	public bool		isBuilt;

	/// <summary>
	/// Set from worldPos in Start; afterwards only SetPosition with append true replaces it.
	/// </summary>
	public Vector3  initialWorldPos   = new Vector3( 0.0f, 0.0f, 0.0f );	// 最初の座標
	
	private int[]	isBuiltMap;
	/// <summary>
	/// The value must not be null. Entry i colours tile i, entries past the tile count are ignored,
	/// and tiles past the array length keep their colour. Every tile gets the same colour from the
	/// overall isBuilt, not from its own entry. For example, {0,1,0} with an affordable builtCost
	/// makes isBuilt false, turns all three tiles 0.75 red and the sprites light red.
	/// </summary>
	public int[] BuiltMap
	{
		set
		{
			 isBuiltMap = value;

			// The first pass settles isBuilt and stops at the first nonzero entry, so the colour
			// pass below sees the final value.
			isBuilt = true;
			for( int i = 0; i < isBuiltMap.Length; ++i )
			{
				if( isBuiltMap[i] != 0 )
				{
					isBuilt = false;
					break;
				}
			}
			for( int i = 0; i < isBuiltMap.Length; ++i )
			{
				if( i < m_Layout.Count )
				{
					tk2dSprite	sp	= m_Layout[i].GetComponent<tk2dSprite>();

					// Re-enables each tile before tinting it.
					m_Layout[i].SetActive(true);
					
					// An unaffordable cost takes priority over occupancy; the sprite colours below
					// follow the same order.
					if( builtCost > App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple )
					{
						sp.color	= new Color( 0.25f, 0.0f, 0.0f, 0.5f );
					}
					else if( isBuilt == false )
					{
						sp.color	= new Color( 0.75f, 0.0f, 0.0f, 0.5f );
					}
					else
					{
						sp.color	= new Color( 0.3f, 0.3f, 0.3f, 0.5f );
					}
				}
			}
			if( builtCost > App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple )
			{
				SetColor( new Color( 0.5f, 0.0f, 0.0f, 0.5f ) );
			}
			else if( isBuilt == false )
			{
				SetColor( new Color( 1.0f, 0.25f, 0.25f, 0.5f ) );
			}
			else
			{
				SetColor( new Color( 1.0f, 1.0f, 1.0f, 0.5f ) );
			}

		}
	}
	/// <summary>
	/// Read only by the BuiltMap setter, so it must be assigned before BuiltMap to affect the
	/// colours.
	/// </summary>
	public int builtCost;

	void Start()
	{
		initialWorldPos = worldPos;
	}
	/** Update is called once per frame */
	void Update()
    {
		// 座標突合時に使用
		screenPos 	= GameCameraController.Instance.GetWorld2Screen( worldPos + FieldMapController.Instance.transform.position );
		// The z is overwritten with 1 so the value compares as a flat screen point.
		screenPos.z	= 1.0f;
	}

	//-------------------------------------------------
	// デコのパーツ追加処理
	//-------------------------------------------------
	public void AttachSubPanel( GameObject subObj, tk2dSpriteCollectionData collection )
	{
		// Reparenting and copying the layer and tag make the sub-part share the cursor's layer and
		// tag.
		subObj.transform.SetParent( this.transform );
		subObj.layer 	= this.gameObject.layer;
		subObj.tag		= this.gameObject.tag;
		
		// Sprite
		m_SubSprite 		= subObj.GetComponentInChildren<tk2dSprite>();
		// GetComponentInChildren also checks subObj itself; a null result leaves no sub sprite,
		// and later code skips it.
		if( m_SubSprite != null )
		{
			m_SubSprite.Collection	= collection;
			// Sprite 0 is shown until Activeate picks the sub-part id.
			m_SubSprite.SetSprite( 0 );
		}
	}
	
	//-------------------------------------------------
	// デコを有効化
	//-------------------------------------------------
	public bool Activeate( int id, int uqId, int width, int height )
	{
		m_Sprite	= this.gameObject.GetComponent<tk2dSprite>();

		// Lookup falls back in order. With id 12, width 2 and height 3, it tries "DCP12", then
		// "DUMMY_2X3", then "DUMMY_1X1".
		tk2dSpriteDefinition sprDef = m_Sprite.Collection.GetSpriteDefinition("DCP" + id.ToString());
		int spId	= m_Sprite.GetSpriteIdByName( "DCP"+id.ToString() );
		if( sprDef == null )// デコレーションデータが無い
		{
			sprDef = m_Sprite.Collection.GetSpriteDefinition("DUMMY_" + width.ToString() + "X" + height.ToString());
			if( sprDef == null )// デコレーションデータが無い
			{
				spId	= m_Sprite.GetSpriteIdByName( "DUMMY_1X1" );
			}
			else
			{
				spId	= m_Sprite.GetSpriteIdByName( "DUMMY_" + width.ToString() + "X" + height.ToString() );
			}
			// The fallback sprite has no flipped variant, and the sub-part is turned off.
			m_SpriteNormalId	= m_SpriteFlipId	= spId;
			
			m_SubSpriteNormalId	= m_SubSpriteFlipId	= -1;
		}
		else
		{
			// 反転素材があるかチェック
			sprDef = m_Sprite.Collection.GetSpriteDefinition("DCP"+id.ToString()+"R");
			// A sprite with the "R" suffix is used as the flipped body; otherwise flipping mirrors
			// the normal sprite.
			if( sprDef != null )
			{
				m_SpriteNormalId	= spId;
				m_SpriteFlipId		= m_Sprite.GetSpriteIdByName( "DCP"+id.ToString()+"R" );
			}
			else
			{
				m_SpriteNormalId	= m_SpriteFlipId = spId;
			}
			
			
			// サブパーツ素材があるかチェック
			sprDef = m_Sprite.Collection.GetSpriteDefinition("DCP"+id.ToString()+"S");
			// The "S" suffix marks a sub-part sprite, and "SR" its flipped form, which falls back
			// to the normal sub-part.
			if( sprDef != null )
			{
				m_SubSpriteNormalId	= m_Sprite.GetSpriteIdByName( "DCP"+id.ToString()+"S" );
			
				// サブパーツ反転素材があるかチェック
				sprDef = m_Sprite.Collection.GetSpriteDefinition("DCP"+id.ToString()+"SR");
				if( sprDef != null )
				{
					m_SubSpriteFlipId	= m_Sprite.GetSpriteIdByName( "DCP"+id.ToString()+"SR" );
				}
				else
				{
					m_SubSpriteFlipId	= m_SubSpriteNormalId;
				}
			}
			else
			{
				// サブパーツが無い場合、ダミーを入れておく
				m_SubSpriteNormalId	= m_SubSpriteFlipId	= -1;
			}
		}
		
		m_Sprite.SetSprite( m_SpriteNormalId );
		// The sub sprite exists only after AttachSubPanel has run.
		if( m_SubSprite != null )
		{
			if( m_SubSpriteNormalId != -1 )
			{
				m_SubSprite.SetSprite( m_SubSpriteNormalId );
				m_SubSprite.gameObject.SetActive( true );
			}
			else
			{
				m_SubSprite.gameObject.SetActive( false );
			}
		}

		// Destroy is deferred to the end of the frame, so the old collider is still present
		// alongside the new one until then.
		if( this.gameObject.GetComponent<BoxCollider2D>() != null )
		{
			Destroy( this.gameObject.GetComponent<BoxCollider2D>() );
		}
		BoxCollider2D col	= this.gameObject.AddComponent<BoxCollider2D>();
		col.enabled			= true;
		
		decoId				= id;
		uniqueId			= uqId;
		
		size				= new App.Vector2i( width, height );
		
		// Every activation starts unflipped, whatever the previous flip state was.
		m_Flip				= false;
		m_Sprite.FlipY		= false;
		m_Sprite.FlipX		= m_Flip;
		
		Vector2 vec			= App.SingletonMonoBehaviour<FieldMapController>.Instance.CalcDecoOffset( size, m_Flip );
		// The z of -100 is applied here and again in SetPosition and SetFlip.
		this.gameObject.transform.localPosition	= new Vector3( worldPos.x + vec.x, worldPos.y + vec.y, -100.0f );
		
		// グリッド生成
		if( m_Layout.Count > 0 )
		{
			for( int i = 0; i < m_Layout.Count; ++i )
			{
				Destroy( m_Layout[i] );
			}
			m_Layout.Clear();
		}
		
		// Tiles are added row by row, so row i, column j lands at index i*width+j. SetFlip relies
		// on that layout. Subtracting vec cancels the parent's offset, so each tile sits at
		// worldPos plus its relative cell position.
		for( int i = 0; i < height; ++i )
		{
			for( int j = 0; j < width; ++j )
			{
				GameObject			obj		= Instantiate( m_PrefabLayout ) 		as GameObject;
				obj.transform.parent		= this.transform;
				obj.layer					= this.gameObject.layer;
				
				Vector2 pos					= App.SingletonMonoBehaviour<FieldMapController>.Instance.GetRelativePosition( -j, i );
				
				obj.transform.localPosition	= new Vector3( pos.x - vec.x, pos.y - vec.y, 0.0f );
				
				tk2dSprite spr				= obj.GetComponent<tk2dSprite>();
				spr.SetSprite( "Cursor_layout" );
				// Red until the next BuiltMap assignment recolours the tile.
				spr.color					= new Color( 1.0f, 0.0f, 0.0f, 1.0f );
				
				m_Layout.Add( obj );
			}
		}
		
		// 表示をONに
		this.gameObject.SetActive( true );
		// No path returns false.
		return true;
	}
	
	//-------------------------------------------------
	// デコを無効化
	//-------------------------------------------------
	public void Deactivate()
	{
		// Reverses Activeate: the collider and tiles are destroyed, and IsActive becomes false.
		BoxCollider2D col	= this.gameObject.GetComponent<BoxCollider2D>();
		Destroy( col );
		
		// グリッド表示
		for( int i = 0; i < m_Layout.Count; ++i )
		{
			Destroy( m_Layout[i] );
		}
		m_Layout.Clear();
		this.gameObject.SetActive( false );
	}
	
	//-------------------------------------------------
	// Gets a value indicating whether this instance is active.
	/// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
	//-------------------------------------------------
	public bool IsActive
	{
		// False also when a parent object is inactive.
		get { return this.gameObject.activeInHierarchy; }
	}
	
	//-------------------------------------------------
	// Gets a value indicating whether this instance is in screen.
	/// <value><c>true</c> if this instance is in screen; otherwise, <c>false</c>.</value>
	//-------------------------------------------------
	public bool IsInScreen
	{
		get
		{
			// Uses the screenPos stored by the last Update or SetPosition. Each axis is tested
			// against the half-open range from 0 up to the screen size.
			if( this.gameObject.activeInHierarchy &&
				( screenPos.x >= 0.0f && screenPos.x < iPhoneScreen.CurrentScreenSizeX() ) &&
				( screenPos.y >= 0.0f && screenPos.y < iPhoneScreen.CurrentScreenSizeY() ) )
			{
				return true;
			}
			return false;
		}
	}
	
	//-------------------------------------------------
	// Gets a value indicating whether this instance is exist sub parts.
	/// <value><c>true</c> if this instance is exist sub parts; otherwise, <c>false</c>.</value>
	//-------------------------------------------------
	public bool IsExistSubParts
	{
		get
		{
			// Both ids are set to -1 together, so either check alone gives the same result.
			if( m_SubSpriteNormalId != -1 && m_SubSpriteFlipId != -1 ) return true;
			return false;
		}
	}
	
	
	
	//-------------------------------------------------
	// デコを任意の座標に配置
	//-------------------------------------------------
	public void SetPosition( Vector3 wlPos, App.Vector2i grPos , bool append)
	{
		// The offset uses the current flip state. Computing screenPos here makes IsInScreen
		// correct before the next Update runs.
		this.worldPos						= wlPos;
		if ( append )
		{
			initialWorldPos					= wlPos;
		}

		Vector2 vec							= App.SingletonMonoBehaviour<FieldMapController>.Instance.CalcDecoOffset( size, GetFlip() )
		;
		this.gameObject.transform.localPosition	= new Vector3( worldPos.x + vec.x, worldPos.y + vec.y, -100.0f );
		
		screenPos 							= GameCameraController.Instance.GetWorld2Screen( worldPos + FieldMapController.Instance.transform.position );
		screenPos.z							= 1.0f;
		
		this.gridPos						= grPos;
	}
	
	//-------------------------------------------------
	// デコの色を変更
	//-------------------------------------------------
	public void SetColor( Color col )
	{
		if( m_Sprite != null )
		{
			m_Sprite.color						= col;
		}
		if( m_SubSprite != null )
		{
			m_SubSprite.color					= col;
		}
	}
	
	//-------------------------------------------------
	// デコの反転情報を取得
	//-------------------------------------------------
	public bool GetFlip()
	{
		return m_Flip;
	}
	
	//-------------------------------------------------
	// デコの反転
	//-------------------------------------------------
	public void SetFlip( bool flip )
	{
		// Does nothing until Activeate has set m_Sprite.
		if( m_Sprite == null ) return;
		
		m_Flip				= flip;
		
		int width			= size.x;
		int height			= size.y;

		// Swapped dimensions only drive the tile loop below. For a 2x3 size that is flipped, the
		// loop runs 2 rows of 3 and repositions indices 0 to 5.
		if( m_Flip )
		{
			width			= size.y;
			height			= size.x;
		}
		
		// The offset receives the unswapped size together with the flip flag.
		Vector2 vec			= App.SingletonMonoBehaviour<FieldMapController>.Instance.CalcDecoOffset( size, flip );
		this.gameObject.transform.localPosition	= new Vector3( worldPos.x + vec.x, worldPos.y + vec.y, -100.0f );
		if( m_SpriteNormalId != m_SpriteFlipId )
		{
			m_Sprite.SetSprite( ( m_Flip == true )? m_SpriteFlipId : m_SpriteNormalId );
			if( m_SubSprite != null && m_SubSpriteNormalId != -1 )
			{
				m_SubSprite.SetSprite(( m_Flip == true )? m_SubSpriteFlipId : m_SubSpriteNormalId );
			}
		}
		else
		{
			m_Sprite.FlipX = m_Flip;
			if( m_SubSprite != null && m_SubSpriteNormalId != -1 )
			{
				m_SubSprite.FlipX = m_Flip;
			}
		}
		
		for( int i = 0; i < height; ++i )
		{
			for( int j = 0; j < width; ++j )
			{
				Vector2 pos					= App.SingletonMonoBehaviour<FieldMapController>.Instance.GetRelativePosition( -j, i );
				
				// Indices past the tile count are skipped.
				if( i * width + j < m_Layout.Count)
				{
					m_Layout[i * width + j].transform.localPosition	= new Vector3( pos.x - vec.x, pos.y - vec.y, 0.0f );
				}
			}
		}
	}
	
	//-------------------------------------------------
	// カーソールのデコIDを返す
	//-------------------------------------------------
	public int CurrentDecoId
	{
		get { return decoId; }
	}
	
	//-------------------------------------------------
	// カーソールのデコUniqueIDを返す
	//-------------------------------------------------
	public int CurrentUniqueId
	{
		get { return uniqueId; }
		// Lets callers change the unique id without calling Activeate again.
		set { uniqueId = value; }
	}
	
	//-------------------------------------------------
	// デコの見た目部分のすべてのゲームオブジェクトを保管する
	//-------------------------------------------------
	private List<GameObject> m_Layout	= new List<GameObject>();
}
