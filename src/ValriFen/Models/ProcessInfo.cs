using c = ch768895128styling_xpath.cc.ds;

namespace ValriFen.Models;

public class ProcessInfo
{
	private string processName = c.ew.auk();

	private int id;

	private double cpu;

	private double workingSetMB;

	private string pcLabel = c.ew.auk();

	private string pcIp = c.ew.auk();

	private int count = 1;

	private double totalCpu;

	private double totalMemoryMB;

	private string pcs = c.ew.auk();

	private bool isGroup;

	public string ProcessName
	{
		get
		{
			return processName;
		}
		set
		{
			processName = value;
		}
	}

	public int Id
	{
		get
		{
			return id;
		}
		set
		{
			id = value;
		}
	}

	public double Cpu
	{
		get
		{
			return cpu;
		}
		set
		{
			cpu = value;
		}
	}

	public double WorkingSetMB
	{
		get
		{
			return workingSetMB;
		}
		set
		{
			workingSetMB = value;
		}
	}

	public string PcLabel
	{
		get
		{
			return pcLabel;
		}
		set
		{
			pcLabel = value;
		}
	}

	public string PcIp
	{
		get
		{
			return pcIp;
		}
		set
		{
			pcIp = value;
		}
	}

	public int Count
	{
		get
		{
			return count;
		}
		set
		{
			count = value;
		}
	}

	public double TotalCpu
	{
		get
		{
			return totalCpu;
		}
		set
		{
			totalCpu = value;
		}
	}

	public double TotalMemoryMB
	{
		get
		{
			return totalMemoryMB;
		}
		set
		{
			totalMemoryMB = value;
		}
	}

	public string Pcs
	{
		get
		{
			return pcs;
		}
		set
		{
			pcs = value;
		}
	}

	public string CpuDisplay => Cpu.ToString(c.ew.bpb());

	public string MemDisplay => WorkingSetMB.ToString(c.ew.bez());

	public bool IsGroup
	{
		get
		{
			return isGroup;
		}
		set
		{
			isGroup = value;
		}
	}

	public string NameDisplay
	{
		get
		{
			if (!IsGroup)
			{
				return ProcessName;
			}
			return ProcessName + c.ew.bpc() + Count + c.ew.bag();
		}
	}

	public string CpuCol
	{
		get
		{
			if (!IsGroup)
			{
				return CpuDisplay;
			}
			return TotalCpu.ToString(c.ew.bpb());
		}
	}

	public string MemCol
	{
		get
		{
			if (!IsGroup)
			{
				return MemDisplay;
			}
			return TotalMemoryMB.ToString(c.ew.bez());
		}
	}

	public string IdDisplay
	{
		get
		{
			if (!IsGroup)
			{
				return Id.ToString();
			}
			return c.ew.bpa();
		}
	}

	public string PcsDisplay
	{
		get
		{
			if (!IsGroup)
			{
				return PcLabel;
			}
			return Pcs;
		}
	}
}
