using IxroNix;
using UnityEngine;

public partial class BuffDisplay
{
	public GameObject defaultObject;
	public GameObjectCollection<BuffDisplayEntry> entriesCollection;
}
