using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the typed config tables: a ScriptableObject holding the table's records.
/// </summary>
public class BNDataTable<T> : ScriptableObject
{
	public List<T> records;
}
