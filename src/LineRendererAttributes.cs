/*
 * Sets up the material for a LineRenderer on the same object and keeps a point list and count that
 * other code reads and writes. If no material is assigned, a red Sprites/Default material is
 * created. SetRandomColor recolours whichever material is in use.
 */
using UnityEngine;
using System.Collections.Generic;

public class LineRendererAttributes : MonoBehaviour
{
    int numberOfPoints;
    List<Vector3> points;
    public Material material;
    public Color[] colors;

    void Start()
    {
        if (material == null)
        {
            material = new Material(Shader.Find("Sprites/Default"));
            material.color = Color.red;
           
        }
        GetComponent<LineRenderer>().material = material;
        // Points stays null until Start runs unless set from outside; points set before Start are kept.
        if (points == null)
            points = new List<Vector3>();
    }
    public void SetRandomColor()
    {
        // Returns silently when no colours exist or Start has not yet supplied a material. The
        // exclusive upper bound lets any index be picked.
        if (colors == null || colors.Length == 0) return;
        if (material == null) return;
       
        material.color = colors[Random.Range(0, colors.Length)];
    }

    /// <summary>
    /// Stored apart from Points and never synced with Points.Count.
    /// </summary>
    public int NumberOfPoints
    {
        get
        {
            return numberOfPoints;
        }
        set
        {
            numberOfPoints = value;
        }
    }

    public List<Vector3> Points
    {
        get
        {
            return points;
        }
        set
        {
            points = value;
        }
    }
}
