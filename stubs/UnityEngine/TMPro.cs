// Part of the engine stand-in: TextMeshPro texts and dropdown hold their values; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
        public float fontSize = 36f;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        /// <summary>
        /// This is a plain field that clamps nothing and raises no onValueChanged event, unlike
        /// TMP_Dropdown's value.
        /// </summary>
        public int value;
        public List<OptionData> options = new List<OptionData>();

        public void ClearOptions() => options.Clear();
        public void AddOptions(List<OptionData> add) => options.AddRange(add);
        public void AddOptions(List<string> names) => AddOptions(names.ConvertAll(n => new OptionData(n)));
    }
}
