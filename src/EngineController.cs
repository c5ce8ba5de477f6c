/*
 * Draws an engine flame as a two-point line in local space, pointing along the chosen direction
 * and lengthened by power. Use sets a target power that decays unless it is called again. Update
 * eases power toward that target and adds a flicker.
 */
using UnityEngine;

public class EngineController : MonoBehaviour {

  private const float blinkTime = 0.07f;

  private LineRenderer line;

  private float blinkTimer = 0.0f;

  private float power = 0.0f;
  private float needPower = 0.0f;

  [SerializeField]
  private EngineDirection direction = EngineDirection.Backward;

  private Vector3 directionVector = Vector3.back;

  [SerializeField]
  private float engineStartSize = 0.24f;
  [SerializeField]
  private float engineEndSize = 0.2f;

  public EngineDirection Direction {
    get { return direction; }
  }

  void Start() {
    switch (direction) {
      case EngineDirection.Backward:
        directionVector = Vector3.back;
        break;
      case EngineDirection.Forward:
        directionVector = Vector3.forward;
        break;
      case EngineDirection.Left:
        directionVector = Vector3.left;
        break;
      case EngineDirection.Right:
        directionVector = Vector3.right;
        break;
    }

    line = gameObject.GetOrCreateComponent<LineRenderer>();
    line.sharedMaterial = Resources.Load<Material>("Materials/engine");
    line.useWorldSpace = false;
    line.SetVertexCount(2);
    line.SetColors(Color.white, Color.white);
    line.SetWidth(engineStartSize, engineEndSize);
    line.SetPosition(0, Vector3.zero);
    line.SetPosition(1, directionVector);
  }

  public void Use(float maxPower = 1.0f) {
    needPower = maxPower;
  }

  void Update() {

    blinkTimer += Time.deltaTime;
    if (blinkTimer > blinkTime) {
      // The timer climbs from -0.07 to 0.07 and then jumps back, so its absolute value swings
      // between 0 and 0.07, stretching the flame by up to 7%.
      blinkTimer = -blinkTime;
    }

    power = power * 0.4f + needPower * 0.6f;
    if (needPower > 0) {
      // The target falls by 3 per second, so a single Use(1) fades in about a third of a second,
      // while calling Use every frame holds it. The target can dip just below zero, and the clamp
      // on power absorbs that.
      needPower -= Time.deltaTime * 3.0f;
    }
    if (power < 0) {
      power = 0;
    }

    line.SetPosition(1, directionVector * (power + Mathf.Abs(blinkTimer) * power));
  }

  public enum EngineDirection {
    Forward,
    Backward,
    Left,
    Right
  }

}
