/*
 * Marker property attribute that AttributeUsage limits to methods. It holds no data.
 */
using UnityEngine;
using System;

[AttributeUsage(System.AttributeTargets.Method)]
public class InspectorButton : PropertyAttribute { }
