// Stand-in for NGUI 2's layout parts: UIPanel, UITable, UIGrid, SpringPanel.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    // Centre x, y and size x, y of the clipped area, in the panel's space.
    public Vector4 clipRange;
}

public class UITable : MonoBehaviour
{
    public int columns;
    public bool repositionNow;

    private void Start()
    {
        Reposition();
    }

    private void LateUpdate()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    // Lays the active children out left to right, `columns` to a row (all in one row when 0),
    // rows downwards; each column is as wide and each row as tall as its largest child's bounds.
    public void Reposition()
    {
        var children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            var t = transform.GetChild(i);
            if (t.gameObject.activeSelf)
            {
                children.Add(t);
            }
        }
        if (children.Count == 0)
        {
            return;
        }
        int cols = columns > 0 ? columns : children.Count;
        var mins = new Vector3[children.Count];
        var maxs = new Vector3[children.Count];
        var widths = new float[cols];
        var heights = new float[(children.Count + cols - 1) / cols];
        for (int i = 0; i < children.Count; i++)
        {
            var b = NGUIMath.CalculateRelativeWidgetBounds(transform, children[i]);
            mins[i] = b.min - children[i].localPosition;
            maxs[i] = b.max - children[i].localPosition;
            widths[i % cols] = Mathf.Max(widths[i % cols], b.size.x);
            heights[i / cols] = Mathf.Max(heights[i / cols], b.size.y);
        }
        float y = 0f;
        for (int row = 0; row < heights.Length; row++)
        {
            float x = 0f;
            for (int col = 0; col < cols && row * cols + col < children.Count; col++)
            {
                int i = row * cols + col;
                children[i].localPosition = new Vector3(x - mins[i].x, -y - maxs[i].y, children[i].localPosition.z);
                x += widths[col];
            }
            y += heights[row];
        }
    }
}

public class UIGrid : MonoBehaviour
{
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    private void Start()
    {
        Reposition();
    }

    // Puts the active children in cells, maxPerLine to a row (all in one row when 0).
    public void Reposition()
    {
        int x = 0;
        int y = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            var t = transform.GetChild(i);
            if (!t.gameObject.activeSelf)
            {
                continue;
            }
            t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                y++;
            }
        }
    }
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    // Moves the panel a share of the way each frame, shifting its clip range the other way so
    // the clipped area stays in place, and stops at the target.
    private void Update()
    {
        var before = transform.localPosition;
        var after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;
        var panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            var cr = panel.clipRange;
            cr.x -= after.x - before.x;
            cr.y -= after.y - before.y;
            panel.clipRange = cr;
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        var sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}
