/*
 * Shows a heading disc and, for each registered Transform, one marker with a drop line, all placed
 * relative to the hero's orientation. A single instance, kept by Awake, backs the static AddMark,
 * RemoveMark and ClearMarks, which create or destroy each mark's sprite and line. Each frame,
 * Update scales each marked object's offset from the hero, turns it into the hero's frame and
 * hides marks that are too far away, then counter-rotates the disc. Hero.Instance must exist while
 * the compass updates.
 */
using UnityEngine;
using System.Collections.Generic;

public class Compass : MonoBehaviour {

  #region Static

  private static Compass instance;

  private const float maxVisibleDiastance = 200.0f;

  public struct CompassMark {

    public Transform pivot;
    public Transform mark;
    public LineRenderer line;

    public CompassMark(Transform obj, Transform markObject, LineRenderer stripe) {
      pivot = obj;
      mark = markObject;
      line = stripe;
    }

  }

  public static void AddMark(Transform markedObject, bool isEnemy = false) {
    if (instance != null) {
      Transform markTransform = null;
      if (isEnemy) {
        markTransform = MeshSprite.Create(instance.transform, Vector2.one * 0.1f, Resources.Load<Material>("Materials/mark_enemy")).transform;
      } else {
        markTransform = MeshSprite.Create(instance.transform, Vector2.one * 0.1f, Resources.Load<Material>("Materials/mark_asteroid")).transform;
      }
      // The compass visuals are drawn by the interface camera.
      markTransform.gameObject.layer = Interface.INTERFACE_LAYER;
      LineRenderer stripe = Utils.CreateGameObject(instance.transform, "line").GetOrCreateComponent<LineRenderer>();
      stripe.sharedMaterial = Resources.Load<Material>("Materials/compass_line");
      stripe.useWorldSpace = false;
      stripe.SetVertexCount(2);
      stripe.SetColors(Color.white, Color.white);
      stripe.SetWidth(0.04f, 0.04f);
      stripe.SetPosition(0, Vector3.zero);
      stripe.SetPosition(1, Vector3.zero);
      stripe.gameObject.layer = Interface.INTERFACE_LAYER;
      // Marks are stored by value, and the pivot Transform is the key that RemoveMark matches on.
      instance.marks.Add(new CompassMark(markedObject, markTransform, stripe));
    }
  }

  public static void RemoveMark(Transform markedObject) {
    if (instance != null) {
      for (int i = 0; i < instance.marks.Count; i++) {
        var mark = instance.marks[i];
        // Only the first mark for a Transform is removed; returning straight after the removal
        // keeps the loop from reading shifted indexes.
        if (mark.pivot == markedObject) {
          Destroy(instance.marks[i].mark.gameObject);
          Destroy(instance.marks[i].line.gameObject);
          instance.marks.Remove(instance.marks[i]);
          return;
        }
      }
    }
  }

  public static void ClearMarks() {
    if (instance != null) {
      foreach (var mark in instance.marks) {
        Destroy(mark.mark.gameObject);
        Destroy(mark.line.gameObject);
      }
      instance.marks.Clear();
    }
  }

  #endregion

  private Transform compassBase;

  private List<CompassMark> marks = new List<CompassMark>();

  private void Awake() {
    // A second Compass destroys itself, so the static calls keep using the first one.
    if (instance != null) {
      Destroy(gameObject);
      return;
    }
    instance = this;
  }

  void Start() {
    compassBase = new GameObject("compass base").transform;
    compassBase.parent = transform;
    compassBase.localPosition = Vector3.zero;
    // Two copies of the disc, rotated +90 and -90 about x, face opposite ways, so the disc
    // presents a face from above and from below.
    var quad = MeshSprite.Create(compassBase, Vector2.one * 3.2f, Resources.Load<Material>("Materials/compass"));
    quad.transform.localRotation = Quaternion.Euler(90, 0, 0);
    quad.gameObject.layer = Interface.INTERFACE_LAYER;
    quad = MeshSprite.Create(compassBase, Vector2.one * 3.2f, Resources.Load<Material>("Materials/compass"));
    quad.transform.localRotation = Quaternion.Euler(-90, 0, 0);
    quad.gameObject.layer = Interface.INTERFACE_LAYER;
  }

  void Update() {
    foreach (var mark in marks) {
      Vector3 direction = Hero.Instance.thisTransform.position - mark.pivot.position;
      // The offset from hero to object is scaled by 0.008, and a mark shows only while that offset
      // is shorter than 1, which means within 125 units; an object 100 units away sits 0.8 from
      // the centre.
      direction *= -0.008f;
      if (direction.sqrMagnitude < 1) {
        // The line joins the mark to the same offset with its world height removed, which shows
        // how far the object lies above or below.
        Vector3 line = direction;
        line.y = 0;
        direction = Quaternion.Inverse(Hero.Instance.thisTransform.rotation) * direction;
        line = Quaternion.Inverse(Hero.Instance.thisTransform.rotation) * line;
        mark.mark.localPosition = direction;
        mark.line.SetPosition(0, direction);
        mark.line.SetPosition(1, line);
      } else {
        // Out-of-range marks are parked far off to the side, and their line is collapsed to a
        // point.
        mark.mark.localPosition = new Vector3(100, 0, 0);
        mark.line.SetPosition(0, Vector3.zero);
        mark.line.SetPosition(1, Vector3.zero);
      }
    }
    compassBase.transform.rotation = Quaternion.Inverse(Hero.Instance.thisTransform.rotation);
  }

}
