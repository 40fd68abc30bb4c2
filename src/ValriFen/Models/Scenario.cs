using System.Collections.Generic;
using c = ch768895128styling_xpath.cc.ds;

namespace ValriFen.Models;

public class Scenario
{
	private string name = c.ew.auk();

	private List<ScenarioAction> actions = new List<ScenarioAction>();

	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	public List<ScenarioAction> Actions
	{
		get
		{
			return actions;
		}
		set
		{
			actions = value;
		}
	}
}
