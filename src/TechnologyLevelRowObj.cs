/*
 * Shows a level label: a localized word followed by the number.
 */
using UnityEngine;

public class TechnologyLevelRowObj : MonoBehaviour
{
	public MainFont txtLevel;

	void Start () 
	{
	}


	public void Init(int _level)
	{
		txtLevel.SetText(string.Format("{0} {1}", GameText.getInstance().GetOther(3), _level));
	}
}
