
using System.Collections.Generic;

// Counts the braces of one kind of region (a type, a namespace); Reset starts a nested region at depth zero, Clear goes back to the enclosing one.
public sealed class BraceCounter
{
    private readonly Stack<int> enclosingDepths = new Stack<int>();
    private int depth;

    public int Depth => depth;

    public void Reset()
    {
        enclosingDepths.Push(depth);
        depth = 0;
    }

    public void Clear()
    {
        // With no enclosing region saved, Clear falls back to zero instead of popping an empty
        // stack.
        depth = enclosingDepths.Count > 0 ? enclosingDepths.Pop() : 0;
    }

    public void Open()
    {
        depth++;
    }

    public void Close()
    {
        // Close has no floor, so more closes than opens leave the depth below zero.
        depth--;
    }

    /// <summary>
    /// These are numbered aliases of the four operations above and behave the same.
    /// </summary>
    public void _g1342() => Reset();
    public void _g1343() => Clear();
    public void _g1344() => Open();
    public void _g1345() => Close();
}
