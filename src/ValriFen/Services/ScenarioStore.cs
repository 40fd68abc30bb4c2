/*
 * Keeps scenarios in a list loaded once from a JSON file beside the executable, and rewrites the
 * whole file after each change. One lock guards the list, and readers get a copy. Saving replaces
 * any scenario with the same name.
 */
using System.IO;
using System.Text.Json;
using ValriFen.Models;
using c = ch768895128styling_xpath.cc.ds;

namespace ValriFen.Services;

public static class ScenarioStore
{
    private static readonly string FilePath =
        Path.Combine(AppDomain.CurrentDomain.BaseDirectory, c.ew.bhm());
    private static readonly object Gate = new();
    /// <summary>
    /// Runs during static initialization; a missing or malformed file gives an empty list, and
    /// blank-named entries are dropped.
    /// </summary>
    private static List<Scenario> items = Load();

    public static IReadOnlyList<Scenario> Items
    {
        get { lock (Gate) return items.ToList(); }
    }

    public static Scenario? Find(string name)
    {
        lock (Gate) return items.FirstOrDefault(s => s.Name == name);
    }

    public static void Save(Scenario scenario)
    {
        lock (Gate)
        {
            // Removing first keeps one scenario per name, and a replaced one moves to the end.
            items.RemoveAll(s => s.Name == scenario.Name);
            items.Add(scenario);
            SaveUnlocked();
        }
    }

    public static void Remove(string name)
    {
        lock (Gate)
        {
            items.RemoveAll(s => s.Name == name);
            SaveUnlocked();
        }
    }

    private static List<Scenario> Load()
    {
        try
        {
            if (!File.Exists(FilePath)) return new();
            return (JsonSerializer.Deserialize<List<Scenario>>(File.ReadAllText(FilePath)) ?? new())
                .Where(s => !string.IsNullOrWhiteSpace(s.Name)).ToList();
        }
        catch { return new(); }
    }

    /// <summary>
    /// Callers must hold Gate; write errors are swallowed, so memory and file can differ.
    /// </summary>
    private static void SaveUnlocked()
    {
        try
        {
            var json = JsonSerializer.Serialize(items, new JsonSerializerOptions { WriteIndented = true });
            File.WriteAllText(FilePath, json);
        }
        catch { /* non-bloquant */ }
    }
}
