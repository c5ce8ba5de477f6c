/*
 * Drives an orbiting camera rig that pans, tilts, turns and zooms from keys, mouse and touches, or
 * eases toward a fixed view while fire mode is on. Input handlers only change target values
 * (needPosition, needRotation, cameraDistance). Update then blends the rig toward those targets by
 * 15% a frame and sets the child camera's local offset, which produces the zoom. Awake publishes
 * the component as the static instance, so the static setters do nothing until it has run.
 * SetFireMode and SetMoveMode switch between the two branches of Update.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

  public Camera currentCamera;
  public static CameraController instance;

  public Vector3 needPosition = Vector2.zero;
  public Vector3 needFirePosition = Vector2.zero;
  public Quaternion needRotation = Quaternion.identity;
  public Quaternion needFireRotation = Quaternion.identity;
  public Vector3 needCameraDistance = new Vector3(0.0f, 0.0f, -12.0f);
  public Vector3 cameraFireDistance = new Vector3(0.0f, 0.0f, -5.0f);

  private const float controlFactor = 2.0f;

  private float angle;
  private float prevAngle;

  private float distance;
  private float prevDistance;

  public float cameraDistance = -12.0f;

  private const float minScale = 6.0f;
  private const float maxScale = 105.0f;
  private const float scaleFactor = 3.0f;
  private const float wheelScaleFactor = 10.0f;

  private Vector2 touchPosition = Vector2.zero;
  private Vector2 prevTouchPosition = Vector2.zero;

  /// <summary>
  /// These are the pan limits on the ground plane: the rect's x axis clamps world x and its y axis
  /// clamps world z.
  /// </summary>
  private Rect borders = new Rect(-30.0f, -36.0f, 60.0f, 72.0f);
  private float verticalRotateFactor = 4.0f;

  private bool fireMode = false;
  private Vector2 startTouchPosition;
  private Vector3 center = Vector2.zero;
  private Vector3 prevCenter = Vector2.zero;

  private float verticalCameraRotate = 45.0f;
  private float verticalCameraRotateValue = 45.0f;

  private bool mouseMiddle = false;
  private Vector2 cameraControlMousePos = Vector3.zero;
  private Vector2 prevControlMousePos = Vector3.zero;

  private const float KEY_MOVE_SPEED = 16.0f;

  public static void SetMoveBorders(Rect borders) {
    if (instance != null) {
      instance.borders = borders;
    }
  }

  void Awake() {
    instance = this;
    currentCamera = GetComponentInChildren<Camera>();
  }

  void Start() {
    needPosition = transform.position;
    needRotation = Quaternion.Euler(new Vector3(verticalCameraRotate, 45.0f, 0.0f));
    transform.rotation = needRotation;
  }

  /// <summary>
  /// Dragging moves the target opposite to the finger at twice the touch delta, turned by the rig's
  /// yaw so the drag matches the view; a finger moving 10 units right moves the target 20 to the
  /// view's left. The result is then clamped to borders.
  /// </summary>
  private void MoveCamera(TouchInfo info) {
    touchPosition = info.position;
    prevTouchPosition = info.previosPosition;
    Vector2 moveVector = (prevTouchPosition - touchPosition) * controlFactor;
    Quaternion rotation = Quaternion.AngleAxis(-transform.rotation.eulerAngles.y, Vector3.down);
    needPosition += rotation * new Vector3(moveVector.x, 0.0f, moveVector.y);
    if (needPosition.x > borders.xMax) {
      needPosition.x = borders.xMax;
    }
    if (needPosition.z > borders.yMax) {
      needPosition.z = borders.yMax;
    }
    if (needPosition.x < borders.xMin) {
      needPosition.x = borders.xMin;
    }
    if (needPosition.z < borders.yMin) {
      needPosition.z = borders.yMin;
    }
  }

  /// <summary>
  /// Returns the heading of a-b measured from screen up, in the range 0..360. Vector3.Angle gives
  /// only 0..180, so a leftward vector is mirrored; for example, (-1,0) gives 90, which becomes
  /// 270.
  /// </summary>
  private float GetAngle(Vector2 a, Vector2 b) {
    float angle = Vector3.Angle(a - b, Vector2.up);
    if ((a - b).x < 0.0f) {
      angle = 360.0f - angle;
    }
    return angle;
  }

  private void ScaleCamera(TouchInfo[] info) {
    distance = Vector3.Distance(info[0].position, info[1].position);
    prevDistance = Vector3.Distance(info[0].previosPosition, info[1].previosPosition);
    // Spreading the fingers makes distance exceed prevDistance and moves cameraDistance toward
    // zero, bringing the camera closer; fingers 2 units further apart move it 6 closer. The result
    // stays within -105..-6.
    cameraDistance += -(prevDistance - distance) * scaleFactor;
    if (cameraDistance > -minScale) {
      cameraDistance = -minScale;
    }

    if (cameraDistance < -maxScale) {
      cameraDistance = -maxScale;
    }
  }

  private void ScaleCamera(float wheelDelta) {
    // The scroll delta times 10 zooms the same way; a scroll of 0.1 moves the camera 1 unit
    // closer, within the same limits.
    cameraDistance += wheelDelta * wheelScaleFactor;
    if (cameraDistance > -minScale) {
      cameraDistance = -minScale;
    }

    if (cameraDistance < -maxScale) {
      cameraDistance = -maxScale;
    }
  }

  private void RotateCamera(TouchInfo[] info) {
    angle = GetAngle(info[0].position, info[1].position);
    prevAngle = GetAngle(info[0].previosPosition, info[1].previosPosition);
    if (angle + 180.0f > prevAngle) {
      prevAngle += 360.0f;
    } else if (angle - 180.0f < prevAngle) {
      prevAngle -= 360.0f;
    }
    // Vertical motion of the two-finger midpoint tilts the pitch by four degrees per unit moved;
    // the pitch is kept within 15..85.
    center = (info[0].position + info[1].position) * 0.5f;
    prevCenter = (info[0].previosPosition + info[1].previosPosition) * 0.5f;

    verticalCameraRotate += (prevCenter.y - center.y) * verticalRotateFactor;
    if (verticalCameraRotate > 85.0f) {
      verticalCameraRotate = 85.0f;
    }
    if (verticalCameraRotate < 15.0f) {
      verticalCameraRotate = 15.0f;
    }
    verticalCameraRotateValue = verticalCameraRotateValue * 0.85f + verticalCameraRotate * 0.15f;
    // Yaw turns by the change in the fingers' heading, while pitch is set absolutely from the
    // clamped value.
    needRotation = Quaternion.Euler(new Vector3(verticalCameraRotate, transform.rotation.eulerAngles.y + (prevAngle - angle), transform.rotation.eulerAngles.z));
  }

  /// <summary>
  /// This is the mouse variant: axis is a screen drag, and scaleFactor converts its x and y
  /// components into degrees of yaw and pitch.
  /// </summary>
  private void RotateCamera(Vector2 axis, Vector2 scaleFactor) {
    verticalCameraRotate += axis.y * scaleFactor.y;
    if (verticalCameraRotate > 85.0f) {
      verticalCameraRotate = 85.0f;
    }
    if (verticalCameraRotate < 15.0f) {
      verticalCameraRotate = 15.0f;
    }
    verticalCameraRotateValue = verticalCameraRotateValue * 0.85f + verticalCameraRotate * 0.15f;
    needRotation = Quaternion.Euler(new Vector3(verticalCameraRotate, transform.rotation.eulerAngles.y + axis.x * scaleFactor.x, transform.rotation.eulerAngles.z));
  }

  public static void SetMoveMode() {
    if (instance != null) {
      instance.fireMode = false;
    }
  }

  public static void SetFireMode(Vector3 position, float Direction) {
    if (instance != null) {
      instance.fireMode = true;
      instance.needFirePosition = position;
      // Each call resets the fire distance to 2.4 units behind the pivot, overriding the field's
      // initial value of -5.
      instance.cameraFireDistance = new Vector3(0.0f, 0.0f, -2.4f);
      instance.needFireRotation = Quaternion.Euler(new Vector3(20.0f, Direction, 0.0f));
    }
  }

  void Update() {
    if (!fireMode) {
      Vector3 moveDirection = Vector3.zero;
      if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)) {
        moveDirection += Vector3.forward;
      }
      if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow)) {
        moveDirection += Vector3.back;
      }
      if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) {
        moveDirection += Vector3.right;
      }
      if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow) ) {
        moveDirection += Vector3.left;
      }
      // Keys move the target 16 units per second on the ground plane, turned by the rig's yaw so
      // that W goes the way the camera faces.
      needPosition += Quaternion.Euler(0, transform.eulerAngles.y, 0) * (moveDirection * Time.deltaTime * KEY_MOVE_SPEED);

      if (Input.GetMouseButtonDown(2)) {
        prevControlMousePos = Input.mousePosition;
        mouseMiddle = true;
      }
      if (Input.GetMouseButtonUp(2)) {
        mouseMiddle = false;
      }
      cameraControlMousePos = Input.mousePosition;
      if (mouseMiddle) {
        // For a middle-button drag, prev minus current is passed in, so a 10-pixel drag to the
        // right gives (-10,0), and times -0.2 that turns yaw by +2 degrees; vertical drags tilt
        // pitch by 0.2 degrees per pixel.
        RotateCamera(prevControlMousePos - cameraControlMousePos, new Vector2(-0.2f, 0.2f));
        prevControlMousePos = cameraControlMousePos;
      }

      if (Control.activeTouchCount == 1) {
        if (Control.activeTouches[0].state == TouchState.Begin) {
          startTouchPosition = Control.activeTouches[0].position;
        }
        if (Control.activeTouches[0].state == TouchState.End) {
          if ((startTouchPosition - Control.activeTouches[0].position).sqrMagnitude < 1.0f) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit)) {
            }
          }
        }
      }

      if (Control.activeTouchCount == 1) {
        MoveCamera(Control.activeTouches[0]);
      }
      if (Control.activeTouchCount >= 2) {
        RotateCamera(Control.activeTouches);
        ScaleCamera(Control.activeTouches);
      }
      ScaleCamera(Input.GetAxis("Mouse ScrollWheel"));
    }
    if (fireMode) {
      if (currentCamera != null) {
        // The child camera takes the offset smoothed in the previous frame, so zoom trails input
        // by one frame.
        currentCamera.transform.localPosition = needCameraDistance;
      }
      needCameraDistance = needCameraDistance * 0.85f + cameraFireDistance * 0.15f;
      transform.position = transform.position * 0.85f + needFirePosition * 0.15f;
      // Fire mode also eases the rotation, by 9% of the remaining angle per frame, while move mode
      // below snaps straight to needRotation.
      transform.rotation = Quaternion.Lerp(transform.rotation, needFireRotation, 0.09f);
    } else {
      if (currentCamera != null) {
        currentCamera.transform.localPosition = needCameraDistance;
      }
      // Each frame closes 15% of the gap: easing from -12 toward -6 gives -11.1 after one frame.
      needCameraDistance = needCameraDistance * 0.85f + new Vector3(0.0f, 0.0f, cameraDistance) * 0.15f;
      transform.position = transform.position * 0.85f + needPosition * 0.15f;
      transform.rotation = needRotation;
    }
  }

  void OnDrawGizmos() {
    Gizmos.color = Color.green;
    // The corners mirror x and y through the origin, so the gizmo matches the clamp only for a
    // rect centred there, as the default (-30,-36,60,72) is.
    Gizmos.DrawLine(new Vector3(borders.x, 0.0f, borders.y), new Vector3(borders.x, 0.0f, -borders.y));
    Gizmos.DrawLine(new Vector3(borders.x, 0.0f, -borders.y), new Vector3(-borders.x, 0.0f, -borders.y));
    Gizmos.DrawLine(new Vector3(-borders.x, 0.0f, -borders.y), new Vector3(-borders.x, 0.0f, borders.y));
    Gizmos.DrawLine(new Vector3(-borders.x, 0.0f, borders.y), new Vector3(borders.x, 0.0f, borders.y));
  }

}
