/*
 * Runs a level's opening cut scene and then one wave of enemies. Start hides the live environment
 * and traffic, then enables the second group of cut-scene objects after group2ActiveTime. After a
 * further cutSceneLength it picks spawn points, spawns enemyPrefab at each, closes the cut scene,
 * raises ShowLevelObjective and restores the environment. The chosen enemy count is announced
 * through SetEnemiesToKill before spawning.
 */
using UnityEngine;
using System.Collections;

public class RobotBattleHandler : MonoBehaviour
{
    public GameObject enemyPrefab;
    public GameObject[] spawnPositions;
    public int minimumEnemiesToSpawn;
    public int maximumEnemiesToSpawn;

    public int[] lastSpawnPosition;
    public int numberOfEnemiesToSpawn;
    public int[] newPositions;

    bool positionMatched;
    /// <summary>
    /// This is the number of entries in lastSpawnPosition that the next selection must avoid.
    /// </summary>
    int lastEnemiesCount = 1;//As 1 is min

    public GameObject cutScene;
    public float group2ActiveTime;
    public float cutSceneLength;
    public GameObject[] group2Objects;
    public GameObject liveEnvironment;
    public GameObject traffic;

    public delegate void EnemiesCount(int count);
    public static event EnemiesCount SetEnemiesToKill;

    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;

    void Start()
    {
        StartCoroutine(HandlerCutScene());
    }

    void SelectSpawnPositions()
    {
        // The integer overload excludes the maximum: with 2 and 5 this yields 2, 3 or 4 enemies.
        // newPositions and lastSpawnPosition must hold at least that many entries.
        numberOfEnemiesToSpawn = Random.Range(minimumEnemiesToSpawn, maximumEnemiesToSpawn);

        for(int i = 0; i<numberOfEnemiesToSpawn;i++)
        {
            newPositions[i] = Random.Range(0, spawnPositions.Length);
            positionMatched = true;
            // The slot is rerolled until it matches none of the previous wave's positions. Slots
            // in the same wave are not compared with each other, so two enemies can share a point.
            while (positionMatched)
            {
                for(int j = 0;j< lastEnemiesCount;j++)
                {
                    if (newPositions[i] == lastSpawnPosition[j])
                    {
                        positionMatched = true;
                        newPositions[i] = Random.Range(0, spawnPositions.Length);
                        break;
                    }
                    else
                    {
                        positionMatched = false;
                    }
                }
            }
        }

        for (int i = 0; i < numberOfEnemiesToSpawn; i++)
        {
            lastSpawnPosition[i] = newPositions[i];
        }
        lastEnemiesCount = numberOfEnemiesToSpawn;

        // This is raised before SpawnEnemy, so listeners know the kill target before any enemy
        // exists.
        if (SetEnemiesToKill != null)
            SetEnemiesToKill(numberOfEnemiesToSpawn);
    }

    void SpawnEnemy()
    {
        for (int i=0;i< numberOfEnemiesToSpawn;i++)
        {
            Instantiate(enemyPrefab, spawnPositions[newPositions[i]].transform.position, spawnPositions[newPositions[i]].transform.rotation);
        }
    }

    public void ManageEnemies()
    {
        SelectSpawnPositions();

        SpawnEnemy();
    }

    IEnumerator HandlerCutScene()
    {
        liveEnvironment.SetActive(false);
        traffic.SetActive(false);

        yield return new WaitForSeconds(group2ActiveTime);

        for(int i = 0;i<group2Objects.Length;i++)
        {
            group2Objects[i].SetActive(true);
        }

        yield return new WaitForSeconds(cutSceneLength);

        ManageEnemies();
        cutScene.SetActive(false);

        if (ShowLevelObjective != null)
            ShowLevelObjective();

        liveEnvironment.SetActive(true);
        traffic.SetActive(true);
    }
}
