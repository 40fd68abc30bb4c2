/*
 * Keeps per-IP domain blocks in an in-memory list, loaded once from a JSON file in the application
 * folder, with one lock guarding every read and change. Readers receive copies, and each change
 * rewrites the whole file. Failures to load give an empty list, and failures to save are ignored.
 */
using System.IO;
using System.Text.Json;
using ValriFen.Models;

namespace ValriFen.Services;

/// <summary>
/// Site engel listesi: IP başına engellenen domainler burada saklanır.
/// Kayıtlar uygulama klasöründeki dosyada JSON formatında saklanır.
/// </summary>
public static class SiteBlockStore
{
    private static readonly string _path = Path.Combine(
        AppDomain.CurrentDomain.BaseDirectory, "siteblocks.json");

    private static readonly object _lock = new();
    /// <summary>
    /// Filled during static initialization, so a missing, unreadable or null-content file starts
    /// the store empty.
    /// </summary>
    private static List<SiteBlock> _items = Load();

    public static IReadOnlyList<SiteBlock> Items
    {
        get
        {
            // Returns a copy so callers can enumerate it without holding the lock while other
            // threads change the list.
            lock (_lock) return _items.ToList();
        }
    }

    public static List<SiteBlock> GetBlocksFor(string ip)
    {
        lock (_lock)
            return _items.Where(b => b.IP == ip).ToList();
    }

    public static bool IsBlocked(string ip, string domain)
    {
        lock (_lock)
            return _items.Any(b => b.IP == ip &&
                string.Equals(b.Domain, domain, StringComparison.OrdinalIgnoreCase));
    }

    public static void Register(SiteBlock block)
    {
        lock (_lock)
        {
            var domain = block.Domain.ToLowerInvariant();
            // Removing first keeps at most one entry per IP and domain pair, so registering the
            // same pair twice replaces the earlier entry.
            _items.RemoveAll(b => b.IP == block.IP &&
                string.Equals(b.Domain, domain, StringComparison.OrdinalIgnoreCase));
            _items.Add(block);
            // Saving inside the lock keeps file writes in the same order as list changes.
            Save();
        }
    }

    public static void Remove(string ip, string domain)
    {
        lock (_lock)
        {
            _items.RemoveAll(b => b.IP == ip &&
                string.Equals(b.Domain, domain, StringComparison.OrdinalIgnoreCase));
            // The file is rewritten even when no entry matched.
            Save();
        }
    }

    public static void RemoveAllFor(string ip)
    {
        lock (_lock)
        {
            _items.RemoveAll(b => b.IP == ip);
            Save();
        }
    }

    private static List<SiteBlock> Load()
    {
        try
        {
            if (!File.Exists(_path)) return [];
            var json = File.ReadAllText(_path);
            return JsonSerializer.Deserialize<List<SiteBlock>>(json) ?? [];
        }
        catch { return []; }
    }

    private static void Save()
    {
        try
        {
            var json = JsonSerializer.Serialize(_items, new JsonSerializerOptions { WriteIndented = true });
            // If this write fails, the in-memory list keeps the change but the file still holds
            // the older contents.
            File.WriteAllText(_path, json);
        }
        catch { /* ignored */ }
    }
}
