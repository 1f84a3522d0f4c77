using System.Collections.Generic;
using UnityEngine;

namespace ZALDATEC
{
    public sealed partial class AiAgentPool
    {
        /// <summary>
        /// Static, so ids keep increasing across all pools rather than per pool.
        /// </summary>
        private static int _nextId = 0;
        private Queue<IAgent> _pool;

        public AiAgentPool(GameObject prefab, GameObject host, int initialInstanceCount)
        {
            _pool = new Queue<IAgent>(initialInstanceCount);
            this._prefab = prefab;
            this._host = host;

            for (int i = 0; i < initialInstanceCount; i++)
                _pool.Enqueue(CreateInstance());
        }
     
        public int count { get { return _pool.Count; } }

        /// <summary>
        /// An empty pool creates a new instance, so Get never runs out. Every call, reused or new,
        /// assigns a fresh id.
        /// </summary>
        public IAgent Get(Vector3 position, Quaternion rotation)
        {
            IAgent item;
            if (_pool.Count > 0)
            {
                item = _pool.Dequeue();
            }
            else
            {
                item = CreateInstance();
            }

            var t = item.gameObject.transform;
            t.position = position;
            t.rotation = rotation;
            item.id = _nextId++;
			item.gameObject.SetActive(true);

            return item;
        }        

        /// <summary>
        /// Nothing checks for duplicates, so an agent returned twice is queued twice.
        /// </summary>
        public void Return(IAgent item)
        {
            item.gameObject.SetActive(false);
            _pool.Enqueue(item);
        }

        /// <summary>
        /// New instances sit under the host and start inactive. The prefab must carry an IAgent
        /// component.
        /// </summary>
        private IAgent CreateInstance()
        {
            var go = Object.Instantiate<GameObject>(_prefab);
            go.transform.SetParent(_host.transform);
			go.SetActive(false);
            return go.GetComponent<IAgent>();
        }
    }
}
