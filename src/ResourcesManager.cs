/*
 * Loads a prefab by name from Resources/Prefabs, giving null when it is missing or is not a
 * GameObject.
 */
using UnityEngine;

public class ResourcesManager
{
    private const string PREFAB_PATH = "Prefabs/";
    public static GameObject GetPrefab(string name)
    {
        return Resources.Load(PREFAB_PATH + name)as GameObject;
    }
}
