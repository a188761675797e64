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
		int total;
		m_eventTotals.TryGetValue(id, out total);
		m_eventTotals[id] = total + amount;
		Debug.Log("Achievement event " + id + ": " + m_eventTotals[id]);
	}
}
