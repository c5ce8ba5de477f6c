/*
 * Copies the pivot's local position every frame. The pivot is read only once, in Start, and the
 * two objects coincide only when their parents share a frame.
 */
using UnityEngine;

public class MoveAsPivotObject : MonoBehaviour {

  public GameObject pivotObject;

  private Transform thisTransform;
  private Transform pivotTransform;

  private void Start() {
    thisTransform = transform;
    if (pivotObject != null) {
      pivotTransform = pivotObject.transform;
    }
  }

  private void Update() {
    if (pivotTransform != null) {
      thisTransform.localPosition = pivotTransform.localPosition;
    }
  }

}
