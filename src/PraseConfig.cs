/*
 * Getters return an empty string rather than null for a missing key, in a single call or in an
 * array. Loading only adds or updates entries, so a key already cached stays until a set call
 * overwrites it, even if it has left the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Store of key=value lines. Reads reload the file into the cache; writes reload it too, then
/// rewrite the whole file from the cache.
/// </summary>
public class PraseConfig
{
    /// <summary>
    /// 缓存
    /// </summary>
    private Dictionary<string, string> kvs;
    private string configPath;
    public PraseConfig(string configPath)
    {
        this.configPath = configPath;
        kvs = new Dictionary<string, string>();
    }
    /// <summary>
    /// A missing file leaves the cache unchanged. Each line is split on '=' and only the first two
    /// parts are kept, so "a=b=c" loads as key a with value b. Lines without '=' are skipped, and a
    /// later duplicate key wins.
    /// </summary>
    private void loadFile()
    {
        if (!File.Exists(configPath))
        {
            return;
        }
        string[] strs = File.ReadAllLines(configPath);
        foreach (string s in strs)
        {
            String[] line = s.Split('=');
            if (line.Length >= 2)
            {
                if (kvs.ContainsKey(line[0]))
                {
                    kvs[line[0]] = line[1];
                }
                else
                {
                    kvs.Add(line[0], line[1]);
                }
            }
        }
    }
    private void saveFile()
    {
        // Writes every cached entry, not only the changed ones, in the dictionary's enumeration
        // order, replacing the whole file.
        List<string> tmp = new List<string>();
        foreach (KeyValuePair<string, string> t in kvs)
        {
            tmp.Add(t.Key + "=" + t.Value);
        }
        File.WriteAllLines(configPath, tmp.ToArray());
    }

    public void SetValue(string key, string value)
    {
        loadFile();
        if (kvs.ContainsKey(key))
        {
            kvs[key] = value;
        }
        else
        {
            kvs.Add(key, value);
        }
        saveFile();
    }
    public string GetValue(string key)
    {
        loadFile();
        if (kvs.ContainsKey(key))
        {
            return kvs[key];
        }
        else
        {
            return "";
        }
    }
    public void SetValues(string[] keys, string[] values)
    {
        loadFile();
        // Pairs go only up to the shorter array, so three keys with two values leave the third key
        // untouched.
        for (int i = 0; i < keys.Length && i < values.Length; i++)
        {
            if (kvs.ContainsKey(keys[i]))
            {
                kvs[keys[i]] = values[i];
            }
            else
            {
                kvs.Add(keys[i], values[i]);
            }
        }
        saveFile();
    }
    public string[] GetValues(string[] keys)
    {
        loadFile();
        // The result has one entry per requested key, in the same order, with "" for any that is
        // missing.
        List<string> values = new List<string>();
        foreach (string t in keys)
        {
            if (kvs.ContainsKey(t))
            {
                values.Add(kvs[t]);
            }
            else
            {
                values.Add("");
            }
        }
        return values.ToArray();
    }
}
