using System;
using UnityEngine;

// The main Readme component. Keep track of available sections.
public class Readme : ScriptableObject
{
    /// <summary>
    /// Stores the readme's icon, title, sections and a layout flag.
    /// </summary>
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    // A section of text located after an icon.
    [Serializable]
    public class Section
    {
        /// <summary>
        /// The url sits beside linkText, which is the label shown for it.
        /// </summary>
        public string heading;
        public string text;
        public string linkText;
        public string url;
    }
}
