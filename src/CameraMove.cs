using UnityEngine;

/// <summary>
/// Moves and zooms the main camera: area switches set its position, size and lock; a found floor
/// box is brought into view, centred or with the building to one side; the camera is kept inside
/// its range.
/// </summary>
public class CameraMove : MonoBehaviour
{
    static CameraMove cameraMove = null;

    [Header("Camera")]
    public Camera mainCamera = null;

    [Header("Setting")]
    public float defineOrthographicSize = 5f;
    public float maxOrthographicSize = 8f;
    // The camera position (x, y) is kept between rangeMin and rangeMax.
    public Vector2 rangeMin = new Vector2(-5f, -5f);
    public Vector2 rangeMax = new Vector2(5f, 20f);
    // Sideways distance from the building for SetMoveToBuildingLeft/Right.
    public float buildingOffsetX = 1.5f;

    [Header("State")]
    public bool lockCameraMove = false;
    public bool isFirstTouch = false;
    public string touchState = string.Empty;
    public string touchMessage = string.Empty;

    [Header("SaveState")]
    public bool hasSaveState = false;
    public Vector3 savePosition = Vector3.zero;
    public float saveOrthographicSize = 0f;
    public bool saveLockCameraMove = false;

    void Awake()
    {
        cameraMove = this;
    }

    public static CameraMove Instance()
    {
        return cameraMove;
    }
    //---------------------------
    /// <summary>
    /// Moves the camera to _pos in x and y; the camera keeps its own depth.
    /// </summary>
    public void SetCameraPosition(Vector3 _pos)
    {
        Transform tranCamera = GetCamera().transform;
        LeanTween.cancel(tranCamera.gameObject);
        tranCamera.position = new Vector3(_pos.x, _pos.y, tranCamera.position.z);
    }

    public Vector2 GetCameraPosition_Vector2()
    {
        Vector3 pos = GetCamera().transform.position;
        return new Vector2(pos.x, pos.y);
    }

    public void SetCameraSizeWithDefineOrthographicSize()
    {
        GetCamera().orthographicSize = defineOrthographicSize;
    }

    public void SetCameraSizeWithMaxSize()
    {
        GetCamera().orthographicSize = maxOrthographicSize;
    }

    /// <summary>
    /// Locks or frees the player's dragging of the camera (locked in the battle room).
    /// </summary>
    public void SetLockCameraMove(bool _lock)
    {
        lockCameraMove = _lock;
    }

    /// <summary>
    /// Clamps the camera position into the range.
    /// </summary>
    public void CheckPositionInRange()
    {
        Transform tranCamera = GetCamera().transform;
        Vector3 pos = tranCamera.position;
        pos.x = Mathf.Clamp(pos.x, rangeMin.x, rangeMax.x);
        pos.y = Mathf.Clamp(pos.y, rangeMin.y, rangeMax.y);
        tranCamera.position = pos;
    }
    //---------------------------
    /// <summary>
    /// Keeps the camera's position, size and lock in the save fields.
    /// </summary>
    public void SaveCameraALLState()
    {
        Camera cam = GetCamera();
        hasSaveState = true;
        savePosition = cam.transform.position;
        saveOrthographicSize = cam.orthographicSize;
        saveLockCameraMove = lockCameraMove;
    }

    //---------------------------
    /// <summary>
    /// Moves the camera onto the floor box over _moveTime seconds. The flag is passed without a
    /// stated meaning; it changes nothing.
    /// </summary>
    public void SetMoveToBuilding(FloorBox _floorBox, float _moveTime, bool _flag)
    {
        MoveTo(_floorBox.transform.position, _moveTime);
    }

    /// <summary>
    /// As SetMoveToBuilding, stopping buildingOffsetX to the left of the floor box.
    /// </summary>
    public void SetMoveToBuildingLeft(FloorBox _floorBox, float _moveTime, bool _flag)
    {
        MoveTo(_floorBox.transform.position - new Vector3(buildingOffsetX, 0f, 0f), _moveTime);
    }

    /// <summary>
    /// As SetMoveToBuilding, stopping buildingOffsetX to the right of the floor box.
    /// </summary>
    public void SetMoveToBuildingRight(FloorBox _floorBox, float _moveTime, bool _flag)
    {
        MoveTo(_floorBox.transform.position + new Vector3(buildingOffsetX, 0f, 0f), _moveTime);
    }
    //---------------------------
    void MoveTo(Vector3 _target, float _moveTime)
    {
        Transform tranCamera = GetCamera().transform;
        Vector3 target = new Vector3(_target.x, _target.y, tranCamera.position.z);

        LeanTween.cancel(tranCamera.gameObject);
        if (_moveTime <= 0f)
        {
            tranCamera.position = target;
            return;
        }
        LeanTween.move(tranCamera.gameObject, target, _moveTime).setOnComplete(() => {
            tranCamera.position = target;
        });
    }

    /// <summary>
    /// The camera field, else the camera on this object, else the main camera.
    /// </summary>
    Camera GetCamera()
    {
        if (mainCamera == null) mainCamera = GetComponent<Camera>();
        if (mainCamera == null) mainCamera = Camera.main;
        return mainCamera;
    }
}
