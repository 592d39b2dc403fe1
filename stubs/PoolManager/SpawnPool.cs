// Stand-in for the PoolManager library's SpawnPool and its prefab pools (PathologicalGames).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
		public List<PrefabPool> _prefabPools = new List<PrefabPool>();

		// Index of the first prefab whose name ends with the given name, else -1.
		public int FindPrefabIndex (string prefabName)
		{
			for (int i = 0; i < _prefabPools.Count; i++)
				if (_prefabPools[i].prefab.name.EndsWith(prefabName, System.StringComparison.Ordinal)) return i;
			return -1;
		}

		// Reuses a despawned copy of the prefab or makes a new one, places and activates it.
		public Transform Spawn (int index, Vector3 pos, Quaternion rot)
		{
			PrefabPool pp = _prefabPools[index];
			Transform t = pp.TakeDespawned();
			if (t == null) t = pp.MakeCopy();
			t.position = pos;
			t.rotation = rot;
			t.gameObject.SetActive(true);
			t.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
			return t;
		}

		public void Despawn (Transform t)
		{
			if (t == null || !t.gameObject.activeSelf) return;
			t.gameObject.SendMessage("OnDespawn", SendMessageOptions.DontRequireReceiver);
			t.gameObject.SetActive(false);
		}
	}

	public class PrefabPool
	{
		public Transform prefab;
		public int preloadAmount;
		public bool preloaded;

		readonly SpawnPool spawnPool;
		readonly List<Transform> instances = new List<Transform>();

		public PrefabPool (SpawnPool pool, Transform prefab)
		{
			spawnPool = pool;
			this.prefab = prefab;
		}

		// Makes inactive copies under the pool until it holds preloadAmount of them.
		public void PreloadInstances ()
		{
			instances.RemoveAll(t => t == null);
			while (instances.Count < preloadAmount) MakeCopy();
			preloaded = true;
		}

		internal Transform TakeDespawned ()
		{
			instances.RemoveAll(t => t == null);
			return instances.Find(t => !t.gameObject.activeSelf);
		}

		// An inactive copy under the pool: it wakes when spawned, already placed.
		internal Transform MakeCopy ()
		{
			GameObject template = prefab.gameObject;
			bool wasActive = template.activeSelf;
			template.SetActive(false);
			Transform t = Object.Instantiate(prefab);
			template.SetActive(wasActive);
			t.SetParent(spawnPool.transform);
			instances.Add(t);
			return t;
		}
	}
}
