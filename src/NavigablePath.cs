/*
 * Attribute storing a prefab path; the constructor prefixes the given path with Prefabs/UI/.
 */
using System;

public class NavigablePath : System.Attribute
{
    private string path;

    public NavigablePath(string path)
    {
		this.path = "Prefabs/UI/" +  path; 
    }

    public string PrefabPath
    {
        get { return path; }
    }
}
