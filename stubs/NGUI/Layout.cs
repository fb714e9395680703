// Stands in for NGUI's UIGrid and UICenterOnChild: a row of children and which of them is centred.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;

    // Lays the active children left to right; the pivot's column puts the row's left end, middle or right end at 0.
    public void Reposition()
    {
        var cells = new List<Transform>();
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf) cells.Add(child);
        float left = -(cells.Count - 1) * cellWidth * ((int)pivot % 3) * 0.5f;
        for (int i = 0; i < cells.Count; i++)
        {
            var p = cells[i].localPosition;
            p.x = left + i * cellWidth;
            cells[i].localPosition = p;
        }
        var center = GetComponent<UICenterOnChild>();
        if (center != null && center.centeredObject == null) center.CenterOnFirst();
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;
    public GameObject centeredObject { get; private set; }

    void OnEnable()
    {
        if (centeredObject == null) CenterOnFirst();
    }

    internal void CenterOnFirst()
    {
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf) { CenterOn(child); return; }
    }

    public void CenterOn(Transform target)
    {
        centeredObject = target.gameObject;
        onCenter?.Invoke(centeredObject);
    }
}
