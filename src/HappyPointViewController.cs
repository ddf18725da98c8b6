/*
 * Pages through worlds, one page per world, showing a world's total happy points and a row per
 * area. Start wires the arrow buttons, builds one indicator line per world and draws page 1.
 * Button clicks and horizontal mouse drags, polled each frame in Update, move CurPage within 1 to
 * the world count, and ShowPoint then recolors the indicators and rebuilds the area grid from a
 * fresh copy of the grid template.
 */
using System;
using System.Collections.Generic;
using App;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class HappyPointViewController : MonoBehaviour
{
	[SerializeField]
	private GameObject HappyPointItem;

	[SerializeField]
	private GameObject HappyPointGrid;

	[SerializeField]
	private GameObject GridParent;

	[SerializeField]
	private GameObject LineGrid;

	[SerializeField]
	private GameObject LineItem;

	[SerializeField]
	private GameObject LineGridParent;

	[SerializeField]
	private Button LeftBtn;

	[SerializeField]
	private Button RightBtn;

	[SerializeField]
	private Text AllPointAreaText;

	[SerializeField]
	private Text AllPointNumberText;

	private int[] CurAreaList;

	/// <summary>
	/// Pages are 1-based world ids, running from 1 to the master world count.
	/// </summary>
	private int CurPage = 1;

	private GameObject Parent;

	private GameObject LineParent;

	private EventTrigger m_eventTrigger;

	private bool IsClick;

	/// <summary>
	/// Minimum horizontal release distance, in screen pixels, that counts as a swipe.
	/// </summary>
	private float FingerSensitivity = 0.5f;

	/// <summary>
	/// True while no press is being tracked; cleared on mouse down so the start point is recorded
	/// once per press.
	/// </summary>
	private bool StartSlip = true;

	private Vector3 startPosition = Vector3.zero;

	private Vector3 endPosition = Vector3.zero;

	private void Start()
	{
		this.LeftBtn.GetComponent<Button>().onClick.AddListener(new UnityAction(this.LeftButtonClick));
		this.RightBtn.GetComponent<Button>().onClick.AddListener(new UnityAction(this.RightButtonClick));
		// Lines are built first because ShowPoint colors them and finds nothing to color without
		// LineParent.
		this.ShowLine();
		this.ShowPoint();
	}

	public void LeftButtonClick()
	{
		this.CurPage--;
		if (this.CurPage < 1)
		{
			this.CurPage = 1;
		}
		this.ShowPoint();
	}

	public void RightButtonClick()
	{
		this.CurPage++;
		// The upper bound is the world count, e.g. with 3 worlds a click on page 3 leaves it at 3.
		int num = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterWorldList().Length;
		if (this.CurPage > num)
		{
			this.CurPage = num;
		}
		this.ShowPoint();
	}

	private void DragEnd(BaseEventData arg0)
	{
	}

	/// <summary>
	/// Reuses or adds an EventTrigger on obj and appends an entry that calls action for eventType;
	/// the last trigger touched stays in m_eventTrigger.
	/// </summary>
	public void AddTriggersListener(GameObject obj, EventTriggerType eventType, UnityAction<BaseEventData> action)
	{
		this.m_eventTrigger = obj.GetComponent<EventTrigger>();
		if (this.m_eventTrigger == null)
		{
			this.m_eventTrigger = obj.AddComponent<EventTrigger>();
		}
		// An empty trigger list is replaced with a new one before the entry is added.
		if (this.m_eventTrigger.triggers.Count == 0)
		{
			this.m_eventTrigger.triggers = new List<EventTrigger.Entry>();
		}
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = eventType;
		UnityAction<BaseEventData> listener = new UnityAction<BaseEventData>(action.Invoke);
		entry.callback.AddListener(listener);
		this.m_eventTrigger.triggers.Add(entry);
	}

	private void ShowLine()
	{
		if (this.LineParent != null)
		{
			UnityEngine.Object.Destroy(this.LineParent);
		}
		// A fresh copy of the line template takes the old container's place, set to the template's
		// local position and scale.
		this.LineParent = UnityEngine.Object.Instantiate<GameObject>(this.LineGrid);
		this.LineParent.transform.SetParent(this.LineGridParent.transform);
		this.LineParent.transform.localPosition = this.LineGrid.transform.localPosition;
		this.LineParent.transform.localScale = this.LineGrid.transform.localScale;
		int num = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterWorldList().Length;
		for (int i = 1; i <= num; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.LineItem);
			gameObject.transform.SetParent(this.LineParent.transform);
			gameObject.transform.localScale = Vector3.one;
			// Names run from "Line-1" to "Line-N" so SetLineColor can find each line by page
			// number.
			gameObject.name = "Line-" + i;
			gameObject.SetActive(true);
		}
	}

	private void SetLineColor()
	{
		int num = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterWorldList().Length;
		if (this.LineParent != null)
		{
			for (int i = 1; i <= num; i++)
			{
				Transform transform = this.LineParent.transform.Find("Line-" + i);
				if (!(transform == null))
				{
					// Only the current page's line turns black and all others white; a missing
					// line is skipped.
					if (i == this.CurPage)
					{
						transform.GetComponent<Image>().color = Color.black;
					}
					else
					{
						transform.GetComponent<Image>().color = Color.white;
					}
				}
			}
		}
	}

	private void ShowPoint()
	{
		this.SetLineColor();
		// Element 0 of the returned array is shown as the world total; each element from 1 on
		// becomes one area row.
		this.CurAreaList = SingletonMonoBehaviour<FieldMapController>.Instance.CalculateHappypointByWorldId(this.CurPage);
		this.AllPointAreaText.text = SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.WorldName, this.CurPage, true);
		this.AllPointNumberText.text = this.CurAreaList[0].ToString();
		// Object.Destroy takes effect at the end of the frame, while the new grid copy is made
		// right away.
		if (this.Parent != null)
		{
			UnityEngine.Object.Destroy(this.Parent);
		}
		this.Parent = UnityEngine.Object.Instantiate<GameObject>(this.HappyPointGrid);
		this.Parent.transform.SetParent(this.GridParent.transform);
		this.Parent.transform.localPosition = this.HappyPointGrid.transform.localPosition;
		this.Parent.transform.localScale = this.HappyPointGrid.transform.localScale;
		for (int i = 1; i < this.CurAreaList.Length; i++)
		{
			GameObject areaItem = UnityEngine.Object.Instantiate<GameObject>(this.HappyPointItem);
			areaItem.transform.SetParent(this.Parent.transform);
			areaItem.transform.localScale = Vector3.one;
			Text nameText = areaItem.transform.Find("Name").GetComponent<Text>();
			Text pointText = areaItem.transform.Find("NumSpace/PointText").GetComponent<Text>();
			// Area ids join page and area digits: page 1 and area 12 give 112.
			int masterId = int.Parse(this.CurPage.ToString() + i.ToString());
			nameText.text = SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.AreaName, masterId, true);
			pointText.text = this.CurAreaList[i].ToString();
			areaItem.SetActive(true);
		}
	}

	private void FingerSlip()
	{
		if (Input.GetMouseButtonDown(0) && this.StartSlip)
		{
			this.startPosition = Input.mousePosition;
			this.StartSlip = false;
		}
		if (Input.GetMouseButtonUp(0))
		{
			this.endPosition = Input.mousePosition;
			this.StartSlip = true;
			// A leftward drag (negative x) goes to the next page and a rightward one to the
			// previous; e.g. from x 300 to 100 gives -200, so page 1 becomes 2.
			float slipDistance = this.endPosition.x - this.startPosition.x;
			if (slipDistance < -this.FingerSensitivity)
			{
				this.CurPage++;
				int worldCount = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterWorldList().Length;
				if (this.CurPage > worldCount)
				{
					this.CurPage = worldCount;
				}
			}
			else if (slipDistance > this.FingerSensitivity)
			{
				this.CurPage--;
				if (this.CurPage < 1)
				{
					this.CurPage = 1;
				}
			}
			// Every release rebuilds the page, even one that leaves CurPage unchanged.
			this.ShowPoint();
		}
	}

	private void Update()
	{
		this.FingerSlip();
	}
}
