/// <summary>
/// Rewrites the access modifier on one source line, passed by reference, using StatementSupport to
/// detect or read the modifier and _g1963 replacements to swap words held in _g517.
/// AdjustAccessModifier only adds a modifier to lines without one when isClass is set.
/// RemoveOrAdjustAccessModifier strips the modifier from type declarations and reports through
/// isInternal whether the type ends up internal.
/// </summary>
internal static class AccessModifierConverter
{
	public static void AdjustAccessModifier(ref string line, bool isClass)
	{
		if (StatementSupport.HasAccessModifier(line)) // if there is an access modifier
		{
			if (_g1963._g2005(line, _g517._g553 + " " + _g517._g265, 0, true) > -1)
			{
				ConversionCommentWriter._g1742(ConversionNote.PrivateProtectedAccess);
				line = _g1963._g1998(line, _g517._g553 + " " + _g517._g265, _g517._g265, false, true);
			}
			else
			{
				// The pair replacement has to run before the single-word one below; reversed, the
				// _g544 inside the pair would already have become _g554 and the pair would no
				// longer match.
				line = _g1963._g1998(line, _g517._g265 + " " + _g517._g544, _g517._g265, false, true);
				line = _g1963._g1998(line, _g517._g544, _g517._g554, false, true);
			}
		}
		else if (isClass)
		{
			line = _g1963._g1974(line) + _g517._g553 + " " + line.TrimStart();
		}
	}

	public static void RemoveOrAdjustAccessModifier(ref string line, bool isTypeDeclaration, out bool isInternal)
	{
		isInternal = false;

		string accessModifier = StatementSupport.GetAccessModifier(line);

		if (isTypeDeclaration)
		{
			if (accessModifier.Length > 0)
			{
				line = _g1963._g1998(line, accessModifier + " ", "", false, true);
				if (accessModifier == "internal")
				{
					isInternal = true;
				}
			}
			else // if none found, the C# default for a type is internal
			{
				isInternal = true;
			}
		}
		else // a member function or field
		{
			if (accessModifier.Length > 0)
			{
				line = _g1963._g1998(line, _g517._g265 + " " + _g517._g544, _g517._g265, false, true);
				line = _g1963._g1998(line, _g517._g553 + " " + _g517._g265, _g517._g265, false, true);
				line = _g1963._g1998(line, _g517._g544, _g517._g554, false, true);
			}
			else
			{
				line = _g1963._g1974(line) + _g517._g553 + " " + line.TrimStart();
			}
		}

	}
}
