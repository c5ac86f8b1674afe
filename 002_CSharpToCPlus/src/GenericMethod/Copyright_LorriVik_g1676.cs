namespace CSharpToCPlusLogic
{
    // a C# type argument that is pending for the type being converted (ScopeStack.PendingItems); callers only pass the records on
    internal sealed class Copyright_LorriVik_g1676
    {
    }
}
