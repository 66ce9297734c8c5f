/*
 * ScriptableObject data for a readme: an icon, a title, a loadedLayout flag and sections holding
 * heading, text and link fields.
 */
using System;
using UnityEngine;

public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    [Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
}
