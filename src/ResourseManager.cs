using UnityEngine;

/// <summary>
/// Static fruit counters that survive scene loads; Start only resets Fruits, not KeepingFruits.
/// </summary>
public class ResourseManager : MonoBehaviour
{
    
    private static int collectedFruits = 0;
    // The kept fruit starts each launch from the saved total, which PlayerControl copies it into.
    private static int keepingFruits = PlayerPrefs.GetInt("TotalFruits");

    private void Start()
    {
        Fruits = 0;
    }

    public static int KeepingFruits { get { return keepingFruits; }  set { keepingFruits = value; } }
    public static int Fruits { get { return collectedFruits; } set { collectedFruits = value; } }
}
