/*
 * Shows, adds and removes blocked domains across a chosen set of PCs. LoadEntriesAsync asks each
 * selected PC for its blocked domains through PcManager, merges them with SiteBlockStore records
 * for the same IP, and refills the grid-bound collection sorted by label, then domain. Adding
 * sends the block to every selected PC. Removals unblock each entry on the PC whose IP matches it.
 * Every add or removal ends with a reload, and a _loading flag stops reloads from overlapping.
 */
using ValriFen.Models;
using ValriFen.Services;
using System.Collections.ObjectModel;
using System.Windows;

namespace ValriFen
{
    public partial class BlockManagerWindow : Window
    {
        /// <summary>
        /// The PCs this window acts on; every query, block and unblock is limited to this list.
        /// </summary>
        private readonly List<PcInfo> _selectedPcs;
        private readonly List<PcInfo> _allPcs;
        private readonly Action<string> _log;
        /// <summary>
        /// Bound to the grid in the constructor, so clearing and refilling it updates the view; it
        /// is only changed inside Dispatcher.Invoke.
        /// </summary>
        private readonly ObservableCollection<global::ValriFen.BlockEntry> _entries =
            new ObservableCollection<global::ValriFen.BlockEntry>();
        /// <summary>
        /// Set while a load runs; a second call made meanwhile returns at once instead of waiting,
        /// so it brings in no newer data.
        /// </summary>
        private bool _loading;

        public BlockManagerWindow(
            List<PcInfo> selectedPcs,
            List<PcInfo> allPcs,
            System.Action<string> log)
        {
            InitializeComponent();
            _selectedPcs = selectedPcs;
            _allPcs = allPcs;
            _log = log;
            DataGrid.ItemsSource = _entries;
            // The PC count in the title is fixed here and is not updated later.
            Title = $"Yönetilen Siteleri Kaldır — {_selectedPcs.Count} PC seçili";
            Loaded += BlockManagerWindow_Loaded;
        }

        /// <summary>
        /// Goes through the dispatcher, so it works from both UI and background threads.
        /// </summary>
        private void SetStatus(string msg) =>
            Dispatcher.Invoke(() => StatusText.Text = msg);

        private void UpdateCountLabel()
        {
            CountText.Text = $"{_entries.Count} kayıt";
        }

        private async void BlockManagerWindow_Loaded(
            object sender, RoutedEventArgs e)
        {
            await LoadEntriesAsync();
        }

        private async Task LoadEntriesAsync()
        {
            if (_loading) return;
            _loading = true;
            SetStatus("Engelli siteler yükleniyor...");

            var all = new List<global::ValriFen.BlockEntry>();

            // One task per PC, all run together. Each domain the PC reports becomes a row; its
            // time and InStore come from the first store record with the same domain, ignoring
            // case, or DateTime.MinValue and false when no record matches.
            var tasks = _selectedPcs.Select(async pc =>
            {
                try
                {
                    var domains = await PcManager.GetBlockedDomainsAsync(pc, _log);
                    foreach (var d in domains)
                    {
                        var meta = SiteBlockStore.GetBlocksFor(pc.IP)
                            .Where(b => string.Equals(b.Domain, d, StringComparison.OrdinalIgnoreCase))
                            .FirstOrDefault();
                        all.Add(new global::ValriFen.BlockEntry
                        {
                            Label = pc.Label,
                            IP = pc.IP,
                            Domain = d,
                            BlockedAt = meta?.BlockedAt ?? DateTime.MinValue,
                            InHosts = true,
                            InStore = meta != null
                        });
                    }

                    // Adds store records that the PC did not report, with InHosts false, so
                    // store-only blocks still appear. Example: the PC reports a.com and the store
                    // holds a.com and b.com; the rows are a.com with both flags true and b.com
                    // marked store-only.
                    foreach (var b in SiteBlockStore.GetBlocksFor(pc.IP))
                    {
                        bool alreadyFromHosts = all.Any(f =>
                            f.IP == pc.IP &&
                            string.Equals(f.Domain, b.Domain,
                                StringComparison.OrdinalIgnoreCase));
                        if (!alreadyFromHosts)
                        {
                            all.Add(new global::ValriFen.BlockEntry
                            {
                                Label = pc.Label,
                                IP = pc.IP,
                                Domain = b.Domain,
                                BlockedAt = b.BlockedAt,
                                InHosts = false,
                                InStore = true
                            });
                        }
                    }
                }
                catch { }
            });

            await Task.WhenAll(tasks);

            Dispatcher.Invoke(() =>
            {
                // The grid is replaced wholesale rather than merged, so row selections from before
                // the reload are lost.
                _entries.Clear();
                foreach (var entry in all
                    .OrderBy(x => x.Label)
                    .ThenBy(x => x.Domain))
                {
                    _entries.Add(entry);
                }
                UpdateCountLabel();
            });

            // The flag is cleared before the final status, and the count read here is from the
            // collection that was just refilled.
            _loading = false;
            SetStatus($"Toplam {_entries.Count} kayıt — {_selectedPcs.Count} PC seçili");
        }

        private async void AddButton_Click(object sender, RoutedEventArgs e)
        {
            string domain = DomainBox.Text.Trim();

            if (string.IsNullOrWhiteSpace(domain))
            {
                MessageBox.Show("Domain boş olamaz.", "Uyarı",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            var confirm = MessageBox.Show(
                $"'{domain}' domaini {_selectedPcs.Count} PC'ye engellenecek.\n\nDevam edilsin mi?",
                "Domain Ekle",
                MessageBoxButton.YesNo,
                MessageBoxImage.Question);

            if (confirm != MessageBoxResult.Yes) return;

            SetStatus("Domain ekleniyor...");

            // The block goes to every selected PC, whether or not the domain is already listed for
            // it, and the list is then reloaded.
            var tasks = _selectedPcs.Select(pc =>
                PcManager.BlockWebsiteAsync(pc, domain, _log));
            await Task.WhenAll(tasks);

            DomainBox.Clear();
            await LoadEntriesAsync();
        }

        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            // Not awaited; if a load is already running, this call does nothing.
            _ = LoadEntriesAsync();
        }

        private async void RemoveSelectedButton_Click(
            object sender, RoutedEventArgs e)
        {
            var selected = _entries.Where(x => x.IsSelected).ToList();
            if (!selected.Any())
            {
                MessageBox.Show(
                    "Lütfen önce en az bir satırın en soldaki 'Seç' kutucuğunu işaretleyin.",
                    "Uyarı", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            var confirm = MessageBox.Show(
                $"Seçili {selected.Count} kayıt engelden kaldırılacak.\n\nDevam edilsin mi?",
                "Seçileni Kaldır",
                MessageBoxButton.YesNo,
                MessageBoxImage.Question);

            if (confirm != MessageBoxResult.Yes) return;

            SetStatus("Seçili kayıtlar kaldırılıyor...");

            var tasks = selected.Select(async entry =>
            {
                // Rows are matched back to a PC by IP; a row whose IP matches no selected PC is
                // skipped without notice.
                var pc = _selectedPcs.FirstOrDefault(p => p.IP == entry.IP);
                if (pc != null)
                    await PcManager.UnblockWebsiteAsync(pc, entry.Domain, _log);
            });

            await Task.WhenAll(tasks);
            await LoadEntriesAsync();
        }

        private async void RemoveAllButton_Click(
            object sender, RoutedEventArgs e)
        {
            // Counts every row, checked or not, because this removes all entries for the selected
            // PCs.
            int count = _entries.Count;
            if (count == 0)
            {
                MessageBox.Show(
                    "Kaldırılacak kayıt yok.", "Uyarı",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            var confirm = MessageBox.Show(
                $"Toplam {count} kayıt şu PC'lerden kaldırılacak:\n" +
                $"{string.Join(", ", _selectedPcs.Select(p => p.Label))}" +
                $"\n\nDevam edilsin mi?",
                "Tümünü Kaldır",
                MessageBoxButton.YesNo,
                MessageBoxImage.Warning);

            if (confirm != MessageBoxResult.Yes) return;

            SetStatus("Tüm kayıtlar kaldırılıyor...");

            var tasks = new List<Task>();

            foreach (var pc in _selectedPcs)
            {
                // Takes a snapshot of each PC's rows and copies the domain into a local, so each
                // closure keeps its own value. Each unblock is started and waited on in a
                // thread-pool task, all of them run together, and the list is reloaded once they
                // finish.
                foreach (var entry in _entries.Where(x => x.IP == pc.IP).ToList())
                {
                    string domain = entry.Domain;
                    tasks.Add(Task.Run(() =>
                        PcManager.UnblockWebsiteAsync(pc, domain, _log).Wait()));
                }
            }

            await Task.WhenAll(tasks);
            await LoadEntriesAsync();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private class BlockEntry
        {
            public string Label { get; set; } = "";
            public string IP { get; set; } = "";
            public string Domain { get; set; } = "";
            public DateTime BlockedAt { get; set; } = DateTime.MinValue;
            public bool InHosts { get; set; }
            public bool InStore { get; set; }
            public bool IsSelected { get; set; }
        }
    }
}
