/*
 * Flashes a shield: ShowEffect activates the object at full opacity, and Update fades the
 * _TintColor alpha linearly over 0.5 s before deactivating the object.
 */
using UnityEngine;

public class ShieldEffect : MonoBehaviour {

  private const float maxFadeTime = 0.5f;

  private Material material;

  private float fadeTimer = 0.0f;
  private Color alphaColor = new Color(1, 1, 1, 0);

  public void ShowEffect() {
    fadeTimer = maxFadeTime;
    alphaColor = new Color(1, 1, 1, 1);
    if (material != null) {
      material.SetColor("_TintColor", alphaColor);
    }
    gameObject.SetActive(true);
  }

  void Start() {
    if (renderer != null) {
      // This is the shared material, so alpha changes reach every renderer that uses it.
      material = renderer.sharedMaterial;
    }
    if (material != null) {
      material.color = alphaColor;
    }
    gameObject.SetActive(false);
  }

  void Update() {
    if (fadeTimer > 0) {
      fadeTimer -= Time.deltaTime;
      // With 0.25 s left, the alpha is 0.5.
      alphaColor.a = fadeTimer / maxFadeTime;
      if (material != null) {
        material.SetColor("_TintColor", alphaColor);
      }
      if (fadeTimer <= 0) {
        gameObject.SetActive(false);
      }
    }
  }

}
