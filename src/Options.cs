/*
 * Builds the Remix options tab where the player sets, for each registered slugcat, the food needed
 * to sleep and the maximum food. PostInit binds one pair of integer configurables per slugcat
 * name, indexed in SlugcatStats.Name order, with the game's own meter values as defaults. It runs
 * once, from Initialize or from the plugin's main menu hook. Initialize then builds one pair of
 * sliders per slugcat, all on the same two rows, and the combo box handler shows only the chosen
 * slugcat's pair. Changing a food max moves the matching sleep slider's upper limit.
 */
using System.Linq;
using Expedition;
using HarmonyLib;
using Menu.Remix.MixedUI;
using UnityEngine;

namespace CustomFoodPoint
{
    internal class Options : OptionInterface
    {
        public Configurable<int>[] foodToSleep;
        public Configurable<int>[] foodMax;
        
        public OpSlider[] foodToSleep_UI;
        public OpSlider[] foodMax_UI;

        public Configurable<string> slugcatList;
        public OpComboBox slugcatList_UI;
        
        /// <summary>
        /// Makes PostInit run only once, since both Initialize and the plugin's main menu hook call
        /// it.
        /// </summary>
        private bool isInited = false;

        public void PostInit()
        {
            if (!isInited)
            {
                // The arrays are sized to the slugcat names registered at this moment, so array
                // index i matches the Index of the i-th name.
                foodToSleep = new Configurable<int>[ExtEnum<SlugcatStats.Name>.values.Count];
                foodMax = new Configurable<int>[ExtEnum<SlugcatStats.Name>.values.Count];
                foodToSleep_UI = new OpSlider[ExtEnum<SlugcatStats.Name>.values.Count];
                foodMax_UI = new OpSlider[ExtEnum<SlugcatStats.Name>.values.Count];
                for (int i = 0; i < ExtEnum<SlugcatStats.Name>.values.Count; i++)
                {
                    // With the ORIG_ prefix, the plugin's SlugcatFoodMeter hook strips the prefix
                    // and calls the game's own method, so the defaults are the game's values: x is
                    // the max and y is the amount needed to sleep.
                    var origName = new SlugcatStats.Name("ORIG_" + ExtEnum<SlugcatStats.Name>.values.GetEntry(i), false);
                    var origFood = SlugcatStats.SlugcatFoodMeter(origName);
                    foodToSleep[i] = config.Bind("foodToSleepOverride_" + ExtEnum<SlugcatStats.Name>.values.GetEntry(i),
                        origFood.y);
                    foodMax[i] = config.Bind("foodMaxOverride_" + ExtEnum<SlugcatStats.Name>.values.GetEntry(i), origFood.x);
                    Debug.Log(ExtEnum<SlugcatStats.Name>.values.GetEntry(i));
                }

                slugcatList = config.Bind("focusSlugcatName", "White");
                // Reloading through Traverse right after binding lets saved values replace the
                // defaults that were just bound.
                Traverse.Create(config).Method("Reload").GetValue();
                isInited = true;
            }
        }
        public override void Initialize()
        {
            PostInit();
            base.Initialize();
            
            OpTab mainTab = new OpTab(this, "Options");
            Tabs = new OpTab[]
            {
                mainTab
            };
            
            mainTab.AddItems(new OpLabel(10f, 540f, Translate("Custom Food Point"),
                true)
                {
                    alignment = FLabelAlignment.Left
                }
            );
            
            
            // Lists every registered slugcat name except those containing JollyPlayer. The chosen
            // string is later turned back into an index.
            slugcatList_UI =  new OpComboBox(slugcatList, new Vector2(20,450),  150f,ExtEnum<SlugcatStats.Name>.values.entries.Where(name => !name.Contains("JollyPlayer")).ToArray());
            slugcatList_UI.OnValueChanged += SlugcatList_UI_OnValueChanged;
            mainTab.AddItems(slugcatList_UI);
            
            for (int i = 0; i < foodMax.Length; i++)
            {
                // pos restarts at 2 for each slugcat, so every pair lands at y 390 (food to sleep)
                // and y 360 (food max), and the labels added for index 0 serve all of them.
                int pos = 2;
                if (i == 0)
                {
                    // Sleep cannot be set above the current max. The handler attached to
                    // foodMax_UI keeps this cap up to date.
                    foodToSleep_UI[i] = new OpSlider(foodToSleep[i], new Vector2(220, 450 - pos * 30), 300)
                    {
                        max = foodMax[i].Value,
                        min = 0,
                    };
                    mainTab.AddItems(
                        new OpLabel(new Vector2(10f,450 - (pos++) * 30), new Vector2(200, 24), Translate("Food to Sleep"), FLabelAlignment.Left), foodToSleep_UI[i]);
                    
                    
                    foodMax_UI[i] = new OpSlider(foodMax[i], new Vector2(220, 450 - pos * 30), 300)
                    {
                        max = 20,
                        min = 1,
                    };

                    mainTab.AddItems(
                        new OpLabel(new Vector2(10f, 450 - pos * 30), new Vector2(200, 24), Translate("Food Max"), FLabelAlignment.Left),  foodMax_UI[i]);
                }
                else
                {
                    foodToSleep_UI[i] = new OpSlider(foodToSleep[i], new Vector2(220, 450 - (pos++) * 30), 300)
                    {
                        max = foodMax[i].Value,
                        min = 0,
                    };
                    mainTab.AddItems( foodToSleep_UI[i]);
                    
                    
                    foodMax_UI[i] = new OpSlider(foodMax[i], new Vector2(220, 450 - pos * 30), 300)
                    {
                        max = 20,
                        min = 1,
                    };

                    mainTab.AddItems(foodMax_UI[i]);
                    // Every pair except the first starts hidden, because all pairs sit on the same
                    // rows.
                    foodMax_UI[i].Hide();
                    foodToSleep_UI[i].Hide();
                }

                foodMax_UI[i].OnValueChanged += FoodMax_UI_OnValueChanged;
            }
            // Set after the handler is attached and the sliders are built so the show and hide
            // pass runs for the default selection.
            slugcatList_UI.value = "White";

            
        }

        

        private void FoodMax_UI_OnValueChanged(UIconfig config, string value, string oldValue)
        {
            // Finds which slugcat changed by locating its configurable in foodMax, then caps that
            // slugcat's sleep slider at the new max. For example, moving max to 7 limits sleep to
            // 0..7.
            var index = foodMax.IndexOf(config.cfgEntry);
            if (foodToSleep_UI.Length > index && foodToSleep_UI[index] != null)
            {
                foodToSleep_UI[index].max = int.Parse(value);
            }
        }

        private void SlugcatList_UI_OnValueChanged(UIconfig config, string value, string oldValue)
        {
            // Turns the chosen name into its registered index, which matches the array positions
            // built in PostInit, then shows only that slugcat's pair and hides the others.
            var index = new SlugcatStats.Name(value).Index;
            for (int i = 0; i < foodMax.Length; i++)
            {
                if (i != index)
                {
                    foodMax_UI[i].Hide();
                    foodToSleep_UI[i].Hide();
                }
                else
                {
                    foodMax_UI[i].Show();
                    foodToSleep_UI[i].Show();
                }
            }
        }
    }
}
