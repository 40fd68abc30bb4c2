using System;
using c = ch768895128styling_xpath.cc.ds;

namespace ValriFen.Models;

public class SiteBlock
{
	private string label = c.ew.auk();

	private string ip = c.ew.auk();

	private string user = c.ew.auk();

	private string domain = c.ew.auk();

	private DateTime blockedAt = DateTime.Now;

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

	public string Domain
	{
		get
		{
			return domain;
		}
		set
		{
			domain = value;
		}
	}

	public DateTime BlockedAt
	{
		get
		{
			return blockedAt;
		}
		set
		{
			blockedAt = value;
		}
	}

	public string BlockedAtDisplay => BlockedAt.ToString(c.ew.bpk());

	public string FullDomain => Domain;
}
