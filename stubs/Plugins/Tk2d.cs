// Stand-in for the 2D Toolkit plug-in (tk2dBaseSprite, tk2dSprite, tk2dSpriteCollectionData,
// tk2dSpriteDefinition): nothing is drawn. A sprite holds its collection, sprite id and name, colour,
// scale and flips; a collection holds its sprite definitions (none unless data gives them) and looks a
// name up among them.
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteDefinition
{
	public string name;
	public Vector3[] positions;
	public Vector2[] uvs;
	public int[] indices;
	public Material material;
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	public int Count
	{
		get { return spriteDefinitions.Length; }
	}

	/// <summary>The id (index) of the definition with this name, or -1 if the collection has none.</summary>
	public int GetSpriteIdByName(string name)
	{
		return Array.FindIndex(spriteDefinitions, d => d != null && d.name == name);
	}

	public tk2dSpriteDefinition GetSpriteDefinition(string name)
	{
		int id = GetSpriteIdByName(name);
		return id >= 0 ? spriteDefinitions[id] : null;
	}
}

public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField]
	private tk2dSpriteCollectionData collection;
	[SerializeField]
	private int _spriteId;

	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public bool FlipX;
	public bool FlipY;

	/// <summary>The name last set, or that of the definition last set by id.</summary>
	public string SpriteName { get; private set; }

	public tk2dSpriteCollectionData Collection
	{
		get { return collection; }
		set { collection = value; }
	}

	public int spriteId
	{
		get { return _spriteId; }
	}

	public tk2dSpriteDefinition CurrentSprite
	{
		get { return _spriteId >= 0 && _spriteId < collection.Count ? collection.spriteDefinitions[_spriteId] : null; }
	}

	public int GetSpriteIdByName(string name)
	{
		return collection.GetSpriteIdByName(name);
	}

	public void SetSprite(int newSpriteId)
	{
		_spriteId = newSpriteId;
		SpriteName = CurrentSprite != null ? CurrentSprite.name : null;
	}

	public bool SetSprite(string spriteName)
	{
		_spriteId = collection.GetSpriteIdByName(spriteName);
		SpriteName = spriteName;
		return _spriteId >= 0;
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		collection = newCollection;
		SetSprite(newSpriteId);
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}
