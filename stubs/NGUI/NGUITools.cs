// A stand-in for NGUI's NGUITools and BetterList<T>, written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// BetterList only wraps a List: size is a read-only count here, unlike NGUI's writable field.
/// </summary>
public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }
}

public class BetterList<T>
{
    readonly List<T> items = new List<T>();

    public int size { get { return items.Count; } }
    public T this[int i] { get { return items[i]; } set { items[i] = value; } }
    public void Add(T item) { items.Add(item); }
    public bool Remove(T item) { return items.Remove(item); }
    internal bool Contains(T item) { return items.Contains(item); }
}
