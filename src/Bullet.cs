/*
 * Pools 2000 bullet sprites and moves each fired one every frame, sweeping the path it covered
 * since the last frame with a raycast. InitBullets must run first to fill the shared pool under
 * one parent object. Fire then finds an inactive slot, and FireMe resets that slot's position,
 * owner, velocity and lifetime. Update passes damage to an Enemy or Hero it strikes and returns
 * the bullet to the pool by deactivating it, which also happens once its one-second lifetime runs
 * out.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

  #region Static

  private const int maxBulletCount = 2000;

  private static Bullet[] bulletsPool = new Bullet[maxBulletCount];

  private static int lastBullet = 0;

  public static void InitBullets() {
    if (bulletsPool == null) {
      bulletsPool = new Bullet[maxBulletCount];
    }
    // A filled first slot means the pool was already built, so repeat calls create nothing.
    if (bulletsPool.Length > 0 && bulletsPool[0] != null) {
      return;
    }
    GameObject parent = new GameObject("Bullets pivot");
    for (int i = 0; i < bulletsPool.Length; i++) {
      var sprite = MeshSprite.Create(parent.transform, Vector2.one * 0.2f, Resources.Load<Material>("Materials/bullet"));
      bulletsPool[i] = sprite.gameObject.AddComponent<Bullet>();
    }
  }

  public static void Fire(GameObject owner, Vector3 position, Vector3 velocity) {
    // The search starts just after the slot used last and wraps round to the start; if no inactive
    // bullet turns up, the shot is dropped.
    for (int i = lastBullet + 1; i < bulletsPool.Length; i++) {
      if (!bulletsPool[i].gameObject.activeSelf) {
        bulletsPool[i].FireMe(owner, position, velocity);
        lastBullet = i;
        return;
      }
    }
    for (int i = 0; i < lastBullet; i++) {
      if (!bulletsPool[i].gameObject.activeSelf) {
        bulletsPool[i].FireMe(owner, position, velocity);
        lastBullet = i;
        return;
      }
    }
  }

  #endregion

  private const float damage = 1.0f;
  private const float maxLifeTime = 1.0f;

  private float lifeTime;

  private Transform thisTransform;

  private Vector3 velocity = Vector3.zero;
  private GameObject owner;

  private Vector3 prevPoint = Vector3.zero;
  private Vector3 directionVector = Vector3.back;

  private LineRenderer line;

  void Start() {
    thisTransform = transform;
    gameObject.AddComponent<LookAtCamera>();
    gameObject.SetActive(false);
    line = gameObject.GetOrCreateComponent<LineRenderer>();
    line.sharedMaterial = Resources.Load<Material>("Materials/engine");
    line.useWorldSpace = true;
    line.SetVertexCount(2);
    line.SetColors(Color.white, Color.white);
    line.SetWidth(0.2f, 0.2f);
    line.SetPosition(0, Vector3.zero);
    line.SetPosition(1, directionVector);
  }

  void Update() {
    // Positions are local to the pivot object, which InitBullets creates at the origin, so they
    // serve as world coordinates for the raycast.
    thisTransform.localPosition += velocity * Time.deltaTime;
    lifeTime -= Time.deltaTime;
    if (lifeTime < 0) {
      gameObject.SetActive(false);
    }
    Vector3 delta = thisTransform.localPosition - prevPoint;
    line.SetPosition(0, thisTransform.localPosition);
    // The trail runs back along the velocity for 0.02 s of travel; at the cannon speed of 290 that
    // is about 5.8 units.
    line.SetPosition(1, thisTransform.localPosition - velocity * 0.02f);
    RaycastHit hit;
    // Casting from the previous point over this frame's displacement catches thin targets that a
    // fast bullet would otherwise jump past between frames; the owner is ignored so a shooter
    // never hits itself.
    if (Physics.Raycast(new Ray(prevPoint, delta), out hit, delta.magnitude)) {
      if (hit.collider.gameObject != owner) {
        var enemy = hit.collider.GetComponent<Enemy>();
        if (enemy != null) {
          enemy.Hit(hit.point, damage);
          gameObject.SetActive(false);
        }
        var hero = hit.collider.GetComponent<Hero>();
        if (hero != null) {
          hero.Hit(hit.point, damage);
          gameObject.SetActive(false);
        }
        if (hit.collider.gameObject.layer == 9) {
          EmitController.Emit(hit.point, 0.3f, 0.05f);
        }
      }
    }
    prevPoint = thisTransform.localPosition;
  }

  private void FireMe(GameObject newOwner, Vector3 position, Vector3 newVelocity) {
    gameObject.SetActive(true);
    lifeTime = maxLifeTime;
    thisTransform.localPosition = position;
    owner = newOwner;
    velocity = newVelocity;
    prevPoint = position;
  }

}
