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
		// A second material is needed only when the text contains a quad icon tag, because
		// TextMesh draws quads with the renderer's second material slot.
		if (text.text.Contains("<quad"))
		{
			MeshRenderer component = text.GetComponent<MeshRenderer>();
			List<Material> list = new List<Material>();
			// The font material stays in slot 0; the currency icon goes in slot 1.
			list.Add(component.material);
			list.Add(quadHard);
			component.materials = list.ToArray();
		}
	}

	public void AddSoftIconMaterial()
	{
		if (text.text.Contains("<quad"))
		{
			MeshRenderer component = text.GetComponent<MeshRenderer>();
			List<Material> list = new List<Material>();
			list.Add(component.material);
			list.Add(quadSoft);
			component.materials = list.ToArray();
		}
	}
}
