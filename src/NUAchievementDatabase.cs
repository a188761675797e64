using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a running total for each achievement event id (e.g. "coins_collected" from the inventory's
/// credits).
/// </summary>
public class NUAchievementDatabase : NUSingleton<NUAchievementDatabase>
{
	Dictionary<string, int> m_eventTotals = new Dictionary<string, int>();

	public void LogAchivementEvent(string id, int amount)
	{
		m_eventTotals[id] = GetAchivementEventTotal(id) + amount;
		Debug.Log("Achievement event " + id + ": " + m_eventTotals[id]);
	}

	public int GetAchivementEventTotal(string id)
	{
		int total;
		m_eventTotals.TryGetValue(id, out total);
		return total;
	}
}
