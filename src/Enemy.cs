/*
 * Describes one enemy to spawn: its prefab, a position and a rotation.
 */
using UnityEngine;

namespace allazo
{
    [System.Serializable]
    public class Enemy
    {
        public GameObject enemyPrefab;
        public Vector3 position;
        public Vector3 rotation;
    }
}
