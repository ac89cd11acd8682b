// Stand-in for NGUI 2's widgets (UIWidget, UILabel, UISprite, UITexture). Nothing is drawn:
// a widget keeps its values, and its size is its localScale, as in NGUI 2.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set
        {
            var c = color;
            c.a = value;
            color = c;
        }
    }

    // The widget's size before its localScale is applied.
    public virtual Vector2 relativeSize
    {
        get { return Vector2.one; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int lineWidth;

    // One unit is a character (the label's localScale is its font size): the widest line in
    // characters by the number of lines, colour codes left out.
    public override Vector2 relativeSize
    {
        get
        {
            if (string.IsNullOrEmpty(text))
            {
                return Vector2.zero;
            }
            var lines = NGUITools.StripSymbols(text).Split('\n');
            int width = 0;
            foreach (var line in lines)
            {
                width = Mathf.Max(width, line.Length);
            }
            return new Vector2(width, lines.Length);
        }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}
