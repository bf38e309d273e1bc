using UnityEngine;

/// <summary>
/// Empty marker component; PlayerControl checks for it to slow the player on sand.
/// </summary>
public class Sand : MonoBehaviour
{
   
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
