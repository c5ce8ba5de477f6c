/*
 * Passes static Emit calls to a ParticleSystem on the instance registered in Start; until then, or
 * when no ParticleSystem is attached, the calls do nothing. Each call sets the system's time and
 * emits one white particle at the given position.
 */
using UnityEngine;

public class EmitController : MonoBehaviour {

  #region Static

  private static EmitController instance;

  static EmitController() {
  }

  #endregion

  private ParticleSystem parts;

  private void Start() {
    instance = this;
    parts = gameObject.GetComponent<ParticleSystem>();
  }

  public static void Emit(Vector3 position, float size = 0.3f, float lifeTime = 0.05f) {
    if (instance != null && instance.parts != null) {
      instance.parts.time = lifeTime;
      instance.parts.Emit(position, Vector3.zero, size, 0.1f, new Color32(255, 255, 255, 255));
    }
  }

  public static void Emit(Vector3 position, Vector3 velocity, float size = 0.3f, float lifeTime = 0.05f) {
    if (instance != null && instance.parts != null) {
      instance.parts.time = lifeTime;
      instance.parts.Emit(position, velocity, size, lifeTime, new Color32(255, 255, 255, 255));
    }
  }

}
