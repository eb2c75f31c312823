/*
 * Registers the options interface and hooks the game so that food meter values come from the
 * per-slugcat settings. The SlugcatFoodMeter hook returns the configured max and sleep amount,
 * except for names carrying the ORIG_ prefix, which it passes to the game's own method to get
 * defaults. Opening the Jolly Coop setup dialog adds two sliders bound to the current slugcat's
 * settings. Closing it writes them back, rebuilds the food meter on the matching continue page and
 * saves the config. The main menu hook runs PostInit so the settings exist even if the options tab
 * was never opened.
 */
using System;
using BepInEx;
using HarmonyLib;
using UnityEngine;

namespace CustomFoodPoint
{
    [BepInPlugin("renlenor.customfood", "Custom Food Point", "1.0.0")]
    public class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// The single Options instance, created in OnModsInit and read by every hook below.
        /// </summary>
        private Options option;

        public void OnEnable()
        {
            On.RainWorld.OnModsInit += RainWorld_OnModsInit;
        }

        private void MainMenu_ctor(On.Menu.MainMenu.orig_ctor orig, Menu.MainMenu self, ProcessManager manager, bool showRegionSpecificBkg)
        {
            orig(self, manager, showRegionSpecificBkg);
            // PostInit does nothing after its first run, so building the main menu again costs
            // nothing.
            option.PostInit();
        }
        private void RainWorld_OnModsInit(On.RainWorld.orig_OnModsInit orig, RainWorld self)
        {
            orig(self);
            option = new Options();
            // The options interface is registered under the same id as the plugin.
            MachineConnector.SetRegisteredOI("renlenor.customfood", option);
            On.SlugcatStats.SlugcatFoodMeter += SlugcatStats_SlugcatFoodMeter;
            On.JollyCoop.JollyMenu.JollySlidingMenu.ctor += JollySlidingMenu_ctor;
            On.JollyCoop.JollyMenu.JollySetupDialog.ShutDownProcess += JollySetupDialog_ShutDownProcess;
            On.Menu.MainMenu.ctor += MainMenu_ctor;
        }

        private void JollySetupDialog_ShutDownProcess(On.JollyCoop.JollyMenu.JollySetupDialog.orig_ShutDownProcess orig, JollyCoop.JollyMenu.JollySetupDialog self)
        {
            orig(self);
            // Copies the dialog's slider text back into the configurables of the slugcat captured
            // in index when the menu was built.
            option.foodToSleep[index].BoxedValue = Menu.Remix.ValueConverter.ConvertToValue<int>(sleep.value);
            option.foodMax[index].BoxedValue = Menu.Remix.ValueConverter.ConvertToValue<int>(max.value);
            // Drops the slider and wrapper references so the next dialog builds fresh ones.
            sleep = null;
            max = null;
            for (int i = 0; i < 2; i++)
            {
                wrapper[i, 0] = null;
                wrapper[i, 1] = null;
            }
            
            // Runs only when the dialog returns to the slugcat select menu; only the continue page
            // for the edited slugcat gets a new meter.
            var menu = self.manager.currentMainLoop as Menu.SlugcatSelectMenu;
            if (menu != null)
            {
                foreach (var page in menu.slugcatPages)
                {
                    if (page.slugcatNumber.Index == index && page is Menu.SlugcatSelectMenu.SlugcatPageContinue)
                    {
                        // The old food meter's sprites are taken off their containers and the part
                        // is removed, so the replacement does not draw on top of it.
                        HUD.HUD hud = Traverse.Create(page).Field("hud").GetValue<HUD.HUD>();
                        hud.foodMeter.lineSprite.RemoveFromContainer();
                        foreach (var circle in hud.foodMeter.circles)
                        {
                            circle.gradient.RemoveFromContainer();

                            foreach (var dot in circle.circles)
                            {
                                dot.ClearSprite();
                            }
                        }
                        
                        
                        hud.foodMeter.slatedForDeletion = true;
                        hud.parts.Remove(hud.foodMeter);
                        Traverse.Create(hud).Property("foodMeter").SetValue(null);
                        // The new meter reads x as max and y as sleep through the hooked
                        // SlugcatFoodMeter, so it shows the values just written.
                        hud.AddPart(new HUD.FoodMeter(hud, SlugcatStats.SlugcatFoodMeter(page.slugcatNumber).x,
                            SlugcatStats.SlugcatFoodMeter(page.slugcatNumber).y, null, 0));
                        break;
                    }
                }
            }
            
            // Saves through Traverse so the edits persist after the dialog closes.
            Traverse.Create( option.config).Method("Save").GetValue();
        }

        public static Menu.Slider.SliderID FoodToSleep = new Menu.Slider.SliderID("FoodToSleep", register: true);
        public static Menu.Slider.SliderID FoodMax = new Menu.Slider.SliderID("FoodMax", register: true);

        private Menu.Remix.MixedUI.OpSlider sleep;
        private Menu.Remix.MixedUI.OpSlider max;

        /// <summary>
        /// Slugcat index of the dialog's current page, shared between the constructor and shutdown
        /// hooks.
        /// </summary>
        private int index;
        private Menu.Remix.UIelementWrapper[,] wrapper = new Menu.Remix.UIelementWrapper[2, 2];
        
        private void JollySlidingMenu_ctor(On.JollyCoop.JollyMenu.JollySlidingMenu.orig_ctor orig, JollyCoop.JollyMenu.JollySlidingMenu self, JollyCoop.JollyMenu.JollySetupDialog menu, Menu.MenuObject owner, Vector2 pos)
        {
            orig(self, menu, owner, pos);
            index =  menu.currentSlugcatPageName.Index;
            Debug.Log(index);
            // Binds to the same configurable as the options tab. The sleep slider sits at y 225,
            // below the max slider at y 275, and is capped at the current max.
            sleep = new Menu.Remix.MixedUI.OpSlider(option.foodToSleep[menu.currentSlugcatPageName.Index], new Vector2(300, 225), 400)
            {
                max = option.foodMax[menu.currentSlugcatPageName.Index].Value,
                min = 0,
            };
            max = new Menu.Remix.MixedUI.OpSlider(option.foodMax[menu.currentSlugcatPageName.Index], new Vector2(300, 275), 400)
            {
                max = 20,
                min = 1,
            };
            max.OnValueChanged += Max_OnValueChanged;
            
            
            // Wrapping the MixedUI elements in the dialog's tab wrapper is what places them in the
            // Jolly menu. Row 0 holds the sleep slider and its label, row 1 the max slider and its
            // label.
            wrapper[0,0] = new Menu.Remix.UIelementWrapper(menu.tabWrapper, sleep);
            wrapper[0,1] = new Menu.Remix.UIelementWrapper(menu.tabWrapper, new Menu.Remix.MixedUI.OpLabel(new Vector2(150f, 225), new Vector2(200, 24), OptionInterface.Translate("Food to Sleep"), FLabelAlignment.Left));
            
            wrapper[1,0] = new Menu.Remix.UIelementWrapper(menu.tabWrapper, max);
            wrapper[1,1] = new Menu.Remix.UIelementWrapper(menu.tabWrapper, new Menu.Remix.MixedUI.OpLabel(new Vector2(150f, 275), new Vector2(200, 24), OptionInterface.Translate("Food Max"), FLabelAlignment.Left));
        }

        /// <summary>
        /// Keeps the sleep slider's upper limit equal to the new max while the dialog is open.
        /// </summary>
        private void Max_OnValueChanged(Menu.Remix.MixedUI.UIconfig config, string value, string oldValue)
        {
            sleep.max = Int32.Parse(value);
        }

        private RWCustom.IntVector2 SlugcatStats_SlugcatFoodMeter(On.SlugcatStats.orig_SlugcatFoodMeter orig, SlugcatStats.Name slugcat)
        {
            // Any exception, such as settings not yet bound or an index beyond the arrays, is
            // logged and answered with the game's own value.
            try
            {
                // Names containing ORIG_ have it removed and go to the game's method, which is how
                // Options reads the defaults.
                if (slugcat.value.Contains("ORIG_"))
                {
                    return orig(new SlugcatStats.Name(slugcat.value.Replace("ORIG_","")));

                }
                else
                {
                    // Builds the result as x = food max and y = food to sleep, taken from the
                    // arrays at the slugcat's registered index.
                    return new RWCustom.IntVector2(option.foodMax[slugcat.Index].Value,
                        option.foodToSleep[slugcat.Index].Value);

                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return orig(slugcat);
            }
        }
    }
}
