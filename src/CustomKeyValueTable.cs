using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Key-value entries in the order added; a key may hold several values.
/// </summary>
public class CustomKeyValueTable<K, V>
{
	private List<Pair<K, V>> m_entries = new List<Pair<K, V>>();
	
	public void Add(K key, V value)
	{
		m_entries.Add(new Pair<K, V>(key, value));
	}
	
	/// <summary>
	/// The key of the first entry holding value; the key type's default when no entry does.
	/// </summary>
	public K GetKeyFromValue(V value)
	{
		Pair<K, V> entry = m_entries.Find(e => Equals(e.second, value));
		return (entry != null) ? entry.first : default(K);
	}
	
	public bool HasValue(V value)
	{
		return m_entries.Exists(e => Equals(e.second, value));
	}
}
