// Stand-in for the Parse client and the game's backend: rows from the JSON file named by $PARSE_DATA.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Parse {
  public class ParseFile {
    public Uri Url { get; internal set; }
  }

  public class ParseObject {
    internal JsonElement row;

    public static ParseQuery<ParseObject> GetQuery(string className) {
      return new ParseQuery<ParseObject> { className = className };
    }

    public T Get<T>(string key) {
      JsonElement value = row.GetProperty(key);
      if (typeof(T) != typeof(ParseFile)) return (T)Convert.ChangeType(Value(key), typeof(T), CultureInfo.InvariantCulture);
      if (value.GetProperty("__type").GetString() != "File") throw new InvalidCastException(key + " is not a file");
      return (T)(object)new ParseFile { Url = new Uri(value.GetProperty("url").GetString()) };
    }

    // A field as a double (numbers), a string, its JSON text (others), or null when missing.
    internal object Value(string key) {
      if (!row.TryGetProperty(key, out JsonElement v)) return null;
      if (v.ValueKind == JsonValueKind.Number) return v.GetDouble();
      return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
    }
  }

  public class ParseQuery<T> where T : ParseObject {
    internal string className;
    private List<KeyValuePair<string, object>> _where = new List<KeyValuePair<string, object>>();
    private string _order;

    public ParseQuery<T> WhereEqualTo(string key, object value) {
      _where.Add(new KeyValuePair<string, object>(key, value));
      return this;
    }

    public ParseQuery<T> OrderBy(string key) {
      _order = key;
      return this;
    }

    public Task<IEnumerable<T>> FindAsync() {
      KeyValuePair<string, object>[] where = _where.ToArray();
      string order = _order;
      // The backend answers at once: the task has completed (or faulted) when it is returned.
      Task<IEnumerable<T>> task = new Task<IEnumerable<T>>(() => {
        string path = Environment.GetEnvironmentVariable("PARSE_DATA");
        if (string.IsNullOrEmpty(path)) throw new InvalidOperationException("PARSE_DATA is not set");
        JsonElement rows = JsonDocument.Parse(File.ReadAllText(path)).RootElement.GetProperty(className);
        List<T> found = rows.EnumerateArray().Select(r => (T)new ParseObject { row = r })
          .Where(o => where.All(w => o.Value(w.Key) != null && Compare(o.Value(w.Key), w.Value) == 0)).ToList();
        return order == null ? found : found.OrderBy(o => o.Value(order), Comparer<object>.Create(Compare)).ToList();
      });
      task.RunSynchronously();
      return task;
    }

    // Numbers compare numerically, anything else as text.
    private static int Compare(object a, object b) {
      CultureInfo inv = CultureInfo.InvariantCulture;
      if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a, inv).CompareTo(Convert.ToDouble(b, inv));
      return string.CompareOrdinal(Convert.ToString(a, inv), Convert.ToString(b, inv));
    }

    private static bool IsNumber(object value) {
      TypeCode code = Convert.GetTypeCode(value);
      return code >= TypeCode.SByte && code <= TypeCode.Decimal;
    }
  }
}
