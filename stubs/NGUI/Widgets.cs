// Stands in for NGUI's widgets, panel and atlas: the values the scripts set and read; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public int depth;
    public int width = 100;

    public float alpha { get => color.a; set => color.a = value; }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
    public Color effectColor = Color.black;
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = "";
}

public class UIPanel : MonoBehaviour
{
    /// <summary>
    /// A plain unclamped field here; NGUI's UIPanel clamps alpha to 0..1.
    /// </summary>
    public float alpha = 1f;
}

public class UISpriteData
{
    public string name;
}

public class UIAtlas : MonoBehaviour
{
    public List<string> spriteNames = new List<string>();

    public UISpriteData GetSprite(string name) =>
        spriteNames.Contains(name) ? new UISpriteData { name = name } : null;
}
