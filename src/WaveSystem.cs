/*
 * Defines the waves given to a WaveSpawner; each wave is an enemy list plus a secondsUntilNextWave
 * value.
 */
using UnityEngine;

namespace allazo
{
    [System.Serializable]
    public class WaveSystem
    {
        public Wave[] waves;
    }

    [System.Serializable]
    public class Wave
    {
        public Enemy[] enemies;
        public float secondsUntilNextWave;
    }
}
