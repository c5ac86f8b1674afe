/*
 * Describes a class-like definition and, on top of the base record, collects converted property
 * text, getter and setter flags, type names taken from declarations, and whether the source
 * contains lock(this). Type names are exposed only for undefined or .NET struct kinds.
 */
using System.Collections.Generic;

internal sealed class ClassDefinitionInfo : DefinitionBase
{
	public bool UsesLockThis { get; private set; }

	private readonly List<string> _convertedProperties = new List<string>();
	private readonly bool _discardReturn;
	private bool _hasGetter;
	private bool _hasSetter;
	private List<string> _typeNames;
	public ClassDefinitionInfo(string name, string text, DefinitionKind kind,
		bool discardReturn,
		IReadOnlyList<string> lines) :
		base(name, text, kind, lines)
	{
		_discardReturn = discardReturn;
	}

	public void SetAccessors(bool hasGetter, bool hasSetter)
	{
		_hasGetter = hasGetter;
		_hasSetter = hasSetter;
	}

	public bool HasGetter { get { return _hasGetter; } }

	public bool HasSetter { get { return _hasSetter; } }

	public void AddProperty(string line)
	{
		// Whitespace is removed first so that "{ get; }" in any spacing matches "{get;}" and marks
		// the property as getter-only.
		bool getterOnly = WordSearch.IndexOf(StringUtil.RemoveWhitespace(line), "{get;}", 0, true) > -1;
		_convertedProperties.Add(CSharpToCPlusPlusConvert.Instance.ConvertProperty(line, getterOnly));
	}

	public IReadOnlyList<string> ConvertedProperties { get { return _convertedProperties; } }

	public void ClearProperties()
	{
		_convertedProperties.Clear();
	}

	/// <summary>
	/// Returns null for every other kind, and also returns null until AddTypeName has added at
	/// least one name.
	/// </summary>
	public IReadOnlyList<string> TypeNames
	{
		get
		{
			if (Kind == DefinitionKind.Undefined || Kind == DefinitionKind.DotNetStructType)
				return _typeNames;

			return null;
		}
	}

	public void AddTypeName(string declaration)
	{
		int cs = DeclarationParser.FindNameEnd(declaration);
		if (cs > -1)
		{
			int raw = WordSearch.IndexOfKeyword(declaration, Keywords.Declaration, 0, true);

			if (raw > -1)
			{
				// The type name is the text from the end of the declaration keyword up to the name
				// end, trimmed and with any namespace removed.
				int length = raw + Keywords.Declaration.Length;

				string mt = declaration.Substring(length, cs - length).Trim();
				if (NamespaceHelper.HasNamespace(mt))
					mt = NameHelper.StripNamespace(mt);

				if (_typeNames == null)
					_typeNames = new List<string>();

				_typeNames.Add(mt);
			}
		}
	}

	/// <summary>
	/// Only ever sets UsesLockThis to true; a later call that finds no match leaves an earlier true
	/// in place.
	/// </summary>
	public void DetectLockThis(List<string> lines, int startLine)
	{
		if (LineSearch.ContainsAny((IReadOnlyList<string>)lines,
			new List<string> { "lock(this)", "lock (this)" }, startLine, true, false, out _, false))
			UsesLockThis = true;
	}
}
