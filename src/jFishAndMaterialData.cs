using UnityEngine;
using System.Collections.Generic;
		
/// <summary>
/// One fish or material entry as read from the locale XML data.
/// </summary>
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

/// <summary>
/// Both lists are parsed again on every call and are not cached.
/// </summary>
public class jFishAndMaterialData : MonoSingleton<jFishAndMaterialData>
{	
	public List<FisheryItemData>		getFishData()
	{
		List<FisheryItemData>		result;
		
		result			= XmlParser.Read<FisheryItemData>( jUserDefine.localeCode + "/FishData", false, false );
		
		return result;
	}
	public List<FisheryItemData>		getMaterialData()
	{
		List<FisheryItemData>		result;
		
		result			= XmlParser.Read<FisheryItemData>( jUserDefine.localeCode + "/MaterialData", false, false );
		
		return result;
	}
}
