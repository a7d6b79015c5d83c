/*
 * Adds a soft or hard currency icon material to the popup text, but only when the text holds a
 * quad tag.
 */
using System.Collections.Generic;
using UnityEngine;

public class OneButtonPopupController : MonoBehaviour
{
	public TextMesh text;

	public TextMesh button;

	public Material quadSoft;

	public Material quadHard;

	public void AddHardIconMaterial()
	{
		if (text.text.Contains("<quad"))
		{
			MeshRenderer textRenderer = text.GetComponent<MeshRenderer>();
			List<Material> materials = new List<Material>();
			// Keeps the first material and replaces the whole array, so a later call swaps the
			// icon instead of adding another one.
			materials.Add(textRenderer.material);
			materials.Add(quadHard);
			textRenderer.materials = materials.ToArray();
		}
	}

	public void AddSoftIconMaterial()
	{
		if (text.text.Contains("<quad"))
		{
			MeshRenderer textRenderer = text.GetComponent<MeshRenderer>();
			List<Material> materials = new List<Material>();
			materials.Add(textRenderer.material);
			materials.Add(quadSoft);
			textRenderer.materials = materials.ToArray();
		}
	}
}
