// Plays the host's part, as BepInEx and the game do, and prints what each job gives.
// Usage: dotnet run --project example -- SLUGCAT FOODMAX FOODTOSLEEP
using System;
using System.IO;
using System.Linq;
using CustomFoodPoint;
using HarmonyLib;
using JollyCoop.JollyMenu;
using Menu.Remix.MixedUI;

// Exactly three arguments are required; any other count prints the usage line and exits with code
// 1.
if (args.Length != 3)
{
    Console.WriteLine("usage: dotnet run --project example -- SLUGCAT FOODMAX FOODTOSLEEP");
    return 1;
}
// All three stay strings: FOODMAX and FOODTOSLEEP are later handed to slider value setters as
// text, and the slugcat must match a registered name exactly.
var (slugcat, foodMax, foodToSleep) = (args[0], args[1], args[2]);
// Each call runs SlugcatFoodMeter through every hook added to it before the game's table; with no
// hook, Red prints 9/6.
string Meter(SlugcatStats.Name name) => $"{SlugcatStats.SlugcatFoodMeter(name).x}/{SlugcatStats.SlugcatFoodMeter(name).y}";
string Slider(OpSlider s) => $"{s.cfgEntry.key} = {s.value} ({s.min}..{s.max})";

// 1. Loading
new Plugin().OnEnable();
// Constructing RainWorld registers White, Yellow, Red and JollyPlayer1, so these names exist
// before any OnModsInit hook runs.
var game = new RainWorld();
game.OnModsInit();
Console.WriteLine("1. options registered under: " + string.Join(", ", MachineConnector.registeredOIs.Keys));

// 2. Main menu
var manager = new ProcessManager();
manager.currentMainLoop = new Menu.MainMenu(manager, true);
// The list includes JollyPlayer1 as well as the three playable slugcats.
var names = ExtEnum<SlugcatStats.Name>.values.entries;
Console.WriteLine("2. food max/sleep: " + string.Join(", ", names.Select(n => n + " " + Meter(new SlugcatStats.Name(n)))));
if (!names.Contains(slugcat))
{
    Console.WriteLine($"{slugcat} is not registered; the registered slugcats are: {string.Join(", ", names)}");
    return 1;
}

// 3. Options screen
var options = MachineConnector.registeredOIs["renlenor.customfood"];
options.Initialize();
var tab = options.Tabs[0];
var combo = tab.items.OfType<OpComboBox>().Single();
// The setter raises OnValueChanged only when the text differs from the combo box's current value.
combo.value = slugcat;
Console.WriteLine("3. slugcat list: " + string.Join(", ", combo.items));
var visible = tab.items.Where(e => !e.IsHidden).ToList();
Console.WriteLine("   visible: " + string.Join(" | ", visible.Select(e => e is OpLabel l ? l.text : ((UIconfig)e).cfgEntry.key)));
var sliders = visible.OfType<OpSlider>().ToList();
sliders.Single(s => s.cfgEntry.key.StartsWith("foodMax")).value = foodMax;
Console.WriteLine("   max set to " + foodMax + ", sleep slider: " + Slider(sliders.Single(s => s.cfgEntry.key.StartsWith("foodToSleep"))));

// 4. Co-op dialog
var select = new Menu.SlugcatSelectMenu(manager);
// The select menu is made the current main loop before the dialog is built, so code reading
// manager.currentMainLoop while the dialog is open sees it.
manager.currentMainLoop = select;
var dialog = new JollySetupDialog(manager, new SlugcatStats.Name(slugcat));
sliders = dialog.tabWrapper.items.OfType<OpSlider>().ToList();
Console.WriteLine("4. co-op sliders: " + string.Join(" | ", sliders.Select(Slider)));
var sleep = sliders.Single(s => s.cfgEntry.key.StartsWith("foodToSleep"));
// Max is set before sleep, since changing max can move the sleep slider's range, as the tests
// check.
sliders.Single(s => s.cfgEntry.key.StartsWith("foodMax")).value = foodMax;
sleep.value = foodToSleep;
Console.WriteLine("   max set to " + foodMax + ", sleep slider: " + Slider(sleep));
dialog.ShutDownProcess();

// 5. After the dialog
foreach (var page in select.slugcatPages)
{
    // hud is a private field of the page, hence the Traverse reflection; foodMeter is the last
    // FoodMeter added to that HUD.
    var meter = Traverse.Create(page).Field("hud").GetValue<HUD.HUD>().foodMeter;
    Console.WriteLine($"5. {page.slugcatNumber} page meter: {meter.maxFood}/{meter.survivalLimit}");
}
Console.WriteLine($"   SlugcatFoodMeter({slugcat}): {Meter(new SlugcatStats.Name(slugcat))}");
Console.WriteLine("   ModConfigs/renlenor.customfood.txt:");
// Throws if no save has written the file.
Console.WriteLine(File.ReadAllText("ModConfigs/renlenor.customfood.txt"));
return 0;
