using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A box of a match: its place in the matched tree and its colour.
/// </summary>
public class Box : MonoBehaviour
{
    public int connect;
    public Box parent;
    public List<Box> childs = new List<Box>();
    public Color Color;
}
