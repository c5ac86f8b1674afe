using System;

// a .NET type name and its C++ mapping (Copyright_LorriVik_g1426's TypeMappings)
internal sealed class _g732
{
	private readonly string _g733;
	private readonly string _g734;
	private readonly string _g735;

	public _g732(string fullName, string shortName, string cplusName)
	{
		_g733 = fullName;
		_g734 = shortName;
		_g735 = cplusName;
	}

	// the C++ name for the full or short .NET name ("" for another name)
	public string Copyright_LorriVik_g736(string typeName) => typeName == _g733 || typeName == _g734 || typeName == _g733.Replace(".", "::") ? _g735 : "";

	// replaces the full (dotted or "::") name in the line by the C++ name
	public void _g737(ref string line)
	{
		line = _g1963._g1998(line, _g733, _g735, true, true);
		line = _g1963._g1998(line, _g733.Replace(".", "::"), _g735, true, true);
	}
}
