/*
 * Keeps pin set progress in memory and round-trips it through SimpleJSON. The constructor rebuilds
 * a map from set id to handed-in slot ids, and a list of collected set ids, from the "sets" and
 * "collected" arrays; Save writes the same shape back, so its output loads again. A null node
 * starts both empty. The query and add methods read and grow these two collections.
 */
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Pin set progress: the slots (PinItem.pinItemID) handed in per set id, and the sets whose reward
/// has been collected.
/// </summary>
public class PlayerPins
{
    private Dictionary<int, List<int>> pinItems;
    private List<int> collected;

    public PlayerPins(JSONNode data)
    {
        pinItems = new Dictionary<int, List<int>>();
        collected = new List<int>();

        if (data != null)
        {
            JSONArray sets = data["sets"].AsArray;
            for (int i = 0; i < sets.Count; i++)
            {
                List<int> items = new List<int>();
                JSONArray ids = sets[i]["items"].AsArray;
                for (int j = 0; j < ids.Count; j++)
                {
                    items.Add(ids[j].AsInt);
                }
                // Dictionary.Add throws on a repeated key, so each set id may appear only once in
                // "sets".
                pinItems.Add(sets[i]["id"].AsInt, items);
            }
            JSONArray done = data["collected"].AsArray;
            for (int i = 0; i < done.Count; i++)
            {
                collected.Add(done[i].AsInt);
            }
        }
    }

    public JSONNode Save()
    {
        JSONObject json = new JSONObject();
        JSONArray sets = new JSONArray();
        foreach (KeyValuePair<int, List<int>> set in pinItems)
        {
            JSONObject entry = new JSONObject();
            entry.Add("id", set.Key);
            JSONArray ids = new JSONArray();
            for (int i = 0; i < set.Value.Count; i++)
            {
                ids.Add(set.Value[i]);
            }
            entry.Add("items", ids);
            sets.Add(entry);
        }
        json.Add("sets", sets);

        JSONArray done = new JSONArray();
        for (int i = 0; i < collected.Count; i++)
        {
            done.Add(collected[i]);
        }
        json.Add("collected", done);
        return json;
    }

    /// <summary>
    /// How many slots of the set have been handed in.
    /// </summary>
    public int GetPinsCount(int setId)
    {
        List<int> items;
        // Counts list entries, so a slot id added twice through AddItemToPin is counted twice.
        if (pinItems.TryGetValue(setId, out items))
        {
            return items.Count;
        }
        // A set with nothing handed in has no entry at all, hence 0 rather than a lookup failure.
        return 0;
    }

    public bool HasPinItem(int setId, int pinItemID)
    {
        List<int> items;
        return pinItems.TryGetValue(setId, out items) && items.Contains(pinItemID);
    }

    public void AddItemToPin(int setId, int pinItemID)
    {
        List<int> items;
        // The first slot handed in for a set creates its list, which later calls then extend.
        if (!pinItems.TryGetValue(setId, out items))
        {
            items = new List<int>();
            pinItems.Add(setId, items);
        }
        items.Add(pinItemID);
    }

    public bool IsCollected(int setId)
    {
        return collected.Contains(setId);
    }

    public void AddToCollected(int setId)
    {
        // Repeats are stored and saved, but IsCollected only tests presence, so its answer stays
        // the same.
        collected.Add(setId);
    }
}
