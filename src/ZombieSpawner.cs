using UnityEngine;

namespace com.jalnevo.zombieiomadness
{
    /// <summary>
    /// Fills the arena with zombies when a match starts.
    /// </summary>
    class ZombieSpawner : MonoBehaviour
    {
        private void Start()
        {
            // Zombies are scene objects of the room, so only the master makes them; the others
            // receive the master's.
            if (!PhotonNetwork.isMasterClient)
            {
                return;
            }

            for (int i = 0; i < GameProperties.ZombieCount; i++)
            {
                Vector3 spawnPoint = new Vector3(UnityEngine.Random.Range(-GameProperties.Area.x, GameProperties.Area.x), 0f, UnityEngine.Random.Range(-GameProperties.Area.z, GameProperties.Area.z));
                PhotonNetwork.InstantiateSceneObject("Zombie Prefab", spawnPoint, Quaternion.identity, 0, null);
            }
        }
    }
}
