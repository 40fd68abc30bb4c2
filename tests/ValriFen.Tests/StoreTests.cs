using System.IO;
using System.Text.Json;
using ValriFen.Models;
using ValriFen.Services;
using Xunit;

namespace ValriFen.Tests;

public class AppVersionTests
{
    [Fact]
    public void IsOlder_compares_major_then_minor_then_patch()
    {
        Assert.True(AppVersion.IsOlder("1.9.9", "2.0.0"));
        Assert.False(AppVersion.IsOlder("2.0.0", "1.9.9"));
        Assert.True(AppVersion.IsOlder("1.2.9", "1.3.0"));
        Assert.True(AppVersion.IsOlder("1.2.3", "1.2.4"));
        Assert.False(AppVersion.IsOlder("1.2.3", "1.2.3"));
    }

    [Fact]
    public void IsOlder_reads_a_part_that_is_not_a_number_as_zero()
    {
        Assert.True(AppVersion.IsOlder("1.x.5", "1.1.0"));
        Assert.False(AppVersion.IsOlder("1.0.beta", "1.0.0"));
    }
}

public class SiteBlockStoreTests
{
    [Fact]
    public void Registers_finds_ignoring_case_saves_and_removes_a_block()
    {
        var pc = "pc-" + Guid.NewGuid().ToString("N");
        SiteBlockStore.Register(new SiteBlock { Label = "Aula 1", IP = pc, Domain = "example.com" });
        SiteBlockStore.Register(new SiteBlock { Label = "Aula 1", IP = pc, Domain = "EXAMPLE.com" });

        Assert.True(SiteBlockStore.IsBlocked(pc, "Example.COM"));
        Assert.False(SiteBlockStore.IsBlocked(pc, "example.org"));
        Assert.Single(SiteBlockStore.GetBlocksFor(pc));
        var onDisk = JsonSerializer.Deserialize<List<SiteBlock>>(
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "siteblocks.json")))!;
        Assert.Contains(onDisk, b => b.IP == pc && b.Label == "Aula 1");

        SiteBlockStore.Remove(pc, "example.COM");
        Assert.False(SiteBlockStore.IsBlocked(pc, "example.com"));
        Assert.Empty(SiteBlockStore.GetBlocksFor(pc));
    }
}

public class ScenarioTests
{
    [Fact]
    public void Save_replaces_a_scenario_of_the_same_name_and_Remove_deletes_it()
    {
        var name = "scenario-" + Guid.NewGuid().ToString("N");
        ScenarioStore.Save(new Scenario { Name = name });
        ScenarioStore.Save(new Scenario { Name = name, Actions = { new ScenarioAction { Kind = "Wait", Num = 5 } } });

        Assert.Single(ScenarioStore.Items, s => s.Name == name);
        Assert.Equal(5, ScenarioStore.Find(name)!.Actions.Single().Num);
        var onDisk = JsonSerializer.Deserialize<List<Scenario>>(
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "scenarios.json")))!;
        Assert.Equal("Wait 5 s", onDisk.Single(s => s.Name == name).Actions.Single().Summary);

        ScenarioStore.Remove(name);
        Assert.Null(ScenarioStore.Find(name));
    }

    [Fact]
    public void Summary_shows_each_kind_of_action()
    {
        string Summary(string kind) => new ScenarioAction { Kind = kind, Param = "x.com", Num = 3 }.Summary;

        Assert.Equal("Open URL: x.com", new ScenarioAction { Param = "x.com" }.Summary);
        Assert.Equal("Block site: x.com", Summary("BlockSite"));
        Assert.Equal("Unblock site: x.com", Summary("UnblockSite"));
        Assert.Equal("Run: x.com", Summary("RunCommand"));
        Assert.Equal("Wait 3 s", Summary("Wait"));
        Assert.Equal("Message: x.com", Summary("Message"));
        Assert.Equal("x.com", Summary("Other"));
    }
}

public class ProcessInfoTests
{
    [Fact]
    public void Shows_a_single_process_and_a_group()
    {
        var single = new ProcessInfo { ProcessName = "chrome", Id = 42, Cpu = 12.34, WorkingSetMB = 250.6, PcLabel = "Aula 1" };
        Assert.Equal(("chrome", "42", 12.3.ToString("F1"), "251", "Aula 1"),
            (single.NameDisplay, single.IdDisplay, single.CpuCol, single.MemCol, single.PcsDisplay));

        var group = new ProcessInfo
        {
            ProcessName = "chrome", IsGroup = true, Count = 3, TotalCpu = 40.04, TotalMemoryMB = 900.4, Pcs = "Aula 1, Aula 2",
        };
        Assert.Equal(("chrome (3)", "—", 40.0.ToString("F1"), "900", "Aula 1, Aula 2"),
            (group.NameDisplay, group.IdDisplay, group.CpuCol, group.MemCol, group.PcsDisplay));
    }
}

public class PreferencesTests
{
    [Fact]
    public void The_theme_choice_is_kept()
    {
        PreferencesService.SaveDarkTheme(false);
        Assert.False(PreferencesService.LoadDarkTheme());
        PreferencesService.SaveDarkTheme(true);
        Assert.True(PreferencesService.LoadDarkTheme());
    }
}
