// Stand-in for the Unity engine, not the engine: UI elements hold their values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Dropdown : Behaviour
    {
        public class OptionData
        {
            public string text;
        }

        public int value;
        public List<OptionData> options = new List<OptionData>();

        public void ClearOptions() => options.Clear();

        public void AddOptions(List<string> texts)
        {
            foreach (string text in texts)
            {
                options.Add(new OptionData { text = text });
            }
        }

        /// <summary>Nothing is drawn, so there is no caption to redraw.</summary>
        public void RefreshShownValue() { }
    }
}
