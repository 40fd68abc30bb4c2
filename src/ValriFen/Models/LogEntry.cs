using System.Windows.Media;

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
