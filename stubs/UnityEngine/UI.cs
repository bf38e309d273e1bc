// Stand-in for the Unity engine's UI: texts, images, buttons and sliders, with no drawing.
using System;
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

    public class Button : Behaviour
    {
        public readonly List<Action> onClick = new List<Action>();

        /// <summary>A click does nothing while the button is disabled or its object hidden.</summary>
        public void Click()
        {
            if (enabled && gameObject.activeInHierarchy)
                foreach (var listener in onClick) listener();
        }
    }

    public class Slider : Behaviour
    {
        float current;
        public readonly List<Action<float>> onValueChanged = new List<Action<float>>();

        public float value
        {
            get => current;
            set
            {
                if (value == current) return;
                current = value;
                foreach (var listener in onValueChanged) listener(value);
            }
        }
    }
}
