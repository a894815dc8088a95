// Stand-in for NGUI's inventory sample InvDatabase: the base items of a scene. An item's ID is
// its index in items.
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
	public static List<InvDatabase> list = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	static InvDatabase()
	{
		Host.Cleared += () => list.Clear();
	}

	void Awake() { list.Add(this); }

	void OnDestroy() { list.Remove(this); }

	// The first database in the scene that has an item at that index gives it; null otherwise.
	public static InvBaseItem FindByID(int id)
	{
		foreach (InvDatabase db in list)
		{
			if (id >= 0 && id < db.items.Count) return db.items[id];
		}
		return null;
	}
}
