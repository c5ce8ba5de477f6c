/*
 * Sets text and colour through the TextMesh on its own object. Create builds a label under a
 * parent, names the object after its first text and gives it a character size.
 */
using UnityEngine;

/// <summary>
/// Text on the interface, shown through a TextMesh.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class Label : MonoBehaviour
{
	private TextMesh textMesh;

	public static Label Create(Transform parent, Vector3 position, string text, float size = 0.1f)
	{
		Label label = Utils.Create<Label>(parent, position, text);
		label.textMesh.characterSize = size;
		label.SetText(text);
		return label;
	}

	void Awake()
	{
		textMesh = GetComponent<TextMesh>();
	}

	public void SetText(string text)
	{
		textMesh.text = text;
	}

	public void SetColor(Color color)
	{
		textMesh.color = color;
	}
}
