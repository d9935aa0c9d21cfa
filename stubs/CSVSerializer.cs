// Replacement for the CSVSerializer package: rows become objects by the header's field names; CsvHelper splits the rows and cells.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using CsvHelper;

public static class CSVSerializer
{
    /// <summary>Each row after the header becomes one T; an empty cell leaves its field at the default.</summary>
    public static T[] Deserialize<T>(string text) where T : new()
    {
        var rows = new List<T>();
        using var parser = new CsvParser(new StringReader(text), CultureInfo.InvariantCulture);
        if (!parser.Read()) return rows.ToArray();
        string[] header = parser.Record;
        while (parser.Read())
        {
            object row = new T();
            string[] cells = parser.Record;
            for (int i = 0; i < header.Length && i < cells.Length; i++)
            {
                FieldInfo field = typeof(T).GetField(header[i].Trim());
                if (field != null && cells[i] != "")
                    field.SetValue(row, System.Convert.ChangeType(cells[i], field.FieldType, CultureInfo.InvariantCulture));
            }
            rows.Add((T)row);
        }
        return rows.ToArray();
    }
}
