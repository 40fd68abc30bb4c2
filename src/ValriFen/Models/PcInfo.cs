using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using c = ch768895128styling_xpath.cc.ds;

namespace ValriFen.Models;

public class PcInfo : INotifyPropertyChanged
{
	private bool isSelected;

	private bool isOnline;

	private string statusText = c.ew.bpa();

	private string currentAction = c.ew.auk();

	private SolidColorBrush statusBrush = new SolidColorBrush(Colors.Gray);

	private string label = c.ew.auk();

	private string ip = c.ew.auk();

	private string user = c.ew.bbb();

	private string password = c.ew.auk();

	private string adminUser = c.ew.auk();

	private string adminPassword = c.ew.auk();

	private string subnet = c.ew.bay();

	private string gateway = c.ew.auk();

	private string dns = c.ew.auk();

	private string mac = c.ew.auk();

	public string Label
	{
		get
		{
			return label;
		}
		set
		{
			label = value;
		}
	}

	public string IP
	{
		get
		{
			return ip;
		}
		set
		{
			ip = value;
		}
	}

	public string User
	{
		get
		{
			return user;
		}
		set
		{
			user = value;
		}
	}

	public string Password
	{
		get
		{
			return password;
		}
		set
		{
			password = value;
		}
	}

	public string AdminUser
	{
		get
		{
			return adminUser;
		}
		set
		{
			adminUser = value;
		}
	}

	public string AdminPassword
	{
		get
		{
			return adminPassword;
		}
		set
		{
			adminPassword = value;
		}
	}

	public string Subnet
	{
		get
		{
			return subnet;
		}
		set
		{
			subnet = value;
		}
	}

	public string Gateway
	{
		get
		{
			return gateway;
		}
		set
		{
			gateway = value;
		}
	}

	public string Dns
	{
		get
		{
			return dns;
		}
		set
		{
			dns = value;
		}
	}

	public string Mac
	{
		get
		{
			return mac;
		}
		set
		{
			mac = value;
			OnPropertyChanged(c.ew.bot());
		}
	}

	public bool IsSelected
	{
		get
		{
			return isSelected;
		}
		set
		{
			isSelected = value;
			OnPropertyChanged(c.ew.auu());
		}
	}

	public bool IsOnline
	{
		get
		{
			return isOnline;
		}
		set
		{
			isOnline = value;
			StatusBrush = (value ? 	new SolidColorBrush(Color.FromRgb(0, byte.MaxValue, 65)) : new SolidColorBrush(Color.FromRgb(byte.MaxValue, 50, 50)));
			StatusText = (value ? c.ew.bov() : c.ew.bou());
			OnPropertyChanged(c.ew.bow());
			OnPropertyChanged(c.ew.box());
			OnPropertyChanged(c.ew.boy());
		}
	}

	public string StatusText
	{
		get
		{
			return statusText;
		}
		set
		{
			statusText = value;
			OnPropertyChanged(c.ew.boy());
		}
	}

	public string CurrentAction
	{
		get
		{
			return currentAction;
		}
		set
		{
			currentAction = value;
			OnPropertyChanged(c.ew.boz());
		}
	}

	public SolidColorBrush StatusBrush
	{
		get
		{
			return statusBrush;
		}
		set
		{
			statusBrush = value;
			OnPropertyChanged(c.ew.box());
		}
	}

	public event PropertyChangedEventHandler PropertyChanged;

	protected void OnPropertyChanged([CallerMemberName] string name = null)
	{
		this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
	}
}
