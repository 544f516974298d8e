/*
 * Reads the tab-separated text tables under Resources: a header row of field names, then one row
 * per record. Each cell fills the row's public field or property named by its column, parsed by
 * that member's type; empty cells and columns the row class lacks are skipped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class DataReader
{
	public static Dictionary<TKey, TRow> LoadTable<TKey, TRow>(string table, string keyField) where TRow : new()
	{
		Dictionary<TKey, TRow> dict = new Dictionary<TKey, TRow>();
		foreach (TRow row in LoadImportData<TRow>(table))
		{
			dict[(TKey)GetMember(row, keyField)] = row;
		}
		return dict;
	}

	/// <summary>
	/// A missing table gives an empty list, never null.
	/// </summary>
	public static List<TRow> LoadImportData<TRow>(string table) where TRow : new()
	{
		List<TRow> rows = new List<TRow>();
		TextAsset asset = Resources.Load(table) as TextAsset;
		if (asset == null)
		{
			return rows;
		}
		string[] lines = asset.text.Replace("\r", "").Split('\n');
		string[] header = lines[0].Split('\t');
		for (int i = 1; i < lines.Length; i++)
		{
			if (lines[i].Trim().Length == 0)
			{
				continue;
			}
			string[] cells = lines[i].Split('\t');
			TRow row = new TRow();
			for (int c = 0; c < header.Length && c < cells.Length; c++)
			{
				if (cells[c].Length != 0)
				{
					SetMember(row, header[c].Trim(), cells[c]);
				}
			}
			rows.Add(row);
		}
		return rows;
	}

	public static TRow GetTableRow<TKey, TRow>(Dictionary<TKey, TRow> dict, TKey key)
	{
		TRow row;
		dict.TryGetValue(key, out row);
		return row;
	}

	static void SetMember(object row, string name, string cell)
	{
		FieldInfo field = row.GetType().GetField(name);
		PropertyInfo property = row.GetType().GetProperty(name);
		if (field != null)
		{
			field.SetValue(row, Convert.ChangeType(cell, field.FieldType, CultureInfo.InvariantCulture));
		}
		else if (property != null && property.CanWrite)
		{
			property.SetValue(row, Convert.ChangeType(cell, property.PropertyType, CultureInfo.InvariantCulture));
		}
	}

	static object GetMember(object row, string name)
	{
		FieldInfo field = row.GetType().GetField(name);
		return field != null ? field.GetValue(row) : row.GetType().GetProperty(name).GetValue(row);
	}
}
