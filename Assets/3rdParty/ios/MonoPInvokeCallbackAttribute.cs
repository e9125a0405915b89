/*
 * Marker attribute whose constructor takes a Type and stores nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(Type type) { }

}
