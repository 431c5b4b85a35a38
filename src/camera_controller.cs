/*
 * Keeps an orthographic camera inside a rectangle and a size range, panning it with the Horizontal
 * and Vertical axes and zooming with the scroll wheel on each physics step. When the camera leaves
 * the rectangle, input is suspended while it eases toward the nearest whole-number point for
 * LerpVarTime seconds. When the size leaves its range, it is pushed back by ReCoverValue. Start
 * widens the bounds once, so the inspector values are not the ones tested.
 */
using UnityEngine;

public class camera_controller : MonoBehaviour
{
    
    public float CameraMoveSpeed = 1, CameraZoomSpeed = 1;
    public float LerpVarTime = 1, Lerpfloat = 0.02f;
    public float startCameraSize = 5, MinCameraSize = 2, MaxCameraSize = 10, ReCoverValue = 1;
    public float Camera_MinX = 6, Camera_MaxX = 12, Camera_MinY = 1, Camera_MaxY = 21;
    public bool CanNotControl;
    //GUI
    public float UIzoom_float = 0.02f;
    public Vector3 startPostion = new Vector3(10, 4, -10);
    private float TempLerpVarTime;
        // Start is called before the first frame update
    void Start()
    {
        TempLerpVarTime = LerpVarTime;
        transform.position = startPostion;

        // With the default values, the open ranges become x 6.95 to 12.15, y 1.95 to 21.15 and
        // size 2.9 to 10.45.
        Camera_MinX = Camera_MinX + 0.95f;
        Camera_MaxX = Camera_MaxX + 0.15f;
        Camera_MinY = Camera_MinY + 0.95f;
        Camera_MaxY = Camera_MaxY + 0.15f;
        MinCameraSize = MinCameraSize + 0.9f;
        MaxCameraSize = MaxCameraSize + 0.45f;
        GetComponent<Camera>().orthographicSize = startCameraSize;
    }

    void FixedUpdate()
    {
        PositionCameraController();
        OrthographicSizeConttroller();
    }
    public void PositionCameraController()
    {
        // Once CanNotControl is set, this test fails even after the camera is back inside the
        // bounds, so the easing phase runs until its timer has run out.
        if (transform.position.x > Camera_MinX && transform.position.x < Camera_MaxX && transform.position.y > Camera_MinY && transform.position.y < Camera_MaxY && !CanNotControl)
        {
            float TempX = Input.GetAxis("Horizontal");
            float TempY = Input.GetAxis("Vertical");
            transform.Translate(new Vector3(TempX * CameraMoveSpeed * Time.deltaTime, TempY * CameraMoveSpeed * Time.fixedDeltaTime, 0));
        }
        else
        {
            CanNotControl = true;
            if (LerpVarTime >= 0)
            {
                LerpVarTime -= Time.fixedDeltaTime;
                // Example: at x 12.4, y 3.6 the camera eases toward (12, 4, -10), covering 2% of
                // the remaining gap per step with Lerpfloat 0.02.
                Vector3 NearestWholePoint = new Vector3(Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y), -10);
                transform.position = Vector3.Lerp(transform.position, NearestWholePoint, Lerpfloat);
            }
            else
            {
                CanNotControl = false;
                LerpVarTime = TempLerpVarTime;     
            }
        }
    }
    public void OrthographicSizeConttroller()
    {
        if (GetComponent<Camera>().orthographicSize > MinCameraSize && GetComponent<Camera>().orthographicSize < MaxCameraSize)
        {
            float TempZoom = Input.GetAxis("Mouse ScrollWheel");
            GetComponent<Camera>().orthographicSize -= TempZoom * CameraZoomSpeed * Time.fixedDeltaTime;
        }
        else
        {
            // Example: size 10.6 exceeds 10.45 and drops to 9.6; size 2.9 counts as at the minimum
            // and rises to 3.9.
            if (GetComponent<Camera>().orthographicSize > MaxCameraSize)
            {
                GetComponent<Camera>().orthographicSize -= ReCoverValue;
            }
            if (GetComponent<Camera>().orthographicSize <= MinCameraSize)
            {
                GetComponent<Camera>().orthographicSize += ReCoverValue;
            }
        }
    }
    public void Zoom_In()
    {
        GetComponent<Camera>().orthographicSize += UIzoom_float;
    }
    public void Zoom_Out()
    {
        GetComponent<Camera>().orthographicSize -= UIzoom_float;
    }
}
