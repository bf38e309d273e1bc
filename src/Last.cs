using UnityEngine;

/// <summary>
/// Marker component; PlayerControl counts the last level as completed only when LEnd carries it.
/// </summary>
public class Last : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
