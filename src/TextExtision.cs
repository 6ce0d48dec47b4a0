/*
 * On start, pushes the inspector-set text and color into this object's UILabel, along with a font
 * loaded from Resources.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object=UnityEngine.Object;

public class TextExtision : MonoBehaviour
{
    [TextArea]
    public string Chinese;
    public Color color = new Color(1, 1, 1);
    // Use this for initialization
    void Start()
    {
        // Needs a UILabel on the same GameObject, or GetComponent returns null.
        GetComponent<UILabel>().trueTypeFont = Resources.Load<Font>("ARIAL");
        GetComponent<UILabel>().text = Chinese;
        GetComponent<UILabel>().color = color;
    }
}
