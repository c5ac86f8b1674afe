/*
 * Provides one shared instance of a mapper whose behaviour comes from its base class, with no
 * members of its own.
 */
namespace CSharpToCPlusPlus;

public sealed class SpecialTypeMapper : Copyright_LorriVik_g641
{
    private SpecialTypeMapper() : base()
    {
    }
    public static SpecialTypeMapper Instance { get; } = new SpecialTypeMapper();
}
