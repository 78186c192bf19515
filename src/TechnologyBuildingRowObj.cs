/*
 * Shows a building icon and name in a technology list, either locked or available. Init reads the
 * build resource type, resource count and special flag from GameData_Building. The locked path
 * greys the icon, shows the lock and, when resources are short, the cost, then returns early.
 * Otherwise the trailing block clears the lock parts and shows the optional count.
 */
using UnityEngine;
using UnityEngine.UI;

public class TechnologyBuildingRowObj : MonoBehaviour
{
	[Header("UI")]
	public Image imgBuilding;

	[Space(10)]
	public Transform tranBG;
	public Transform tranLock;
	public Image imgLockResType;
	public MainFont txtName;
	public MainFont txtLockResCount;
	public MainFont txtXCount;

	void Start () {
	
	}


	public void Init(int _buildingID, bool _overLevel, int _count = 0, bool _checkState = true)
	{
		Building.BuildingType _type = (Building.BuildingType)_buildingID;

		imgBuilding.sprite = IconLoader.GetBuildingIcon(_type);
		imgBuilding.SetNativeSize();

		bool _lackResource = false;

		int _rType = GameData_Building.GetBuildingValue(_type, GameData_Building.BuildingDataEnum.BuildResType);
		int _rCount = GameData_Building.GetBuildingValue(_type, GameData_Building.BuildingDataEnum.BuildResCount);

		int _special = GameData_Building.GetBuildingValue(_type, GameData_Building.BuildingDataEnum.Special);


		string _buildingName = GameText.getInstance().GetBuilding(_buildingID);
		_buildingName = GameText.getInstance().GetStringNewLineFormat(_buildingName);
		txtName.SetText(_buildingName);

		if(tranBG != null)
		{
			// A special value of 0 hides the background.
			tranBG.gameObject.SetActive(_special == 0 ? false : true);
		}


		if(_checkState)
		{
			// The row is locked when the level is not reached or a build resource type is set.
			// With _checkState false, the row always shows as available.
			if(!_overLevel || _rType != -1)
			{

				imgLockResType.gameObject.SetActive(true);
				// If the owned amount is below the required one, the resource icon and
				// amount are shown; otherwise the lock remains with no cost shown.
				_lackResource = !StaticHelper.IsRescoureTypeCountMoreThat(_rType, _rCount);
			
				if(_lackResource)
				{
					tranLock.gameObject.SetActive(true);
					imgLockResType.sprite = IconLoader.GetResourceTypeIcon(_rType);
					imgLockResType.SetNativeSize();

					txtLockResCount.SetText(string.Format("x{0}", _rCount));

				}
				else
				{
					tranLock.gameObject.SetActive(true);
					imgLockResType.gameObject.SetActive(false);

					txtLockResCount.SetText(string.Empty);
				}

				imgBuilding.color = new Color(0.5f, 0.5f, 0.5f, 1);

				return;
			}
		}
		{
			tranLock.gameObject.SetActive(false);
			imgLockResType.gameObject.SetActive(false);
			txtLockResCount.SetText(string.Empty);


			// The count label is visible only when _count is above 0.
			txtXCount.gameObject.SetActive(_count > 0);
			txtXCount.SetText(string.Format("x{0}", _count));

			imgBuilding.color = Color.white;
		}
	}
}
