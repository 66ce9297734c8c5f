// Part of the engine stand-in: UI components hold their values; the host calls UI handlers directly.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Slider : Selectable
    {
        float min, max = 1f, v;
        public float minValue { get => min; set { min = value; this.value = v; } }
        public float maxValue { get => max; set { max = value; this.value = v; } }
        // Kept within [minValue, maxValue].
        public float value { get => v; set => v = value < min ? min : value > max ? max : value; }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        /// <summary>
        /// A plain field in this stub: unlike Unity's Dropdown, setting it neither clamps to the
        /// options nor raises onValueChanged.
        /// </summary>
        public int value;
        public List<OptionData> options = new List<OptionData>();

        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> names) => options.AddRange(names.ConvertAll(n => new OptionData(n)));
    }
}
