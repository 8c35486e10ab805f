/*
 * Loads the encyclopedia prefab from Resources, attaches it under transform_Parent and opens it.
 * Hiding closes whichever encyclopedia manager is found in the scene, and does nothing if there is
 * none.
 */
using UnityEngine;

public class jCommonManager : MonoSingleton<jCommonManager> 
{
	public Transform	transform_Parent = null;

	public void showEncyclopedia()
	{
		GameObject prefab 	= Resources.Load<GameObject>("CommonScene/Object_Encyclopedia");
		
		GameObject go 		= GameObject.Instantiate(prefab) as GameObject;
		
		// Scale and position are reset after parenting, so the copy sits at the parent's origin at
		// unit scale.
		go.transform.SetParent(transform_Parent);
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;

		go.GetComponent<jEncyclopediaManager>().showEncyclopedia();
	}

	public void hideEncyclopedia()
	{
		jEncyclopediaManager item = ( jEncyclopediaManager )FindObjectOfType( typeof( jEncyclopediaManager ) );
		
		if( item != null )
		{
			item.hideEncyclopedia();
		}
	}
}
