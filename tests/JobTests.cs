/*
 * Checks the plug-in stage by stage against the stubbed game: loading, the main menu, the options
 * screen, the food meter hook, the co-op dialog and its closing. The static constructor prepares
 * everything once, in a fresh temporary directory whose saved config sets Red's max to 12. It
 * captures Red's meter before the main menu is built and the option arrays right after. The facts
 * share that state: one Options instance, the static hooks and the same ModConfigs file.
 */
using System.IO;
using System.Linq;
using CustomFoodPoint;
using HarmonyLib;
using JollyCoop.JollyMenu;
using Menu.Remix.MixedUI;
using Xunit;

// The game loads a plug-in once per process and its hooks are static, so every test shares
// one loaded plug-in, run in a folder of its own for ModConfigs.
public class JobTests
{
    static readonly ProcessManager Manager = new ProcessManager();
    /// <summary>
    /// Taken after OnModsInit but before the main menu exists; the test expects the game's 9/6 here
    /// although the file says 12.
    /// </summary>
    static readonly RWCustom.IntVector2 RedBeforeMenu;
    /// <summary>
    /// Captured right after the main menu is built; each array has one entry per registered name in
    /// registration order, so index 0 is White, 1 Yellow, 2 Red and 3 JollyPlayer1.
    /// </summary>
    static readonly Configurable<int>[] MaxBoundByMenu, SleepBoundByMenu;
    static Options Options => (Options)MachineConnector.registeredOIs["renlenor.customfood"];

    static JobTests()
    {
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        Directory.CreateDirectory("ModConfigs");
        // Written before the plug-in loads, with only Red's max, so Red reloads as 12 while its
        // sleep value keeps the game's 6.
        File.WriteAllText("ModConfigs/renlenor.customfood.txt", "foodMaxOverride_Red = 12\n");
        new Plugin().OnEnable();
        new RainWorld().OnModsInit();
        RedBeforeMenu = SlugcatStats.SlugcatFoodMeter(new SlugcatStats.Name("Red"));
        Manager.currentMainLoop = new Menu.MainMenu(Manager, true);
        (MaxBoundByMenu, SleepBoundByMenu) = (Options.foodMax, Options.foodToSleep);
    }

    static RWCustom.IntVector2 Meter(string name) => SlugcatStats.SlugcatFoodMeter(new SlugcatStats.Name(name));

    static OpSlider Slider(UIelement[] elements, string prefix) =>
        elements.OfType<OpSlider>().Single(s => s.cfgEntry.key.StartsWith(prefix));

    [Fact]
    public void LoadingRegistersOptionsAndFallsBackBeforeTheMenu()
    {
        Assert.IsType<Options>(MachineConnector.registeredOIs["renlenor.customfood"]);
        Assert.Equal((9, 6), (RedBeforeMenu.x, RedBeforeMenu.y));
    }

    [Fact]
    public void MainMenuBindsGameDefaultsAndReloadsSavedValues()
    {
        Assert.Equal(4, MaxBoundByMenu.Length);
        Assert.Equal(4, SleepBoundByMenu.Length);
        // White has no row in the game table, so both come from its default arm, 7 and 4.
        Assert.Equal((7, 4), (MaxBoundByMenu[0].Value, SleepBoundByMenu[0].Value));
        Assert.Equal((12, 6), (MaxBoundByMenu[2].Value, SleepBoundByMenu[2].Value));
    }

    [Fact]
    public void OptionsScreenShowsOnlyTheChosenSlugcatsSliders()
    {
        Options.slugcatList.Value = "Red";
        Options.Initialize();
        var combo = Options.Tabs[0].items.OfType<OpComboBox>().Single();
        // JollyPlayer1 is registered but absent from the list.
        Assert.Equal(new[] { "White", "Yellow", "Red" }, combo.items);
        combo.value = "Red";
        var visible = Options.Tabs[0].items.Where(e => !e.IsHidden).ToArray();
        Assert.Equal(new[] { "foodToSleepOverride_Red", "foodMaxOverride_Red" },
            visible.OfType<OpSlider>().Select(s => s.cfgEntry.key));
        // Raising max to 10 makes 10 the sleep slider's upper bound.
        Slider(visible, "foodMax").value = "10";
        Assert.Equal(10, Slider(visible, "foodToSleep").max);
    }

    [Fact]
    public void FoodMeterAnswersConfiguredValues()
    {
        Assert.Equal((12, 6), (Meter("Red").x, Meter("Red").y));
        // The stub's table would give ORIG_Red its default 7/4, so the expected 9/6 can only come
        // from a hook.
        Assert.Equal((9, 6), (Meter("ORIG_Red").x, Meter("ORIG_Red").y));
        Assert.Equal((7, 4), (Meter("Nobody").x, Meter("Nobody").y));
    }

    [Fact]
    public void CoopDialogBindsSlidersOfItsSlugcat()
    {
        var dialog = new JollySetupDialog(Manager, new SlugcatStats.Name("Red"));
        var sliders = dialog.tabWrapper.items.ToArray();
        Assert.Same(Options.foodMax[2], Slider(sliders, "foodMax").cfgEntry);
        Assert.Same(Options.foodToSleep[2], Slider(sliders, "foodToSleep").cfgEntry);
        // The sleep slider's bound starts at Red's saved max of 12.
        Assert.Equal(12, Slider(sliders, "foodToSleep").max);
        Slider(sliders, "foodMax").value = "15";
        Assert.Equal(15, Slider(sliders, "foodToSleep").max);
    }

    [Fact]
    public void ClosingCoopDialogSavesAndRebuildsThatSlugcatsMeter()
    {
        var select = new Menu.SlugcatSelectMenu(Manager);
        Manager.currentMainLoop = select;
        // Taken before the dialog opens, to compare object identity after it closes; pages skip
        // JollyPlayer names, so indices 0 to 2 are White, Yellow and Red, as in the option arrays.
        var meters = select.slugcatPages.Select(p => Traverse.Create(p).Field("hud").GetValue<HUD.HUD>().foodMeter).ToArray();
        var dialog = new JollySetupDialog(Manager, new SlugcatStats.Name("Yellow"));
        var sliders = dialog.tabWrapper.items.ToArray();
        Slider(sliders, "foodMax").value = "8";
        Slider(sliders, "foodToSleep").value = "6";
        dialog.ShutDownProcess();

        Assert.Equal((8, 6), (Options.foodMax[1].Value, Options.foodToSleep[1].Value));
        var saved = File.ReadAllLines("ModConfigs/renlenor.customfood.txt");
        Assert.Contains("foodMaxOverride_Yellow = 8", saved);
        Assert.Contains("foodToSleepOverride_Yellow = 6", saved);
        var now = select.slugcatPages.Select(p => Traverse.Create(p).Field("hud").GetValue<HUD.HUD>().foodMeter).ToArray();
        // White's and Red's meters stay the same objects, while Yellow's old meter is slated for
        // deletion and a new one shows 8/6.
        Assert.Same(meters[0], now[0]);
        Assert.Same(meters[2], now[2]);
        Assert.True(meters[1].slatedForDeletion);
        Assert.Equal((8, 6), (now[1].maxFood, now[1].survivalLimit));
    }
}
