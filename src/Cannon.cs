/*
 * Fires bullets from this object's position along its forward axis, with a 0.2 s cooldown counted
 * down in Update. Each Fire overload returns false while the cooldown is running.
 */
using UnityEngine;

public class Cannon : MonoBehaviour {

  #region Static

  private const float bulletSpeed = 290.0f;

  private const float maxReloadTime = 0.20f;
  private float reloadTimer;

  #endregion

  private void Start() {
  }

  public bool Fire(GameObject owner, InertialObject mass) {
    if (reloadTimer <= 0) {
      Vector3 velocity = Vector3.zero;
      if (mass != null) {
        velocity = mass.Velocity;
      }
      // The shot starts one frame ahead along the carrier's velocity, inherits that velocity, and
      // gets a random spread of up to 0.2 units per second.
      Bullet.Fire(owner, transform.position + velocity * Time.deltaTime
        , transform.rotation * Vector3.forward * bulletSpeed + velocity + Random.insideUnitSphere * maxReloadTime);
      SoundEffects.Laser.Play();
      reloadTimer = maxReloadTime;
      return true;
    }
    return false;
  }

  public bool Fire(Vector3 velocity, GameObject owner) {
    if (reloadTimer <= 0) {
      // Here velocity is a direction scaled by 290, with no inherited motion.
      Bullet.Fire(owner, transform.position, velocity * bulletSpeed);
      SoundEffects.Laser.Play();
      reloadTimer = maxReloadTime;
      return true;
    }
    return false;
  }

  private void Update() {
    if (reloadTimer > 0) {
      reloadTimer -= Time.deltaTime;
    }
  }

}
