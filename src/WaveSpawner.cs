/*
 * Plays the waves of a WaveSystem in order: each wave waits its own secondsUntilNextWave, then
 * instantiates every listed enemy at its stored position and rotation. The spawn flag keeps one
 * delay running at a time, because Update clears it and starts the wait and the coroutine sets it
 * again after spawning. ReturnMenuFn loads the first scene in the build.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace allazo 
{
    public class WaveSpawner : MonoBehaviour
    {
        public WaveSystem waveSystem;
        public int currentWaveNumber;
        private bool spawn = true;

        void Update()
        {
            if (spawn)
            {
                spawn = false;
                if (currentWaveNumber < waveSystem.waves.Length)
                {
                    StartCoroutine(DelayWaveSpawn(currentWaveNumber));
                }
                // After the last wave spawns, the count reaches the wave total, the flag stays
                // cleared and Update does nothing further.
                currentWaveNumber++;
            }
        }

        void SpawnWave(int waveNumber)
        {
            for (int i = 0; i < waveSystem.waves[waveNumber].enemies.Length; i++)
            {
                Enemy enemy = waveSystem.waves[waveNumber].enemies[i];
                Instantiate(enemy.enemyPrefab, enemy.position,
                    Quaternion.Euler(enemy.rotation));
            }
        }

        IEnumerator DelayWaveSpawn(int waveNum)
        {
            spawn = false;
            yield return new WaitForSeconds(waveSystem.waves[waveNum].secondsUntilNextWave);
            if (waveNum < waveSystem.waves.Length)
            {
                SpawnWave(waveNum);
                spawn = true;
            }
        }
        public void ReturnMenuFn() 
        {
            SceneManager.LoadScene(0);
        }
    }
}
