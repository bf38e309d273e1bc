/*
 * At start, places one randomly chosen prefab at each spawn position and one booster copy at each
 * booster position, all unrotated.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    [SerializeField] private GameObject[] prefabs;
    [SerializeField] private Transform[] positions;
    [SerializeField] private GameObject boosterPrefabs;
    [SerializeField] private Transform[] boosterPositions;
    
        // Start is called before the first frame update
        void Start()
    {
        ConstSpawn();
    }
    private void ConstSpawn()
    {
        for (int i = 0; i < positions.Length; i++)
        {
            // Integer Random.Range excludes its upper bound; for example, 3 prefabs give index 0,
            // 1 or 2.
            Instantiate(prefabs[Random.Range(0,prefabs.Length)],positions[i].transform.position,Quaternion.identity);
        }
        for (int j = 0; j < boosterPositions.Length; j++)
        {
            Instantiate(boosterPrefabs, boosterPositions[j].transform.position,Quaternion.identity);
        }
    }
}
