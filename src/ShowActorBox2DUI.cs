/*
 * Lists actor boxes in a scrolling strip and builds them lazily. On the first show, or after
 * Hold(true) clears the list, it gathers every actor from ActorController, sorts them, creates
 * boxes for the first four at most and shows the total count. Later shows only refresh the
 * existing boxes. OnValueChange adds one box each time the content scrolls left past tailPoint.
 * CleanActorBoxList resets allActor's boxes, tailPoint and the scroll position together.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShowActorBox2DUI : MonoBehaviour 
{
	[Header("UI")]
	public Image imgBG;
	public MainFont txtActorCount;

	[Header("ScrollView")]
	public ScrollRect scrollRect;
	public RectTransform tranContent;

	[Header("State")]
	public List<ActorBoxObj> actorBoxObjs;

	List<ActorObject> allActor = null;

	public float buildingBoxWidth = 250;
	public float tailPoint = 250;

	[Header("ActorBoxObj")]
	public GameObject actorBoxObj;

	void Start()
	{
	}


	public void Init()
	{
	}

	
	public void Show(bool _show, bool _firstTime = false)
	{
		if(_show)
		{
			if(actorBoxObjs == null || actorBoxObjs.Count == 0)
			{
				CreateActorBoxListObj();
			}

			else
			{
				for(int i = 0; i < actorBoxObjs.Count; i++)
				{
					actorBoxObjs[i].UpdateBox();
				}
			}

		}

	}

	public void Hold(bool _clean)
	{
		if(_clean)
		{
			CleanActorBoxList();
		}
	}


	[ContextMenu("CreateActorBoxListObj")]
	void CreateActorBoxListObj()
	{
		CleanActorBoxList();


		ActorController _controller = ActorController.Instance();

		allActor = new List<ActorObject>();

		for(int i = 0; i < _controller.GetActorCount(); i++)
		{
			allActor.Add( _controller.GetActor(i));
		}


		// Working actors sort before idle ones. Working actors are ordered by end time, with the
		// difference clamped to -1..1 before the int cast. Idle actors are ordered by total worked
		// time, largest first.
		allActor.Sort((ActorObject a, ActorObject b) => {

			int idle = (a.IsWorking() ? 0 : 1) - (b.IsWorking() ? 0 : 1);
			if(idle == 0)
			{
				if(a.IsWorking() && b.IsWorking())
				{
					return (int)Mathf.Clamp(a.GetEndWorkTime() - b.GetEndWorkTime(), -1, 1);
				}
				else
				{
					if(a.GetTotalWorkedTime() > b.GetTotalWorkedTime())
					{
						return -1;
					}
					else if(a.GetTotalWorkedTime() < b.GetTotalWorkedTime())
					{
						return 1;
					}
					else
					{
						return 0;
					}
				}
			}

			return idle;
		});





		for(int i = 0; i < allActor.Count; i++)
		{
			// Only four boxes are created up front; OnValueChange adds the rest as the strip
			// scrolls.
			if(i < 4)
			{
				CreateActorBox(allActor[i]);
			}

		}

		
		string _actorMsg = GameText.getInstance().GetOther(1);
		txtActorCount.SetText(string.Format("{0} : {1}", _actorMsg, allActor.Count));
	}

	void CreateActorBox(ActorObject _actor)
	{
		GameObject _newActorBox =  Instantiate(actorBoxObj, Vector3.zero, Quaternion.identity) as GameObject;
		// The box name is its index in actorBoxObjs.
		_newActorBox.name = string.Format("{0}", actorBoxObjs.Count);
		_newActorBox.transform.SetParent(tranContent);
		_newActorBox.transform.localPosition = Vector3.zero;
		_newActorBox.transform.localEulerAngles = Vector3.zero;
		_newActorBox.transform.localScale = Vector3.one;
		_newActorBox.SetActive(true);
		
		
		ActorBoxObj _boxObj = _newActorBox.GetComponent<ActorBoxObj>();
		_boxObj.Init(_actor);
		
		actorBoxObjs.Add(_boxObj);
	}
	
	void CleanActorBoxList()
	{
		tranContent.anchoredPosition = new Vector2(0, 0);
		tailPoint = buildingBoxWidth;

		if(actorBoxObjs != null)
		{
			for(int i = 0; i < actorBoxObjs.Count; i++)
			{
				if(actorBoxObjs[i] != null)
				{
					Destroy(actorBoxObjs[i].gameObject);
				}
			}
		}

		actorBoxObjs = new List<ActorBoxObj>();
	}

	public void OnValueChange()
	{
		if(tranContent.anchoredPosition.x < 0)
		{
			int boxCount = actorBoxObjs.Count;


			if(allActor.Count > boxCount)
			{
			
			// Example: with width 250 and x = -260, 260 > 250, so the box at index 4 is created
			// and tailPoint becomes 500. Each change event adds at most one box.
			if (Mathf.Abs(tranContent.anchoredPosition.x) > tailPoint)
			{
				tailPoint += buildingBoxWidth;

				CreateActorBox(allActor[boxCount]);
			}
			}
		}
	}

}
