/*
 * Keeps pet levels in ES2 and forwards refresh, zero-timer and restart calls to the four jPet
 * objects. jPet reads levels through the static methods.
 */
using UnityEngine;

#region jPetManager

public class jPetManager : MonoBehaviour {

    #region Enum

    public enum PetType
    {
        /// <summary>
        /// The values 1 to 4 line up with jPet.petIndex, which is cast to this type.
        /// </summary>
        PetType_Dolphin = 1,
        PetType_Parrot = 2,
        PetType_RubberDuck = 3,
        PetType_Mermaid = 4,
    }

    #endregion

    #region Variable

    public static int PetData_Count = 4;

    public jPet object_Pet1;
    public jPet object_Pet2;
    public jPet object_Pet3;
    public jPet object_Pet4;

    public static int PetData_MaxLevel = 5;

    #endregion


    #region UserData - PetData

    private static string PetData_Level = "PetData_Level";
    /// <summary>
    /// The key is the prefix plus the enum name, e.g. PetData_LevelPetType_Dolphin. Returns 0 when
    /// no level was saved.
    /// </summary>
    public static int getPetLevel(PetType index)
    {
        if (!ES2.Exists(PetData_Level + index))
        {
            return 0;
        }
        return ES2.Load<int>(PetData_Level + index);
    }
    /// <summary>
    /// After saving, it refreshes the premium box only in the main scene, then calls
    /// jParseManager.setUserData.
    /// </summary>
    public static void setPetLevel(int level, PetType index)
    {
        ES2.Save<int>(level, PetData_Level + index);

        if (MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain)
        {
            MonoSingleton<jMainManager>.inst.refreshPremiumBox();
        }

        jParseManager.inst.setUserData();
    }
    /// <summary>
    /// An unsaved level counts as 0, so the first call stores 1.
    /// </summary>
    public static void addPetLevel(PetType index)
    {
        int level = 0;
        if (ES2.Exists(PetData_Level + index))
        {
            level = ES2.Load<int>(PetData_Level + index);
        }
        level++;
        setPetLevel(level, index);
    }

    #endregion

    public void refeshPet()
    {
        object_Pet1.refreshPet();
        object_Pet2.refreshPet();
        object_Pet3.refreshPet();
        object_Pet4.refreshPet();
    }

    public void setPetTimeZero()
    {
        object_Pet1.setTimeZero();
        object_Pet2.setTimeZero();
        object_Pet3.setTimeZero();
        object_Pet4.setTimeZero();
    }

    public void restartTimer()
    {
        object_Pet1.startTimer();
        object_Pet2.startTimer();
        object_Pet3.startTimer();
        object_Pet4.startTimer();
    }
}
#endregion
