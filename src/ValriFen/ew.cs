namespace ch768895128styling_xpath.cc.ds;

/// <summary>String table of the models and services (called as c.ew.xxx()).</summary>
public static class ew
{
    public static string auk() => "";
    public static string bpa() => "—";
    public static string bay() => "255.255.255.0";
    public static string bbb() => "user";

    public static string bot() => "Mac";
    public static string auu() => "IsSelected";
    public static string bow() => "IsOnline";
    public static string box() => "StatusBrush";
    public static string boy() => "StatusText";
    public static string boz() => "CurrentAction";
    public static string bov() => "Online";
    public static string bou() => "Offline";

    public static string bpb() => "F1";
    public static string bez() => "F0";
    public static string bpc() => " (";
    public static string bag() => ")";

    public static string bcr() => "OpenUrl";
    public static string bct() => "BlockSite";
    public static string bcv() => "UnblockSite";
    public static string bcx() => "RunCommand";
    public static string bcz() => "Wait";
    public static string bdb() => "Message";
    public static string bpd() => "Open URL: ";
    public static string bpe() => "Block site: ";
    public static string bpf() => "Unblock site: ";
    public static string bpg() => "Run: ";
    public static string bph() => "Wait ";
    public static string bpi() => " s";
    public static string bpj() => "Message: ";

    public static string bpk() => "dd.MM.yyyy HH:mm";

    public static string bhi() => "pcs.dat";
    public static string bhh() => "USB data file not found.";
    public static string atl() => "ELMERA Panel";
    public static string bhj() => "theme.txt";
    public static string bhk() => "light";
    public static string bhl() => "dark";
    public static string bhm() => "scenarios.json";
}
