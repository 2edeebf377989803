// Part of the ad SDK stand-ins: one ad of one kind. There is no network: a load is always filled,
// and showing plays the ad at once and uses it up.
using System.Collections.Generic;
using UnityEngine;

internal class AdSlot
{
	static readonly List<AdSlot> all = new List<AdSlot>();
	readonly string kind;
	bool loaded;

	public AdSlot(string kind)
	{
		this.kind = kind;
		all.Add(this);
	}

	public void Load()
	{
		loaded = true;
	}

	public bool IsLoaded()
	{
		return loaded;
	}

	public void Show()
	{
		if (!loaded)
			return;
		loaded = false;
		Debug.Log(kind + " shown");
	}

	public static void UnloadAll()
	{
		all.ForEach(slot => slot.loaded = false);
	}
}
