/*
 * Counts dropped avatar parts per part id and in total; AddPart raises both tallies by one, Count
 * reads only the total, and Clear resets both together.
 */
using System.Collections.Generic;

public class AvatarPartDrops
{
    private int totalDrops;
    private Dictionary<string, int> stackedPartDrops = new Dictionary<string, int>();
    
    public void AddPart(string avatarItemPartId)
    {
        if (!stackedPartDrops.ContainsKey(avatarItemPartId))
        {
            stackedPartDrops.Add(avatarItemPartId, 0);
        }
        stackedPartDrops[avatarItemPartId]++;
        totalDrops++;
    }
    
    public int Count { get { return this.totalDrops; } }
    
    public void Clear()
    {
        stackedPartDrops.Clear();
        totalDrops = 0;
    }
}
