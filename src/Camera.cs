/*
 * Finds the Player by tag once, then copies its x and y in LateUpdate, keeping the camera's z.
 */
using UnityEngine;

public class Camera : MonoBehaviour
{
    private Transform player;
    
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void LateUpdate()
    {
        Vector3 position = transform.position;
        position.x = player.position.x;
        position.y = player.position.y;

        transform.position = position;
    }
}
