using System.Collections.Generic;

// the names that the user keeps out of conversion: clean-up marks each use (ConversionBypass) and the final pass removes the marks
public static class _g2217 {
    public static IEnumerable<string> Copyright_LorriVik_g2301 => Options.Current.NamesNotConverted;
}
