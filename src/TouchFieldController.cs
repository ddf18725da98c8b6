/*
 * Demo driver for the batch drawer: each frame a preview sprite follows the point under the mouse.
 * A left click stamps that sprite into the drawer as a BatchObject, then picks a new random
 * sprite. The GUI shows the frame rate, adds a grid of sprites in bulk, reloads the scene, or
 * removes a random stamped object. Every added object is also kept in a list so Remove has
 * something to pick from.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using BatchManager;
using System.Collections.Generic;

public class TouchFieldController : MonoBehaviour
{
	[SerializeField] Camera m_Camera;
	[SerializeField] BatchDrawerBase m_BatchDrawer;
	[SerializeField] tk2dSpriteCollectionData[] m_SpriteCollections;
	[SerializeField] tk2dSprite m_ControllObject;

	private int count= 0;

	public string m_lineCount = "100";

	List<BatchObject> m_BatchObjectList = new List<BatchObject>();

	// Use this for initialization
	void Awake () {
		Application.targetFrameRate = 30;
		SetControllObject();
	}

	void Start () {
	}

	// Update is called once per frame
	void Update () {
		Vector3 fieldPosition = GetCursorPositionOnField();
		m_ControllObject.transform.position = fieldPosition;

		if(Input.GetMouseButtonDown(0))
		{
			// Clicks within the leftmost 60 pixels of the screen are ignored.
			if(Input.mousePosition.x > 60f){
				m_ControllObject.transform.position = fieldPosition;
				AddBatch(m_ControllObject, true);
				SetControllObject();

				fieldPosition += Vector3.left * 5f;
			}


		}
	}

	void AddBatch(tk2dSprite sprite, bool refresh){
		tk2dSpriteDefinition def =sprite.CurrentSprite;
		count++;
		Debug.Log ("def.material : " + def.material.name);
		BatchObject batchObject = new BatchObject(def.positions, def.uvs, def.indices, def.material, sprite.transform.position, sprite.scale);
		m_BatchDrawer.AddBatch(batchObject, refresh);
		m_BatchObjectList.Add (batchObject);
	}

	Vector3 GetCursorPositionOnField()
    {
		Vector3 screenPosition = Input.mousePosition;
		Ray cameraRay = m_Camera.ScreenPointToRay(screenPosition);
		RaycastHit hitInfo;

		Vector3 fieldPosition = Vector3.zero;
		// A miss, or a hit beyond the camera's far clip distance, leaves the position at
		// Vector3.zero.
		if (Physics.Raycast(cameraRay, out hitInfo, m_Camera.farClipPlane))
		{
			fieldPosition = hitInfo.point;
		}
		return fieldPosition;
	}

	void SetControllObject(){
		// Random.Range with ints excludes the maximum, so the index runs from 0 to Length minus 1.
		var sprite = m_SpriteCollections [Random.Range (0, m_SpriteCollections.Length)];
		var spriteCount  = sprite.Count;
		m_ControllObject.SetSprite (sprite, Random.Range (0, spriteCount));
	}

	void OnGUI()
	{
		GUILayout.TextField(( 1f / Time.deltaTime).ToString("N") + "rate : " + Application.targetFrameRate);
		m_lineCount = GUILayout.TextField(m_lineCount, GUILayout.Height(60f));


		if(GUILayout.Button("Batch", GUILayout.Height(60f)))
		{
			// int.Parse throws FormatException if the text field holds anything but an integer.
			Batch(int.Parse(m_lineCount));
		}
		if(GUILayout.Button("Clear", GUILayout.Height(60f)))
		{
			SceneManager.LoadScene("Batch");
		}

		if(m_BatchObjectList.Count > 0){
			if(GUILayout.Button("Remove"))
			{
				var batchIndex = Random.Range (0, m_BatchObjectList.Count);
				m_BatchDrawer.RemoveBatch (m_BatchObjectList [batchIndex], true);
				m_BatchObjectList.RemoveAt (batchIndex);
			}

		}

	}

	void Batch(int lineCount)
	{
		Debug.Log ("lineCount : " + lineCount);
		int indexOffsetZ = 0;
		for (int index = 0; index < lineCount; index++)
		{
			indexOffsetZ = index % 100;
			Vector3 offset = Vector3.forward * 90  + Vector3.right * 180 + Vector3.back * indexOffsetZ * 3;
			for (int i = 0; i < 70; i++)
			{
				m_ControllObject.transform.position = offset;
				// No refresh per sprite; the single CalculateBatch after the loops rebuilds
				// everything.
				AddBatch(m_ControllObject, false);
				SetControllObject();

				offset += Vector3.left * 5;
			}

		}

		m_BatchDrawer.CalculateBatch();
	}

}
