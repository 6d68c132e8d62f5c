using System.Collections.Generic;
using UnityEngine;

namespace Utils.Pooling
{
    /// <summary>
    /// Pool of prefab instances created under this object as needed. GetNextObject hands out an
    /// inactive instance for the caller to place and activate; ReleaseObject deactivates it for
    /// reuse.
    /// </summary>
    public class BaseItemPool : MonoBehaviour, IPool
    {
        [SerializeField]
        private GameObject prefab;

        private readonly List<GameObject> items = new List<GameObject>();

        public GameObject GetNextObject()
        {
            // Instances destroyed elsewhere (an enemy removed on contact) compare equal to null
            // and are dropped, so a destroyed one is never handed out.
            items.RemoveAll(item => item == null);
            foreach (var item in items)
            {
                if (!item.activeSelf)
                {
                    return item;
                }
            }

            var created = Instantiate(prefab, transform);
            created.SetActive(false);
            items.Add(created);
            return created;
        }

        public void ReleaseObject(GameObject obj)
        {
            obj.SetActive(false);
        }
    }
}
