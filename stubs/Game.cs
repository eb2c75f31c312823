// Stand-in for the game itself: its enums, slugcat stats, menus, food meter and co-op dialog,
// only as far as the plug-in calls them.
using System;
using System.Collections.Generic;
using Menu;
using UnityEngine;

public class ExtEnumType
{
    public List<string> entries = new List<string>();
    public int Count => entries.Count;
    public string GetEntry(int index) => entries[index];
}

public class ExtEnum<T> where T : ExtEnum<T>
{
    public static ExtEnumType values = new ExtEnumType();
    public string value;
    public int Index;

    public ExtEnum(string value, bool register = false)
    {
        this.value = value;
        if (register && !values.entries.Contains(value)) values.entries.Add(value);
        Index = values.entries.IndexOf(value);
    }

    public override string ToString() => value;
}

public class SlugcatStats
{
    public class Name : ExtEnum<Name>
    {
        public Name(string value, bool register = false) : base(value, register) { }
    }

    public static RWCustom.IntVector2 SlugcatFoodMeter(Name slugcat) => On.SlugcatStats.Chain(GameFoodMeter)(slugcat);

    static RWCustom.IntVector2 GameFoodMeter(Name slugcat) => slugcat.value switch
    {
        "Yellow" => new RWCustom.IntVector2(5, 3),
        "Red" => new RWCustom.IntVector2(9, 6),
        _ => new RWCustom.IntVector2(7, 4),
    };
}

namespace RWCustom
{
    public struct IntVector2
    {
        public int x, y;
        public IntVector2(int x, int y) { this.x = x; this.y = y; }
    }
}

public class RainWorld
{
    public RainWorld()
    {
        foreach (var name in new[] { "White", "Yellow", "Red", "JollyPlayer1" })
            new SlugcatStats.Name(name, register: true);
    }

    public void OnModsInit() => On.RainWorld.Chain(self => { })(this);
}

public class MainLoopProcess { }

public class ProcessManager
{
    public MainLoopProcess currentMainLoop;
}

namespace Menu
{
    public class MenuObject { }

    public class Slider
    {
        public class SliderID : ExtEnum<SliderID>
        {
            public SliderID(string value, bool register = false) : base(value, register) { }
        }
    }

    public class MainMenu : MainLoopProcess
    {
        public MainMenu(ProcessManager manager, bool showRegionSpecificBkg) =>
            On.Menu.MainMenu.Chain((self, m, show) => { })(this, manager, showRegionSpecificBkg);
    }

    public class SlugcatSelectMenu : MainLoopProcess
    {
        public List<SlugcatPage> slugcatPages = new List<SlugcatPage>();

        public SlugcatSelectMenu(ProcessManager manager)
        {
            foreach (var name in ExtEnum<SlugcatStats.Name>.values.entries)
                if (!name.StartsWith("JollyPlayer")) slugcatPages.Add(new SlugcatPageContinue(new SlugcatStats.Name(name)));
        }

        public class SlugcatPage
        {
            public SlugcatStats.Name slugcatNumber;
        }

        public class SlugcatPageContinue : SlugcatPage
        {
            private HUD.HUD hud = new HUD.HUD();

            public SlugcatPageContinue(SlugcatStats.Name slugcat)
            {
                slugcatNumber = slugcat;
                var food = SlugcatStats.SlugcatFoodMeter(slugcat);
                hud.AddPart(new HUD.FoodMeter(hud, food.x, food.y, null, 0));
            }
        }
    }
}

namespace HUD
{
    public class HudPart
    {
        public bool slatedForDeletion;
        /// <summary>
        /// The hud argument is dropped in this stub; the game's HudPart stores it in its hud field.
        /// </summary>
        public HudPart(HUD hud) { }
    }

    public class HUD
    {
        public List<HudPart> parts = new List<HudPart>();
        public FoodMeter foodMeter { get; private set; }

        public void AddPart(HudPart part)
        {
            parts.Add(part);
            if (part is FoodMeter meter) foodMeter = meter;
        }
    }

    public class FoodMeter : HudPart
    {
        public int maxFood, survivalLimit;
        public FSprite lineSprite = new FSprite();
        public List<MeterCircle> circles = new List<MeterCircle>();

        public FoodMeter(HUD hud, int maxFood, int survivalLimit, object pup, int pupNumber) : base(hud)
        {
            this.maxFood = maxFood;
            this.survivalLimit = survivalLimit;
            for (int i = 0; i < maxFood; i++) circles.Add(new MeterCircle());
        }

        public class MeterCircle
        {
            public FSprite gradient = new FSprite();
            public Pip[] circles = { new Pip(), new Pip() };
        }

        public class Pip
        {
            public FSprite sprite = new FSprite();
            public void ClearSprite() => sprite.RemoveFromContainer();
        }
    }
}

namespace JollyCoop.JollyMenu
{
    public class JollySetupDialog
    {
        public ProcessManager manager;
        public SlugcatStats.Name currentSlugcatPageName;
        public Menu.Remix.MenuTabWrapper tabWrapper = new Menu.Remix.MenuTabWrapper();

        public JollySetupDialog(ProcessManager manager, SlugcatStats.Name slugcat)
        {
            this.manager = manager;
            currentSlugcatPageName = slugcat;
            new JollySlidingMenu(this, new MenuObject(), new Vector2(0, 0));
        }

        public void ShutDownProcess() => On.JollyCoop.JollyMenu.JollySetupDialog.Chain(self => { })(this);
    }

    public class JollySlidingMenu : MenuObject
    {
        public JollySlidingMenu(JollySetupDialog menu, MenuObject owner, Vector2 pos) =>
            On.JollyCoop.JollyMenu.JollySlidingMenu.Chain((self, m, o, p) => { })(this, menu, owner, pos);
    }
}

namespace Expedition
{
    public static class ArrayExtensions
    {
        public static int IndexOf<T>(this T[] array, T item) => Array.IndexOf(array, item);
    }
}
