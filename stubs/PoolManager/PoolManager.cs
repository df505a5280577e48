// Stand-in for the PoolManager library (PathologicalGames): named pools that reuse despawned
// copies of a prefab.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        // Pools register by their name when they wake.
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        List<Transform> m_despawned = new List<Transform>();
        Dictionary<Transform, Transform> m_prefabOf = new Dictionary<Transform, Transform>();

        void Awake()
        {
            PoolManager.Pools[poolName] = this;
        }

        // Reuses a despawned copy of the prefab, or makes one under the pool, and activates it.
        public Transform Spawn(Transform prefab)
        {
            Transform t = m_despawned.Find(x => x && m_prefabOf[x] == prefab);
            if (t != null)
            {
                m_despawned.Remove(t);
            }
            else
            {
                t = ((GameObject)Instantiate(prefab.gameObject)).transform;
                t.parent = transform;
                m_prefabOf[t] = prefab;
            }
            t.gameObject.SetActive(true);
            return t;
        }

        public AudioSource Spawn(AudioSource prefab)
        {
            return Spawn(prefab.transform).GetComponent<AudioSource>();
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
            if (!m_despawned.Contains(instance)) m_despawned.Add(instance);
        }
    }
}
