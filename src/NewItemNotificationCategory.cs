/*
 * Tracks which items of type T the player has viewed, loaded from and saved under a PlayerPrefsTG
 * key. Init must run first to set the key and the owned-count function. AddHasBeenViewed records
 * views and raises events, and Serialize writes the set back.
 */
using System;
using System.Collections.Generic;
using IxroNix;
using UnityEngine.Events;

public class NewItemNotificationCategory<T>
{
	public class UpdatedLocalViewedEvent : UnityEvent<T>
	{
	}

	public class AllLocalViewedEvent : UnityEvent
	{
	}

	private Func<int> numOwnedFunc;

	private string prefsKey;

	private UpdatedLocalViewedEvent onUpdatedLocalViewed = new UpdatedLocalViewedEvent();

	private AllLocalViewedEvent onAllLocalViewed = new AllLocalViewedEvent();

	private HashSet<T> viewedLocalItems = new HashSet<T>();

	public UpdatedLocalViewedEvent OnUpdatedLocalViewed
	{
		get
		{
			return onUpdatedLocalViewed;
		}
	}

	public AllLocalViewedEvent OnAllLocalViewed
	{
		get
		{
			return onAllLocalViewed;
		}
	}

	public void Init(string prefsKey, Func<int> numOwnedFunc)
	{
		this.prefsKey = prefsKey;
		this.numOwnedFunc = numOwnedFunc;
		// A null result leaves the set empty.
		List<T> iList = (List<T>)(object)PlayerPrefsTG.GetIList(prefsKey);
		if (iList == null)
		{
			return;
		}
		for (int i = 0; i < iList.Count; i++)
		{
			if (!viewedLocalItems.Contains(iList[i]))
			{
				viewedLocalItems.Add(iList[i]);
			}
		}
	}

	public void Serialize()
	{
		// An empty set is never written, so a list saved earlier under the key stays as it was.
		if (viewedLocalItems.Count != 0)
		{
			List<T> list = new List<T>(viewedLocalItems.Count);
			foreach (T viewedLocalItem in viewedLocalItems)
			{
				list.Add(viewedLocalItem);
			}
			PlayerPrefsTG.SetIList(prefsKey, list);
		}
	}

	public bool HasBeenViewed(T localID)
	{
		return viewedLocalItems.Contains(localID);
	}

	public void AddHasBeenViewed(T localID)
	{
		if (!viewedLocalItems.Contains(localID))
		{
			viewedLocalItems.Add(localID);
			onUpdatedLocalViewed.Invoke(localID);
		}
		// This runs even when the item was already viewed, so the all-viewed event can fire again
		// on repeat calls.
		if (!ExistsUnviewed())
		{
			onAllLocalViewed.Invoke();
		}
	}

	public bool ExistsUnviewed()
	{
		if (numOwnedFunc == null)
		{
			return false;
		}
		int num = numOwnedFunc();
		// Only counts are compared, e.g. 5 owned and 4 viewed means something is unviewed.
		return num > viewedLocalItems.Count;
	}
}
