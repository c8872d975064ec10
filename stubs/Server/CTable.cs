// Stands in for the game's table data on the server side: one table text file of
// src/Resources/streaming (tab separated, a `name:type` header), read for its values and written
// in the binary row form the game's table classes read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// Reads each .txt file of a folder into a table keyed by its lower-cased file name: the first line
/// that is neither blank nor starting with # gives the column names and types (string where no
/// `:type` follows), each later line is a row of tab-split cells, and ToBytes writes the rows as
/// binary values chosen by column type.
/// </summary>
class CTable
{
	public string name;
	public string[] columns;
	public string[] types;
	public List<string[]> rows = new List<string[]>();

	public static Dictionary<string, CTable> LoadAll(string dir)
	{
		Dictionary<string, CTable> tables = new Dictionary<string, CTable>();
		if (dir == null || !Directory.Exists(dir)) return tables;
		foreach (string file in Directory.GetFiles(dir, "*.txt"))
		{
			CTable table = new CTable();
			table.name = Path.GetFileNameWithoutExtension(file).ToLowerInvariant();
			foreach (string raw in File.ReadAllLines(file, Encoding.UTF8))
			{
				string line = raw.TrimEnd('\r');
				if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
				string[] cells = line.Split('\t');
				if (table.columns == null)
				{
					table.columns = new string[cells.Length];
					table.types = new string[cells.Length];
					for (int i = 0; i < cells.Length; i++)
					{
						string[] pair = cells[i].Split(':');
						table.columns[i] = pair[0].Trim();
						table.types[i] = pair.Length > 1 ? pair[1].Trim() : "string";
					}
				}
				else
				{
					table.rows.Add(cells);
				}
			}
			if (table.columns != null) tables[table.name] = table;
		}
		return tables;
	}

	public string Get(string[] row, string column)
	{
		int i = Array.IndexOf(columns, column);
		return (i < 0 || i >= row.Length) ? string.Empty : row[i];
	}

	public int GetInt(string[] row, string column)
	{
		int value;
		int.TryParse(Get(row, column), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
		return value;
	}

	public string[] Find(int num)
	{
		foreach (string[] row in rows)
			if (GetInt(row, "Num") == num) return row;
		return null;
	}

	// Each row's values in column order, rows back to back.
	public byte[] ToBytes()
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(stream, Encoding.UTF8);
		foreach (string[] row in rows)
		{
			for (int i = 0; i < columns.Length; i++)
			{
				string value = i < row.Length ? row[i] : string.Empty;
				CultureInfo inv = CultureInfo.InvariantCulture;
				switch (types[i])
				{
					case "int": bw.Write(value.Length == 0 ? 0 : int.Parse(value, inv)); break;
					case "short": bw.Write(value.Length == 0 ? (short)0 : short.Parse(value, inv)); break;
					case "byte": bw.Write(value.Length == 0 ? (byte)0 : byte.Parse(value, inv)); break;
					case "bool": bw.Write(value.Trim() == "1"); break;
					case "long": bw.Write(value.Length == 0 ? 0L : long.Parse(value, inv)); break;
					case "float": bw.Write(value.Length == 0 ? 0f : float.Parse(value, inv)); break;
					default: bw.Write(value); break;
				}
			}
		}
		bw.Flush();
		return stream.ToArray();
	}
}
