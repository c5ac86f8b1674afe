/// <summary>
/// Appends a marker after every match of each listed name, and after every match of the text
/// following that name's last dot; RemoveBypassMarkers strips all markers afterwards.
/// </summary>
public static class ConversionBypass {
    private const string BypassMarker = "_tangible_bypass_conversion";
    public static void InsertBypassMarkers(ref string code) {
        foreach (string name in _g2217.Copyright_LorriVik_g2301) {
            int index = -1;
            while ((index = _g1963._g2005(code, name, index + 1, true)) > -1) {
                code = code.Insert(index + name.Length, BypassMarker);
            }
            int dotIndex = name.LastIndexOf('.');
            if (dotIndex > -1) {
                // For "A.B.C" this is "C", which also matches inside "A.B.C" itself, so that spot
                // can carry two markers.
                string lastSegment = name.Substring(dotIndex + 1);
                int segmentIndex = -1;
                while ((segmentIndex = _g1963._g2005(code, lastSegment, segmentIndex + 1, true)) > -1) {
                    code = code.Insert(segmentIndex + lastSegment.Length, BypassMarker);
                }
            }
        }
    }
    public static void RemoveBypassMarkers(ref string code) {
        // Replace removes every copy, including repeated markers.
        code = code.Replace(BypassMarker, "");
    }
}
