/*
 * FisheryItemData is the row type for both the fish list and the material list.
 * jFishAndMaterialData reads either list from an XML resource under the current locale code each
 * time it is called.
 */
using UnityEngine;
using System.Collections.Generic;
		
public class FisheryItemData
{
	public string		name	= string.Empty;
	public int			level;
	public float		dropRatio;
	public int			price;

	/* transform item */
	public int			transformGold;
	public int			transformCost;
}

public class jFishAndMaterialData : MonoSingleton<jFishAndMaterialData>
{	
	public List<FisheryItemData>		getFishData()
	{
		return XmlParser.Read<FisheryItemData>( jUserDefine.localeCode + "/FishData", false, false );
	}
	public List<FisheryItemData>		getMaterialData()
	{
		return XmlParser.Read<FisheryItemData>( jUserDefine.localeCode + "/MaterialData", false, false );
	}
}
