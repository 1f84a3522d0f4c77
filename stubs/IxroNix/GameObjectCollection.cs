// Stand-in for IxroNix GameObjectCollection: a pool of clones of a template object, handed out and taken back.
using System.Collections.Generic;
using UnityEngine;

namespace IxroNix
{
	public enum GameObjectCollectionObjectState { None, ACTIVE, INACTIVE }
	public enum GameObjectCollectionSortMode { FIFO, LIFO }

	public class GameObjectCollection<T> where T : Component
	{
		readonly GameObject template;
		readonly GameObjectCollectionObjectState state;
		readonly List<T> available = new List<T>();
		readonly List<T> inUse = new List<T>();

		public GameObjectCollectionSortMode SortMode = GameObjectCollectionSortMode.FIFO;
		public bool ActivateOnGet = true;

		// templateState: what the template object is set to (None leaves it); includeTemplate: the template is itself the first pooled object.
		public GameObjectCollection(GameObject template, int size = 1, GameObjectCollectionObjectState templateState = GameObjectCollectionObjectState.INACTIVE, bool includeTemplate = false)
		{
			this.template = template;
			state = templateState;
			if (template == null) return;
			if (includeTemplate) { T own = template.GetComponent<T>(); if (own != null) Park(own); }
			while (available.Count < size) Park(CreateObject());
			if (!includeTemplate && templateState != GameObjectCollectionObjectState.None) template.SetActive(templateState == GameObjectCollectionObjectState.ACTIVE);
		}

		public int InUseCount { get { return inUse.Count; } }
		public int AvailableCount { get { return available.Count; } }
		public T GetInUseObject(int index) { return inUse[index]; }

		public T GetObject()
		{
			T obj;
			if (available.Count > 0) { obj = available[available.Count - 1]; available.RemoveAt(available.Count - 1); }
			else obj = CreateObject();
			if (obj == null) return null;
			inUse.Add(obj);
			if (SortMode == GameObjectCollectionSortMode.FIFO) obj.transform.SetAsLastSibling(); else obj.transform.SetAsFirstSibling();
			if (ActivateOnGet) obj.gameObject.SetActive(true);
			return obj;
		}

		public void AddObject(T obj)
		{
			if (obj == null) return;
			inUse.Remove(obj);
			if (!available.Contains(obj)) Park(obj);
		}

		public bool ReturnInUseObject(T obj)
		{
			if (obj == null || !inUse.Remove(obj)) return false;
			Park(obj);
			return true;
		}

		public void ReturnInUseObject(int index) { ReturnInUseObject(inUse[index]); }

		public void ReturnAllInUse() { while (inUse.Count > 0) ReturnInUseObject(inUse[inUse.Count - 1]); }

		T CreateObject()
		{
			if (template == null) return null;
			GameObject go = Object.Instantiate(template, template.transform.parent);
			go.name = template.name;
			return go.GetComponent<T>();
		}

		void Park(T obj)
		{
			if (obj == null) return;
			available.Add(obj);
			if (state != GameObjectCollectionObjectState.None) obj.gameObject.SetActive(false);
		}
	}
}
