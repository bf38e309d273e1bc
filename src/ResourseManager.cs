using UnityEngine;

/// <summary>
/// Static fruit counters that survive scene loads; Start only resets Fruits, not KeepingFruits.
/// </summary>
public class ResourseManager : MonoBehaviour
{
    
    private static int collectedFruits = 0;
    private static int fruits;

    private void Start()
    {
        Fruits = 0;
    }

    public static int KeepingFruits { get { return fruits; }  set { fruits = value; } }
    public static int Fruits { get { return collectedFruits; } set { collectedFruits = value; } }
}
