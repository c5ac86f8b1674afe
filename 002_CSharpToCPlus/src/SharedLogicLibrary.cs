/*
 * Defines two string holders: one fixed pair set at construction, and one name and value with a
 * list of items added afterward.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;

public class ClassReturn
{
    public string First { get; }
    public string Second { get; }

    public ClassReturn(string first, string second)
    {
        First = first;
        Second = second;
    }
}

public class ClassWithArray
{
    public string Name { get; }
    public string Value { get; }
    /// <summary>
    /// The list itself can't be replaced, but callers can still add or remove its items.
    /// </summary>
    public List<string> Items { get; } = new List<string>();

    public ClassWithArray(string name, string value)
    {
        Name = name;
        Value = value;
    }
}
