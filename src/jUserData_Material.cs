/*
 * Keeps per-material counts in a static array, addressed by 1-based index and stored under one ES2
 * key; saveMaterial also calls jParseManager.setMaterialData. Unlike the fish data, loadMaterial
 * takes the stored array as it is, without resizing it to Material_Index_Max.
 */
using UnityEngine;

public class jUserData_Material : MonoBehaviour
{
	private static string UserData_Material_Count_New = "UserData_Material_Count_New";

    public static int[] materialCount = new int[jUserData.Material_Index_Max];
	public static void saveMaterial()
	{
		ES2.Save<int>(materialCount, UserData_Material_Count_New);
        jParseManager.inst.setMaterialData();
	}

	public static void loadMaterial()
	{
		if(!ES2.Exists(UserData_Material_Count_New))
		{
			return;
		}

		materialCount = ES2.LoadArray<int>(UserData_Material_Count_New);
	}

	public static void addMaterial(int index, int count)
    {
        // Changes memory only; it needs a later saveMaterial to persist.
        materialCount[index - 1] += count;
    }

    public static void minusMaterial(int index, int count)
    {
        materialCount[index - 1] -= count;
        if (materialCount[index - 1] < 0) materialCount[index - 1] = 0;
        // Only removal saves immediately, after clamping the count at zero.
        saveMaterial();
    }

    public static int getMaterialCount(int index)
    {
        // An index of 0 or below returns 0 instead of reading the array.
        if (index > 0)
            return materialCount[index - 1];
        else
            return 0;
    }

    public static void setMaterial(int index, int count)
    {
        materialCount[index - 1] = count;
    }

    public static void resetMaterial()
    {
        ES2.Delete(UserData_Material_Count_New);
        materialCount = new int[jUserData.Material_Index_Max];
    }
}
