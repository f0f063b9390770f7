// Stand-in for NGUI (Tasharen's UI kit for Unity): widgets with their anchors, sprites from an atlas, labels, buttons
// that run onClick when enabled (an exception a handler throws is reported, as Unity logs it), the popup list and the
// localization languages. No layout and no drawing.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
    }

    public AnchorPoint leftAnchor = new AnchorPoint(), rightAnchor = new AnchorPoint(), topAnchor = new AnchorPoint(), bottomAnchor = new AnchorPoint();
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    /// <summary>
    /// These are empty here. NGUI's versions recompute the widget's rect from its anchors, so
    /// nothing moves in this stub.
    /// </summary>
    public void ResetAnchors() { }
    public void ResetAndUpdateAnchors() { }
}

public class UIWidget : UIRect
{
    public int width = 100, height = 100;
    public Color color = Color.white;
    public Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UISpriteData
{
    public string name;
    public int width, height;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
    public UISpriteData GetSprite(string name) { return spriteList.FirstOrDefault(s => s.name == name); }
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
    public UIAtlas atlas;
    public UISpriteData GetAtlasSprite() { return atlas == null ? null : atlas.GetSprite(spriteName); }
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    public string text = string.Empty;
    public int fontSize = 16, spacingX;
    public Overflow overflowMethod;
    public Font trueTypeFont;
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720, minimumHeight = 320;
    /// <summary>
    /// Here only these two fields decide the height, while NGUI's UIRoot also uses its scaling
    /// style and the screen height.
    /// </summary>
    public int activeHeight { get { return Mathf.Max(manualHeight, minimumHeight); } }
}

public class UIButton : MonoBehaviour
{
    public string normalSprite, pressedSprite, hoverSprite, disabledSprite;
    /// <summary>
    /// This is a plain field here. In NGUI, setting isEnabled also turns the button's collider and
    /// state on or off.
    /// </summary>
    public bool isEnabled = true;
    public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    private string selected;

    public string value
    {
        get { return selected; }
        set
        {
            selected = value;
            UIPopupList previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }
}

public class TweenScale : MonoBehaviour { }

public class EventDelegate
{
    public delegate void Callback();
    private readonly Callback callback;

    public EventDelegate(Callback callback) { this.callback = callback; }

    public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate(callback)); }

    public static void Execute(List<EventDelegate> list)
    {
        try
        {
            foreach (EventDelegate d in list.ToList()) d.callback();
        }
        catch (System.Exception e) { Engine.Fault(e); }
    }
}

public static class NGUITools
{
    /// <summary>A one-shot sound: there is no sound here.</summary>
    public static void PlaySound(AudioClip clip) { }
}

/// <summary>The languages are the header row, after KEY, of the game's Resources/Localization.csv.</summary>
public static class Localization
{
    private static string[] languages;
    private static string currentLanguage;

    public static string[] knownLanguages
    {
        get
        {
            if (languages == null)
            {
                string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", "Localization.csv");
                languages = File.Exists(file) ? File.ReadLines(file).First().Split(',').Skip(1).Select(s => s.Trim()).ToArray() : new string[0];
            }
            return languages;
        }
    }

    public static string language
    {
        get { return currentLanguage ?? knownLanguages.FirstOrDefault(); }
        set { if (knownLanguages.Contains(value)) currentLanguage = value; }
    }
}
