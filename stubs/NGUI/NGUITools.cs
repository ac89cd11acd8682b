// Stand-in for NGUI 2's NGUITools and NGUIMath helpers.
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    public static void DestroyImmediate(Object obj)
    {
        if (obj != null)
        {
            Object.DestroyImmediate(obj);
        }
    }

    // Removes the colour codes [rrggbb] and [-].
    public static string StripSymbols(string text)
    {
        return text == null ? null : Regex.Replace(text, @"\[([0-9a-fA-F]{6}|-)\]", "");
    }
}

public static class NGUIMath
{
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateRelativeWidgetBounds(trans, trans);
    }

    // Bounds of the active widgets under child in root's local space. A widget covers its
    // relativeSize around its origin, scaled and moved by each transform up to root.
    public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
    {
        var widgets = child.gameObject.GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0)
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }
        var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        var max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        foreach (var w in widgets)
        {
            Vector3 half = w.relativeSize * 0.5f;
            for (int i = 0; i < 2; i++)
            {
                var p = i == 0 ? -half : half;
                for (var t = w.transform; t != null && t != root; t = t.parent)
                {
                    p = t.localPosition + Vector3.Scale(t.localScale, p);
                }
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }
}
