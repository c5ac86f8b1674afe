using System;
using System.Collections.Generic;

// Reads member-access expressions: splits 'a.b.C(...)' and gives the type of the qualifier 'a.b'.
internal static class _g1645
{
   // Does the call of 'keyword(...)' at index fit the signature? Gives the called name and the call's extent.
   internal static bool _g1652(string line, string keyword, int index, out string typeName, out int startIndex, out int endIndex, bool isDeclaration,
      _g360 signature, IReadOnlyList<ConvertedParameter> parameters, bool checkArgumentTypes, bool allowGeneric)
   {
      typeName = "";
      startIndex = index;
      endIndex = -1;
      // Outside the line, or with no keyword at index, the call fails with typeName empty and
      // endIndex -1.
      if (index < 0 || index >= line.Length || !_g1963._g1979(line, index, keyword, false, true))
      {
         return false;
      }
      int position = index + keyword.Length;
      while (position < line.Length && line[position] == ' ')
      {
         position++;
      }
      if (position < line.Length && line[position] == '<')
      {
         // Explicit type arguments such as "Get<int>(" are stepped over; an unclosed '<' fails.
         int closeAngle = _g304._g327(line, position);
         if (closeAngle == -1)
         {
            return false;
         }
         position = closeAngle + 1;
      }
      if (position >= line.Length || line[position] != '(')
      {
         return false;
      }
      int closeParen = _g304._g309(line, position);
      if (closeParen == -1)
      {
         return false;
      }
      // typeName is the trimmed text from index up to '(', generic arguments included: "Get<int>"
      // for "Get<int>(x)".
      typeName = line.Substring(index, position - index).Trim();
      endIndex = closeParen;
      // A declaration only needs this shape; its parameter list is not matched against the
      // signature.
      if (isDeclaration)
      {
         return true;
      }
      string argumentText = _g304.Copyright_LorriVik_g306(line, position, closeParen);
      // Empty parentheses give no arguments rather than one empty argument.
      List<string> arguments = argumentText.Trim().Length == 0 ? new List<string>() : _g1963._g1999(argumentText, ',', false);
      // Too few arguments always fails, too many only when there is no params array: with
      // MinArguments 1 and MaxArguments 2, three arguments fail unless HasParamsArray is set.
      if (arguments.Count < signature.MinArguments || (!signature.HasParamsArray && arguments.Count > signature.MaxArguments))
      {
         return false;
      }
      // Argument types are compared only when asked for and when parameters are given.
      return !checkArgumentTypes || parameters == null || !MethodGroupParameters.HasArgumentMismatch(arguments, signature, parameters);
   }

   // The operand that ends before the member access at index ('list' in 'list.GetRange(...)').
   internal static string _g1655(string line, int index)
   {
      // The index is clamped into the line before searching backwards; a dot at 0, or none, gives
      // an empty operand.
      int dot = line.LastIndexOf('.', Math.Min(Math.Max(index, 0), line.Length - 1));
      return dot > 0 ? Copyright_LorriVik_g2121._g2184(line, dot, OperandBoundary.None).Trim() : "";
   }

   // The type of a qualifier: a type name itself (isTypeName) or the type of a variable or expression.
   internal static NodeInfo Copyright_LorriVik_g1656(string qualifier, out bool isTypeName, bool convertedNames)
   {
      isTypeName = false;
      // "->" and "::" are turned into '.' so C++ and C# qualifiers are looked up alike.
      qualifier = qualifier.Trim().Replace("->", ".").Replace("::", ".");
      if (qualifier.Length == 0)
      {
         return null;
      }
      Copyright_LorriVik_g2121._g2163(qualifier, out string name, out string genericPart, out string arraySuffix);
      int genericCount = genericPart.Length > 0 ? _g1512.Copyright_LorriVik_g1521(genericPart) : 0;
      // A name without an array suffix that _g2569._g2570.IsReferenceType accepts for its generic
      // count is a type name, as in a static access.
      if (arraySuffix.Length == 0 && _g2569._g2570.IsReferenceType(name, genericCount, out string fullName))
      {
         isTypeName = true;
         return new NodeInfo(fullName, fullName, genericPart, "", true, false, false, true, null, true, genericCount > 0);
      }
      // Otherwise the qualifier is looked up as a variable or expression, and its type is widened
      // to the full name when IsReferenceType knows it.
      if (_g2357._g133(qualifier, out string typeName, out string typeGenericPart, out string typeArraySuffix, convertedNames, true))
      {
         int typeGenericCount = typeGenericPart.Length > 0 ? _g1512.Copyright_LorriVik_g1521(typeGenericPart) : 0;
         string resolvedName = _g2569._g2570.IsReferenceType(typeName, typeGenericCount, out string resolvedFullName) ? resolvedFullName : typeName;
         return new NodeInfo(resolvedName, resolvedName, typeGenericPart, typeArraySuffix, false, false, false, false, null, false, typeGenericCount > 0);
      }
      return null;
   }

   // Splits a member access: 'a.b.C(x)' gives qualifier 'a.b' and member 'C'; a trailing call or index is a suffix.
   internal static void _g1667(ref string expression, out string memberName, out string qualifier, out bool isMemberAccess, out bool hasSuffix)
   {
      memberName = "";
      qualifier = "";
      isMemberAccess = false;
      hasSuffix = false;
      string text = expression.Trim().Replace("->", ".").Replace("::", ".");
      while (text.EndsWith(')') || text.EndsWith(']'))
      {
         // Trailing call and index groups are removed from the right: "a.b.C(x)[0]" becomes
         // "a.b.C"; an opening bracket at 0 or not found stops the loop and keeps the rest.
         int open = FindOpening(text, text.Length - 1);
         if (open <= 0)
         {
            break;
         }
         text = text.Substring(0, open).TrimEnd();
         hasSuffix = true;
      }
      int dot = -1;
      int depth = 0;
      // Scanning right to left with a depth count finds the last dot outside brackets and angle
      // brackets: "a.List<b.C>" splits before "List".
      for (int i = text.Length - 1; i >= 0; i--)
      {
         char c = text[i];
         if (c == ')' || c == ']' || c == '>')
         {
            depth++;
         }
         else if (c == '(' || c == '[' || c == '<')
         {
            depth--;
         }
         else if (c == '.' && depth == 0)
         {
            dot = i;
            break;
         }
      }
      // The expression is handed back without its suffixes, even when there is no member access.
      expression = text;
      // A dot at 0 or at the very end gives no split, and qualifier and member stay empty.
      if (dot <= 0 || dot == text.Length - 1)
      {
         return;
      }
      qualifier = text.Substring(0, dot).Trim();
      memberName = text.Substring(dot + 1).Trim();
      isMemberAccess = _g1530._g1535(memberName);
   }

   private static int FindOpening(string text, int closeIndex)
   {
      // Only the same bracket kind is counted while walking left; -1 when it never balances.
      char close = text[closeIndex];
      char open = close == ')' ? '(' : '[';
      int depth = 0;
      for (int i = closeIndex; i >= 0; i--)
      {
         if (text[i] == close)
         {
            depth++;
         }
         else if (text[i] == open && --depth == 0)
         {
            return i;
         }
      }
      return -1;
   }
}

// Puts the type arguments of the qualifier in place of a member type that is a generic parameter ('T' of List<T>).
internal static class _g775
{
   /// <summary>
   /// The member's declared type is the default result; the position from ProcessedNodes is the
   /// index into the qualifier's type arguments, and below zero means nothing to substitute.
   /// </summary>
   internal static bool Copyright_LorriVik_g776(NodeInfo memberType, string expression, out string typeName, out string genericPart, out string arraySuffix, bool convertedNames)
   {
      typeName = memberType._g353;
      genericPart = memberType.Copyright_LorriVik_g691;
      arraySuffix = memberType._g374;
      int position = memberType.ProcessedNodes?.Copyright_LorriVik_g671 ?? -1;
      if (position < 0 && memberType.ProcessedNodes != null && !memberType.ProcessedNodes._g745)
      {
         // a method's return type: ReflectionHelper.GetTypeParameters puts the declaring type's parameter one level down
         DeclaredType typeLevel = memberType.ProcessedNodes._g742;
         typeLevel._g743();
         position = typeLevel.Copyright_LorriVik_g671;
      }
      if (position < 0)
      {
         return false;
      }
      string qualifierExpression = expression;
      _g1645._g1667(ref qualifierExpression, out _, out string qualifier, out bool isMemberAccess, out _);
      if (!isMemberAccess)
      {
         return false;
      }
      NodeInfo qualifierType = _g1645.Copyright_LorriVik_g1656(qualifier, out _, convertedNames);
      // The qualifier's generic part must hold at least the two angle brackets.
      if (qualifierType == null || qualifierType.Copyright_LorriVik_g691.Length < 2)
      {
         return false;
      }
      // The brackets are stripped and the rest split on ',': for "<string, int>" and position 1,
      // the argument is "int".
      List<string> typeArguments = _g1963._g1999(qualifierType.Copyright_LorriVik_g691.Substring(1, qualifierType.Copyright_LorriVik_g691.Length - 2), ',', false);
      if (position >= typeArguments.Count)
      {
         return false;
      }
      Copyright_LorriVik_g2121._g2163(typeArguments[position].Trim(), out typeName, out genericPart, out string argumentArray);
      // The argument's array suffix goes before the member's own: argument "int[]" with member
      // suffix "[]" gives "[][]".
      arraySuffix = argumentArray + arraySuffix;
      return true;
   }

   // As above, then the element type where the expression indexes or calls into the member's value.
   internal static bool _g777(NodeInfo memberType, string expression, bool hasSuffix, out string typeName, out string genericPart, out string arraySuffix, bool convertedNames)
   {
      if (!Copyright_LorriVik_g776(memberType, expression, out typeName, out genericPart, out arraySuffix, convertedNames))
      {
         // Without a substitution the member's declared type is used as it is.
         typeName = memberType._g353;
         genericPart = memberType.Copyright_LorriVik_g691;
         arraySuffix = memberType._g374;
      }
      // Only an expression that had suffixes and ends in ']' indexes into the value; otherwise
      // success just means a type name was found.
      if (!hasSuffix || !expression.TrimEnd().EndsWith(']'))
      {
         return typeName.Length > 0;
      }
      if (arraySuffix.Length > 0)
      {
         // Indexing an array drops its first rank: "[][]" becomes "[]" and "[]" becomes "".
         int close = arraySuffix.IndexOf(']');
         arraySuffix = close > -1 ? arraySuffix.Substring(close + 1) : "";
         return true;
      }
      if (genericPart.Length > 2)
      {
         // Indexing a generic value yields its last type argument, so "<string, int>" gives int.
         List<string> arguments = _g1963._g1999(genericPart.Substring(1, genericPart.Length - 2), ',', false);
         Copyright_LorriVik_g2121._g2163(arguments[arguments.Count - 1].Trim(), out typeName, out genericPart, out arraySuffix);
         return true;
      }
      // Neither an array nor a generic type, so the element type is unknown.
      return false;
   }
}
