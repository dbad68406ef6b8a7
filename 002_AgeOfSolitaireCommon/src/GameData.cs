// Game class (from its call sites): the local tables behind its SQL queries, read from Resources/Data/<table>.json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class GameData : SingletonMonoBehaviour<GameData>
{
    static readonly string[] _tableNames = { "system", "level", "age", "event", "mission", "dailyreward", "message" };
    // The only form the game writes: select * from <table> [where <column> = <value> or '<value>']
    static readonly Regex _query = new Regex(@"^select \* from (\w+)(?: where (\w+) = '?([^']*)'?)?$");
    private Dictionary<string, List<Hashtable>> _tables = new Dictionary<string, List<Hashtable>>();

    public void InitGamedata()
    {
        foreach (string name in _tableNames)
        {
            List<Hashtable> rows = new List<Hashtable>();
            foreach (JObject obj in JArray.Parse(Resources.Load<TextAsset>("Data/" + name).text))
            {
                // Values are kept as invariant text: every caller parses them from ToString().
                Hashtable row = new Hashtable();
                foreach (JProperty p in obj.Properties())
                    row[p.Name] = Convert.ToString(((JValue)p.Value).Value, CultureInfo.InvariantCulture);
                rows.Add(row);
            }
            _tables[name] = rows;
        }
    }

    /// <summary>Copies of the rows matching the query, in table order; none for an unknown value.</summary>
    public List<Hashtable> GetGameData(string sql)
    {
        Match m = _query.Match(sql.Trim());
        List<Hashtable> result = new List<Hashtable>();
        foreach (Hashtable row in _tables[m.Groups[1].Value])
        {
            if (!m.Groups[2].Success || (string)row[m.Groups[2].Value] == m.Groups[3].Value)
                result.Add(new Hashtable(row));
        }
        return result;
    }
}
