/*
 * Keeps per-fish counts in a static array, addressed by 1-based index and stored under one ES2
 * key. saveFish writes the array and calls jParseManager.setFishData. loadFish reads the array
 * back and widens a shorter stored one. minusFish clamps at zero and saves at once, while addFish
 * and setFish change memory only and need a later saveFish.
 */
using UnityEngine;

public class jUserData_Fish : MonoBehaviour
{
	private static string UserData_Fish_Count_New = "UserData_Fish_Count_New";

    public static int[] fishCount = new int[jUserData.Fish_Index_Max];
	public static void saveFish()
	{
		ES2.Save<int>(fishCount, UserData_Fish_Count_New);
        jParseManager.inst.setFishData();
	}

	public static void loadFish()
	{
		// With nothing saved, the zero-filled array of Fish_Index_Max entries is kept.
		if(!ES2.Exists(UserData_Fish_Count_New))
		{
			return;
		}
		
		fishCount = ES2.LoadArray<int>(UserData_Fish_Count_New);

        // 업데이트시 물고기 인덱스 개수가 달라지므로 맞춰준다.
        if (fishCount.Length < jUserData.Fish_Index_Max)
        {
            int[] newFishInfo = new int[jUserData.Fish_Index_Max];
            // When the stored array is shorter, regular entries keep their positions and the last
            // SpecialFish_Count entries move to the end. For example, with stored length 10, Max
            // 12 and two special fish, indices 0..7 copy across and 8 and 9 move to 11 and 10.
            for (int i = 0; i < fishCount.Length - jUserData.SpecialFish_Count; i++)
            {
                newFishInfo[i] = fishCount[i];
            }

            for (int i = 0; i < jUserData.SpecialFish_Count; i++)
            {
                newFishInfo[newFishInfo.Length - 1 - i] = fishCount[fishCount.Length - 1 - i];
            }

            fishCount = newFishInfo;
        }
	}

	public static void addFish(int index, int count)
    {
        fishCount[index - 1] += count;
    }

    public static void minusFish(int index, int count)
    {
        fishCount[index - 1] -= count;
        if (fishCount[index - 1] < 0) fishCount[index - 1] = 0;
        saveFish();
    }

    public static int getFishCount(int index)
    {
        return fishCount[index - 1];
    }

    public static void setFish(int index, int count)
    {
        fishCount[index - 1] = count;
    }

    public static void resetFish()
    {
        // Clears both the saved key and memory; nothing is written until the next saveFish.
        ES2.Delete(UserData_Fish_Count_New);
        fishCount = new int[jUserData.Fish_Index_Max];
    }
}
