/*
 * Forwards the camera's pre-cull and post-render events from this child object to the
 * CharacterShadow component on its parent.
 */
using UnityEngine;

[AddComponentMenu("")]
public class CharacterShadowHelper : MonoBehaviour
{
	void  OnPreCull ()
	{
		CharacterShadow parent = transform.parent.GetComponent (typeof(CharacterShadow)) as CharacterShadow; 
		parent.OnPreCull ();
	}

	void  OnPostRender ()
	{
		CharacterShadow parent = transform.parent.GetComponent (typeof(CharacterShadow)) as CharacterShadow; 
		parent.OnPostRender ();
	}
}
