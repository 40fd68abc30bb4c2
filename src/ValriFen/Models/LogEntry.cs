using System.Windows.Media;
using c = ch768895128styling_xpath.cc.ds;

namespace ValriFen.Models;

public class LogEntry
{
	private string time = c.ew.auk();

	private string text = c.ew.auk();

	private SolidColorBrush brush = new SolidColorBrush(Colors.Gray);

	public string Time
	{
		get
		{
			return time;
		}
		set
		{
			time = value;
		}
	}

	public string Text
	{
		get
		{
			return text;
		}
		set
		{
			text = value;
		}
	}

	public SolidColorBrush Brush
	{
		get
		{
			return brush;
		}
		set
		{
			brush = value;
		}
	}
}
