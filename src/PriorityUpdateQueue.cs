/*
 * Runs at most a fixed number of items at once, taking waiting items in descending Priority order.
 * Add puts an item on the waiting list and fills any free active slots right away. Update refills
 * slots, ticks every active item and removes the finished ones. The finished items are also
 * recorded in a list that stays readable until the next Update. An item is started when it moves
 * from waiting to active.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

/// <summary>
/// Start is called when the item becomes active. Update is called on each queue update, and IsDone
/// is checked right after each Update.
/// </summary>
public abstract class IUpdateQueueItem
{
    /// <summary>
    /// Higher values are promoted to active first.
    /// </summary>
    public int Priority = 0;

    public abstract void Start();
    public abstract void Update();
    public abstract bool IsDone();
}

public class PriorityUpdateQueue<T> where T : IUpdateQueueItem
{
    private int numMaxConcurrentItems;
    private List<T> waitingQueueItems = new List<T>();
    private List<T> activeQueueItems = new List<T>();
    private List<T> doneQueueItems = new List<T>();

    public PriorityUpdateQueue(int maxConcurrentItems)
    {
        numMaxConcurrentItems = maxConcurrentItems;
    }

    public void Update()
    {
        // Refilling happens before ticking. Slots freed by items finishing in this update are
        // filled only on the next Update or Add.
        UpdateActiveQueue();

        // The same list instance is returned by GetDoneItemsThisUpdate, so its contents change on
        // every Update.
        doneQueueItems.Clear();

        foreach(var queueItem in activeQueueItems)
        {
            queueItem.Update();

            if(queueItem.IsDone())
            {
                doneQueueItems.Add(queueItem);
            }
        }

        // Removal waits until after the loop because changing activeQueueItems inside its foreach
        // would throw InvalidOperationException.
        if (doneQueueItems.Count > 0)
        {
            foreach (var doneQueueItem in doneQueueItems)
            {
                activeQueueItems.Remove(doneQueueItem);
            }
        }
    }

    public void Add(T item)
    {
        //If same item already is in a queue.
        if(waitingQueueItems.Contains(item))
        {
            return;
        }

        waitingQueueItems.Add(item);
        UpdateActiveQueue();
    }

    public void UpdateActiveQueue()
    {
        if(activeQueueItems.Count >= numMaxConcurrentItems || waitingQueueItems.Count == 0)
        {
            return;
        }

        //Figure out how many more queue items we want to add to active queue
        int itemsToMoveToActive = numMaxConcurrentItems - activeQueueItems.Count;

        //But don't user more than there are waiting
        itemsToMoveToActive = Math.Min(itemsToMoveToActive, waitingQueueItems.Count);

        //The sort them to make sure the highest priority is top of the list
        waitingQueueItems.Sort(SortByPriority);

        for(var i = 0; i < itemsToMoveToActive; i++)
        {
            var item = waitingQueueItems[0];
            waitingQueueItems.RemoveAt(0);
            activeQueueItems.Add(item);
            item.Start();
        }
    }

    private int SortByPriority(T itemA, T itemB)
    {
        // Example: A has priority 5 and B has 2, so this returns 2 - 5 = -3 and A sorts first.
        // List.Sort is unstable, so equal priorities may not keep insertion order.
        return itemB.Priority - itemA.Priority;
    }

    public List<T> GetDoneItemsThisUpdate()
    {
        return doneQueueItems;
    }

    /// <summary>
    /// Appends active items first, then waiting items, without clearing what the list already
    /// holds.
    /// </summary>
    public void GetAllQueueItems(ref List<T> allQueueItems)
    {
        if(allQueueItems == null)
        {
            allQueueItems = new List<T>();
        }

        allQueueItems.AddRange(activeQueueItems);
        allQueueItems.AddRange(waitingQueueItems);
    }

    /// <summary>
    /// The internal lists are returned directly, so changes to them change the queue.
    /// </summary>
    public List<T> GetActiveItems()
    {
        return activeQueueItems;
    }

    public List<T> GetWaitingItems()
    {
        return waitingQueueItems;
    }

    public int GetNumTotalItems()
    {
        return activeQueueItems.Count + waitingQueueItems.Count;
    }
}
