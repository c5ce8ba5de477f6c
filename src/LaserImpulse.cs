/*
 * Spawns a short-lived laser line between two world points; its width swells and shrinks once, and
 * then the object destroys itself. Emit sets the fields on a new instance, and Start builds the
 * line at zero width, so nothing shows during the optional delay.
 */
using UnityEngine;

public class LaserImpulse : MonoBehaviour {

  #region Static

  public static void Emit(Vector3 start, Vector3 end, float lifeTime = 1.2f, float delay = 0, float width = 0.1f) {
    LaserImpulse p = Utils.Create<LaserImpulse>(string.Empty);
    p.startPoint = start;
    p.endPoint = end;
    p.lifeTime = lifeTime;
    p.timer = p.lifeTime;
    p.startDelay = delay;
    p.rayWidth = width;
  }

  #endregion

  Vector3 startPoint = Vector3.zero;
  Vector3 endPoint = Vector3.zero;

  private LineRenderer line;

  private float lifeTime;
  private float timer;

  private float rayWidth = 0.1f;

  private float startDelay = 0; 

  private void Start() {
    line = gameObject.AddComponent<LineRenderer>();
    line.SetVertexCount(2);
    line.material = Resources.Load<Material>("Materials/LaserRay");
    line.SetWidth(0, 0);
    line.SetColors(new Color(1, 1, 1, 1), new Color(1, 1, 1, 1));
    line.useWorldSpace = true;
    line.SetPosition(0, startPoint);
    line.SetPosition(1, endPoint);
  }

  private void Update() {
    if (startDelay > 0) {
      startDelay -= Time.deltaTime;
    } else {
      if (timer > 0) {
        timer -= Time.deltaTime;
        // The width follows sin(pi*timer/lifeTime): zero at the start, full rayWidth halfway
        // through and zero again at the end; with a lifeTime of 1.2 it peaks 0.6 s in.
        float rayCenter = Mathf.Sin(Mathf.PI * (timer / lifeTime));
        line.SetWidth(rayWidth * rayCenter, rayWidth * rayCenter);
      } else {
        Destroy(gameObject);
      }
    }
  }

}
