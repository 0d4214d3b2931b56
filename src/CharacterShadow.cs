using UnityEngine;

/// <summary>
/// The hero's shadow pass: CharacterShadowHelper forwards its camera's render events here. Before
/// that camera draws, the character's renderers turn a flat shadow colour; after, they get their own back.
/// </summary>
public class CharacterShadow : MonoBehaviour {
	public Color shadowColor = new Color(0, 0, 0, 0.5f);
	private Renderer[] renderers;
	private Color[] colors;

	public void OnPreCull() {
		renderers = GetComponentsInChildren<Renderer>();
		colors = new Color[renderers.Length];
		for(int i = 0; i < renderers.Length; i++) {
			colors[i] = renderers[i].material.color;
			renderers[i].material.color = shadowColor;
		}
	}

	public void OnPostRender() {
		for(int i = 0; i < renderers.Length; i++) {
			renderers[i].material.color = colors[i];
		}
	}
}
