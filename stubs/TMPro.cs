// TextMesh Pro için sade bir yedek (stand-in): src/ ve örneğin çağırdığı üyeler, çizim yapmaz.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : Behaviour
    {
        public string text = "";

        /// <summary>
        /// Nothing in this stub raises onEndEdit or any event when text changes, unlike TextMesh
        /// Pro's input field, which raises onEndEdit itself when editing ends.
        /// </summary>
        public UnityEvent<string> onEndEdit { get; } = new UnityEvent<string>();
    }

    // -1 seçim yok demektir (yer tutucu gösterilir)
    public class TMP_Dropdown : Behaviour
    {
        readonly List<string> options = new List<string>();
        int current;

        public TMP_Text captionText;

        public UnityEvent<int> onValueChanged { get; } = new UnityEvent<int>();

        public int value
        {
            get => current;
            set
            {
                int previous = current;
                SetValueWithoutNotify(value);
                if (current != previous) onValueChanged.Invoke(current);
            }
        }

        public void SetValueWithoutNotify(int input)
        {
            current = Math.Clamp(input, -1, options.Count - 1);
            RefreshShownValue();
        }

        public void ClearOptions() => options.Clear();

        public void AddOptions(List<string> options) => this.options.AddRange(options);

        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = current >= 0 && current < options.Count ? options[current] : "";
        }
    }
}
