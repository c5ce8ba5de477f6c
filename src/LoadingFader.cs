/*
 * Fades a full-screen black quad on the interface layer in over 0.4 s and runs the Show action at
 * full cover. Hide then fades it out, runs the hide action and deactivates it. One instance
 * survives scene loads, and Show creates it when missing.
 */
using System;
using UnityEngine;

public class LoadingFader : MonoBehaviour
{
	public static LoadingFader instance;

	MeshSprite faderRenderer;

	Color color = Color.black;

	bool show;
	float showTimer;
	const float showTime = 0.4f;

	Action action;
	Action hideAction;

	void Awake()
	{
		if(instance != null)
		{
			// A duplicate destroys itself and starts the existing fader's fade-out.
			instance.show = false;
			Destroy(gameObject);
			return;
		}
		instance = this;

		color.a = 0;
		faderRenderer = MeshSprite.Create(gameObject.transform, new Vector2(40, 40), Resources.Load<Material>("Materials/blank"));
		faderRenderer.SetColor(color);
		faderRenderer.gameObject.layer = Interface.INTERFACE_LAYER;

		transform.position = new Vector3(0, 0, -9.5f);

		gameObject.SetActive(false);

		DontDestroyOnLoad(gameObject);
	}

	public static void Show(Action action)
	{
		if(instance != null)
		{
			instance.transform.localPosition = new Vector3(0, 0, -9.5f);
			instance.gameObject.SetActive(true);
			instance.action = action;
			instance.show = true;
		}
		else
		{
			Utils.Create<LoadingFader>("Fader");
			Show(action);
		}
	}

	public static void Hide(Action action = null)
	{
		if(instance != null)
		{
			instance.show = false;
			instance.hideAction = action;
		}
	}

	void Update()
	{
		if (show)
		{
			// The action runs only on the frame the timer reaches showTime. A Show call made while
			// the fader is already fully shown stores the action but does not run it.
			if(showTimer < showTime)
			{
				showTimer += Time.deltaTime;
				if(showTimer >= showTime)
				{
					showTimer = showTime;
                    instance.transform.position = new Vector3(0, 0, -9.5f);
					if (action != null)
					{
						action();
					}
				}

				// Alpha is t / 0.4 × 3, which reaches 1 after about 0.13 s, so the screen is
				// covered well before the action runs.
				color.a = showTimer / showTime*3;
				faderRenderer.SetColor(color);
			}
		}
		else
		{
			if(showTimer > 0)
			{
				showTimer -= Time.deltaTime;
				if(showTimer <= 0)
				{
					showTimer = 0;

					if (hideAction != null)
					{
						hideAction();
					}

					// Deactivation stops Update until the next Show.
					instance.gameObject.SetActive(false);
				}

				color.a = showTimer / showTime*3;
				faderRenderer.SetColor(color);
			}
		}
	}
}
