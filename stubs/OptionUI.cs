// Stand-in for the game's option UI: option interfaces, their saved config entries and the
// option elements, only as far as the plug-in and its host call them.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Menu.Remix.MixedUI;
using UnityEngine;

public class OptionInterface
{
    public OptionConfig config = new OptionConfig();
    public OpTab[] Tabs;

    public virtual void Initialize() { }

    /// <summary>
    /// Returns the text unchanged in this stub, while the game's Translate looks it up in the
    /// current language.
    /// </summary>
    public static string Translate(string text) => text;
}

public static class MachineConnector
{
    public static Dictionary<string, OptionInterface> registeredOIs = new Dictionary<string, OptionInterface>();

    public static void SetRegisteredOI(string id, OptionInterface oi)
    {
        oi.config.modId = id;
        registeredOIs[id] = oi;
    }
}

public class OptionConfig
{
    internal string modId;
    private readonly List<ConfigurableBase> entries = new List<ConfigurableBase>();

    private string FilePath => Path.Combine("ModConfigs", modId + ".txt");

    public Configurable<T> Bind<T>(string key, T defaultValue)
    {
        var entry = new Configurable<T>(key, defaultValue);
        entries.Add(entry);
        return entry;
    }

    private void Save()
    {
        Directory.CreateDirectory("ModConfigs");
        File.WriteAllLines(FilePath, entries.Select(e => e.key + " = " + e.BoxedValue));
    }

    private void Reload()
    {
        if (!File.Exists(FilePath)) return;
        foreach (var line in File.ReadAllLines(FilePath))
        {
            var pair = line.Split(" = ", 2);
            var entry = entries.Find(e => e.key == pair[0]);
            if (entry != null && pair.Length == 2) entry.BoxedValue = pair[1];
        }
    }
}

public abstract class ConfigurableBase
{
    public string key;
    public abstract object BoxedValue { get; set; }
}

public class Configurable<T> : ConfigurableBase
{
    public T Value;

    public Configurable(string key, T defaultValue)
    {
        this.key = key;
        Value = defaultValue;
    }

    public override object BoxedValue
    {
        get => Value;
        set => Value = value is string text ? Menu.Remix.ValueConverter.ConvertToValue<T>(text) : (T)value;
    }
}

namespace Menu.Remix
{
    public static class ValueConverter
    {
        public static T ConvertToValue<T>(string value) => (T)System.Convert.ChangeType(value, typeof(T));
    }

    public class MenuTabWrapper
    {
        public List<UIelement> items = new List<UIelement>();
    }

    public class UIelementWrapper
    {
        public UIelementWrapper(MenuTabWrapper tabWrapper, UIelement element) => tabWrapper.items.Add(element);
    }
}

namespace Menu.Remix.MixedUI
{
    public class UIelement
    {
        public bool IsHidden;
        public void Hide() => IsHidden = true;
        public void Show() => IsHidden = false;
    }

    public class OpLabel : UIelement
    {
        public string text;
        public FLabelAlignment alignment;

        /// <summary>
        /// Position and bigText are ignored here; the game's OpLabel places the label there and
        /// picks the larger font when bigText is true.
        /// </summary>
        public OpLabel(float posX, float posY, string text, bool bigText = false) => this.text = text;

        public OpLabel(Vector2 pos, Vector2 size, string text, FLabelAlignment alignment)
        {
            this.text = text;
            this.alignment = alignment;
        }
    }

    public class UIconfig : UIelement
    {
        public delegate void OnValueChangeHandler(UIconfig config, string value, string oldValue);
        public event OnValueChangeHandler OnValueChanged;
        public ConfigurableBase cfgEntry;
        private string current;

        public UIconfig(ConfigurableBase cfgEntry)
        {
            this.cfgEntry = cfgEntry;
            current = cfgEntry.BoxedValue.ToString();
        }

        public string value
        {
            get => current;
            set
            {
                var old = current;
                current = value;
                if (old != value) OnValueChanged?.Invoke(this, value, old);
            }
        }
    }

    public class OpSlider : UIconfig
    {
        public int min, max;
        /// <summary>
        /// Position and length are ignored here, while the game's OpSlider places and sizes itself
        /// by them.
        /// </summary>
        public OpSlider(Configurable<int> config, Vector2 pos, int length) : base(config) { }
    }

    public class OpComboBox : UIconfig
    {
        public string[] items;
        public OpComboBox(Configurable<string> config, Vector2 pos, float width, string[] items) : base(config) => this.items = items;
    }

    public class OpTab
    {
        public List<UIelement> items = new List<UIelement>();
        public OpTab(OptionInterface owner, string name) { }
        public void AddItems(params UIelement[] elements) => items.AddRange(elements);
    }
}
