/*
 * Holds one blocked site's label, IP, domain and block time, plus whether it is in the hosts file
 * and in the Windows filter store, and turns those two flags into a status text and colour for
 * display. Only IsSelected raises PropertyChanged, so a bound view picks up changes to the other
 * properties only when it reads them again.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;

namespace ValriFen
{
    public class BlockEntry : INotifyPropertyChanged
    {
        private bool _isSelected;
        private string _label = "Inconnu";
        private string _ip = "Inconnu";
        private string _domain = "Inconnu";
        private DateTime _blockedAt;
        private bool _inHosts;
        private bool _inStore;

        public string Label { get => _label; set => _label = value; }
        public string IP { get => _ip; set => _ip = value; }
        public string Domain { get => _domain; set => _domain = value; }
        public DateTime BlockedAt { get => _blockedAt; set => _blockedAt = value; }
        public bool InHosts { get => _inHosts; set => _inHosts = value; }
        public bool InStore { get => _inStore; set => _inStore = value; }

        /// <summary>
        /// InHosts is checked first, so an entry missing from hosts reports that state even when
        /// InStore is true; only both flags true give the complete text.
        /// </summary>
        public string State
        {
            get
            {
                if(!InHosts)
                    return "Non dans le fichier host";
                if(!InStore)
                    return "Dans le fichier host mais pas dans le store windows filter";
                return "Complet!";
            }
        }

        /// <summary>
        /// Only InHosts is checked here, so an entry in hosts but not in the store still gets the
        /// green brush; a new brush is built on every read.
        /// </summary>
        public SolidColorBrush StateBrush
        {
            get
            {
                if(!InHosts) return new SolidColorBrush(Color.FromRgb(255, 208, 63));
                return new SolidColorBrush(Color.FromRgb(0, 255, 95));
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set { _isSelected = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsSelected")); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
