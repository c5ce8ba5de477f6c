/*
 * Floating text that Show spawns at a point. Over 1.8 s it fades in, holds, then fades out, while
 * it rises and keeps facing the main camera, and then it destroys itself.
 */
using System;
using UnityEngine;

public class TextEffect : MonoBehaviour
{
	private const float maxLifeTime = 1.8f;
	private float lifeTimer = maxLifeTime;
	private Label label;
	private string text;
	private Vector3 velocity;
	private Color color = Color.white;
	public static Camera faceCamera;
	public static void Show(Vector3 position, string text, Color color, float moveUpVelocity = 2f)
	{
		TextEffect textEffect = Utils.Create<TextEffect>(null, position, string.Empty);
		textEffect.text = text;
		textEffect.color = color;
		// Spreads the total rise over the lifetime. The default of 2 gives about 1.11 units per
		// second.
		textEffect.velocity = new Vector3(0f, moveUpVelocity / maxLifeTime, 0f);
	}
	private void Start()
	{
		faceCamera = MainCamera.mainCamera;
		label = Label.Create(transform, Vector3.zero, text);
		color.a = 0f;
		label.SetColor(color);
	}
	private void Update()
	{
		if (lifeTimer > 0f)
		{
			lifeTimer -= Time.deltaTime;
			if (lifeTimer < 0f)
			{
				// Destroy is deferred until the end of the frame, so the lines below still run
				// once more with a negative timer.
				Destroy(gameObject);
			}
			// The fade windows are 0.36 s long. Below 0.36 s the text fades out, above 1.44 s it
			// fades in, and in between it is fully opaque.
			if (lifeTimer < maxLifeTime - 1.44f)
			{
				color.a = lifeTimer / (maxLifeTime - 1.44f);
			}
			else if (lifeTimer > maxLifeTime - (maxLifeTime - 1.44f))
			{
				color.a = (maxLifeTime - lifeTimer) / (maxLifeTime - 1.44f);
			}
			else
			{
				color.a = 1f;
			}
			label.SetColor(color);
		}
		transform.localPosition += velocity * Time.deltaTime;
		transform.localRotation = faceCamera.transform.rotation;
	}
}
