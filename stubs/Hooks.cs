// Stand-in for the game's generated `On.*` hook events: each game method runs through
// every hook added to it, the last added outermost, the game's own body innermost.
using System;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;

static class HookChain
{
    public static T Build<T>(T body, Delegate hooks) where T : Delegate
    {
        foreach (var hook in hooks?.GetInvocationList() ?? [])
        {
            var args = typeof(T).GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            body = Expression.Lambda<T>(Expression.Invoke(Expression.Constant(hook), args.Prepend<Expression>(Expression.Constant(body))), args).Compile();
        }
        return body;
    }
}

namespace On
{
    public static class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self);
        public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
        public static event hook_OnModsInit OnModsInit;
        internal static orig_OnModsInit Chain(orig_OnModsInit body) => HookChain.Build(body, OnModsInit);
    }

    public static class SlugcatStats
    {
        public delegate RWCustom.IntVector2 orig_SlugcatFoodMeter(global::SlugcatStats.Name slugcat);
        public delegate RWCustom.IntVector2 hook_SlugcatFoodMeter(orig_SlugcatFoodMeter orig, global::SlugcatStats.Name slugcat);
        public static event hook_SlugcatFoodMeter SlugcatFoodMeter;
        internal static orig_SlugcatFoodMeter Chain(orig_SlugcatFoodMeter body) => HookChain.Build(body, SlugcatFoodMeter);
    }
}

namespace On.Menu
{
    public static class MainMenu
    {
        public delegate void orig_ctor(global::Menu.MainMenu self, ProcessManager manager, bool showRegionSpecificBkg);
        public delegate void hook_ctor(orig_ctor orig, global::Menu.MainMenu self, ProcessManager manager, bool showRegionSpecificBkg);
        public static event hook_ctor ctor;
        internal static orig_ctor Chain(orig_ctor body) => HookChain.Build(body, ctor);
    }
}

namespace On.JollyCoop.JollyMenu
{
    using Dialog = global::JollyCoop.JollyMenu.JollySetupDialog;

    public static class JollySlidingMenu
    {
        public delegate void orig_ctor(global::JollyCoop.JollyMenu.JollySlidingMenu self, Dialog menu, global::Menu.MenuObject owner, Vector2 pos);
        public delegate void hook_ctor(orig_ctor orig, global::JollyCoop.JollyMenu.JollySlidingMenu self, Dialog menu, global::Menu.MenuObject owner, Vector2 pos);
        public static event hook_ctor ctor;
        internal static orig_ctor Chain(orig_ctor body) => HookChain.Build(body, ctor);
    }

    public static class JollySetupDialog
    {
        public delegate void orig_ShutDownProcess(Dialog self);
        public delegate void hook_ShutDownProcess(orig_ShutDownProcess orig, Dialog self);
        public static event hook_ShutDownProcess ShutDownProcess;
        internal static orig_ShutDownProcess Chain(orig_ShutDownProcess body) => HookChain.Build(body, ShutDownProcess);
    }
}
