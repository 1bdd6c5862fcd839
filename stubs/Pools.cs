// Stand-in for the PathologicalGames PoolManager pooling library.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName;

		private List<Transform> _spawned = new List<Transform>();

		void Awake()
		{
			PoolManager.Pools[poolName] = this;
		}

		void OnDestroy()
		{
			PoolManager.Pools.Remove(poolName);
		}

		/// <summary>
		/// Each call clones the prefab anew, unlike PoolManager, which reuses despawned instances;
		/// here these just stay inactive.
		/// </summary>
		public Transform Spawn(Transform prefab, Transform parent)
		{
			Transform instance = Instantiate(prefab, parent);
			instance.gameObject.SetActive(true);
			_spawned.Add(instance);
			instance.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
			return instance;
		}

		public void Despawn(Transform instance)
		{
			instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			_spawned.Remove(instance);
		}

		public bool IsSpawned(Transform instance)
		{
			return _spawned.Contains(instance);
		}
	}
}
