namespace CSharpToCPlusPlus;

// a type mapping that the options can switch on, and that a file can override
public abstract class Copyright_LorriVik_g641
{
    protected Copyright_LorriVik_g641()
    {
    }

    public bool _g644 { get; set; }  // overridden for the current file
    public bool _g649 { get; set; }  // switched on in the options
}
