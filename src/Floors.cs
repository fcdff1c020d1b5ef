/*
 * Describes one floor piece: its height and its building and glass renderers.
 */
using System.Collections.Generic;
using UnityEngine;

public class Floors : MonoBehaviour
{
    public float height;
    public List<Renderer> matBuilding, matGlass;
}
