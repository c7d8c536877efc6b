using System;
using UnityEngine;

/// <summary>
/// Holds the content of an editor readme panel: icon, title and linked sections.
/// </summary>
public class Readme : ScriptableObject
{
    /// <summary>
    /// An image to appear alongside the title
    /// </summary>
    public Texture2D icon;

    /// <summary>
    /// Bolded text at the top of the sections
    /// </summary>
    public String title;

    /// <summary>
    /// Sections of text to display on the panel, with heading and ability for links
    /// </summary>
    public Section[] sections;

    /// <summary>
    /// To see if this is updated based on the time
    /// </summary>
    public bool loadedLayout;

    /// <summary>
    /// A section to display with certain URL links
    /// </summary>
    [Serializable]
    public class Section
    {
        /// <summary>
        /// Each section has an optional heading, body and link; the link shows linkText and opens
        /// url.
        /// </summary>
        public String heading;
        public String text;
        public String linkText;
        public String url;
    }
}
