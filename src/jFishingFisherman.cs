/*
 * Sets the fisherman's body, head and fishing-hand sprites to one look, the fisherman level minus
 * 7 clamped to 0..8 (level 10 gives look 3).
 */
using UnityEngine;

public class jFishingFisherman : MonoBehaviour
{
	public UISprite sprite_Body;
	public UISprite sprite_Head;
	public UISprite sprite_Hand;

	public void setCharacterLook()
	{
		int look = Mathf.Max( 0, Mathf.Min( 8, MonoSingleton<jUserData>.inst.getFisherManLevel() - 7 ) );

		sprite_Body.spriteName = "fm" + look + "_body";
		sprite_Head.spriteName = "fm" + look + "_head";
		sprite_Hand.spriteName = "fm" + look + "_fishing";

		sprite_Body.MakePixelPerfect();
		sprite_Head.MakePixelPerfect();
		sprite_Hand.MakePixelPerfect();
	}
}
