/*
 * Reads the tab-separated text tables under Resources: a header row of field names, then one row
 * per record. Each cell fills the row's public field named by its column, parsed by that field's
 * type; empty cells and columns the row class lacks are skipped.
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

	public static List<TRow> LoadImportData<TRow>(string table) where TRow : new()
	{
		List<TRow> rows = new List<TRow>();
		TextAsset asset = Resources.Load(table) as TextAsset;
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
		if (field != null)
		{
			field.SetValue(row, Convert.ChangeType(cell, field.FieldType, CultureInfo.InvariantCulture));
		}
	}

	static object GetMember(object row, string name)
	{
		return row.GetType().GetField(name).GetValue(row);
	}
}
