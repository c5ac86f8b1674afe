/*
 * Holds the per-definition state used while rewriting C# text into C++. That state covers a
 * definition, its resolved qualified identifier, owner and class location, aliases, member list,
 * locking flags and container replacement. Instances come from FromLeftHandSide or FromDefinition,
 * and CopyFor or Relocate can retarget them. TryReplaceFirst, ReplaceClassLevel and ReplaceAll
 * then locate occurrences of Definition._name in a phrase. When MatchHelper.TryMatch accepts an
 * occurrence, ReplaceAt edits the phrase in place and shifts the caller's position indexes by
 * however much the text grew. Completed and Pending are passed into every match, so marking an
 * instance changes how later matches behave.
 */
using System.Collections.Generic;

internal sealed class FoundationInfoClass
{
	public bool TryBegun { get; }

	public bool InTryRegion { get; }

	public bool InSqlSelectPhrase { get; }

	public bool RequiresLockThis { get; }

	public bool RequiresCoLockThis { get; }

	public bool Added { get; }

	public string CommentPrefix { get; }

	public bool IsStatic { get; }

	public bool IsGlobal { get; }

	public CDefinitionInfo Definition { get; }

	public IReadOnlyList<CSMemberInfo> Members { get; private set; }

	public bool Completed { get; private set; }
	public bool Pending { get; private set; }

	public CIdentifierInfo Identifier { get; private set; }

	public string ClassName { get; private set; }

	public string OwnerName { get; private set; }

	public int ClassLocation { get; private set; }

	public ContainerKind ContainerType { get; private set; }

	public string ContainerReplacement { get; private set; }

	public List<string> Aliases { get; private set; } = new List<string>();

	public string PreviousOwnerName { get; private set; } = "";

	/// <summary>
	/// Captures the current class location from ConversionContext when the object is built, so the
	/// instance is tied to whichever class was being converted at that moment. CommentPrefix is
	/// empty when dontAlterCommentsOrStrings is set, otherwise the trimmed configured prefix.
	/// </summary>
	public FoundationInfoClass(string pattern, string className, string ownerName, bool isStatic, bool isGlobal, string baseName, string namespaceName, string separator,
		bool isComponent, bool lockingEnabled, bool requiresLockThis, bool requiresCoLockThis, bool unnested, bool added, int nestingLevel, int indentLevel,
		IReadOnlyList<CSMemberInfo> csMembers, bool lhsAssigned, bool converted, string patternWithNamespace, ContainerKind containerType,
		string containerReplacement, bool tryBegun, bool inTryRegion, bool inSqlSelectPhrase, bool dontAlterCommentsOrStrings, bool removeNamespaceNameForScopeResolution)
	{
		Members = csMembers;
		Definition = new CDefinitionInfo(pattern, isComponent, false, lockingEnabled, nestingLevel, indentLevel, lhsAssigned, unnested, removeNamespaceNameForScopeResolution);
		CommentPrefix = dontAlterCommentsOrStrings ? "" : CommentSettings.Prefix.Trim();
		IsStatic = isStatic;
		IsGlobal = isGlobal;
		ClassLocation = ConversionContext.Instance.CurrentClassLocation;
		ClassName = className;
		OwnerName = ownerName;
		// Both lock flags stay false unless locking is enabled, which in turn keeps ReplaceAt from
		// adding lock prefixes or suffixes for this definition.
		if (lockingEnabled)
		{
			RequiresCoLockThis = requiresCoLockThis;
			RequiresLockThis = requiresLockThis;
		}
		Added = added;
		ContainerType = containerType;
		ContainerReplacement = containerReplacement;
		this.TryBegun = tryBegun;
		this.InTryRegion = inTryRegion;
		InSqlSelectPhrase = inSqlSelectPhrase;

		// An empty base name leaves Identifier null, so HasIdentifier reports false and ReplaceAt
		// skips its identifier-substitution stage.
		if (baseName.Length > 0)
		{
			Identifier = new CIdentifierInfo(patternWithNamespace, baseName, namespaceName, separator, false, false, false, false,
				new ScopeInfo(baseName, namespaceName), converted, false);
		}
	}

	/// <summary>
	/// MemberwiseClone makes a shallow copy, so Definition and Identifier remain the same objects
	/// as in the original. Members is rebuilt by CloneHelper.Clone using each member's Clone, and
	/// Aliases is rebuilt the same way, so CopyFor can append an alias to the copy's list.
	/// </summary>
	public FoundationInfoClass Clone
	{
		get
		{
			var a = (FoundationInfoClass)this.MemberwiseClone();
			a.Members = CloneHelper.Clone(Members, (c) => c.Clone);
			a.Aliases = CloneHelper.Clone<string>(Aliases, null);
			return a;
		}
	}
	public bool HasIdentifier
	{
		get
		{
			return Identifier != null;
		}
	}

	/// <summary>
	/// Completing an instance also clears Pending, whereas MarkPending leaves Completed unchanged,
	/// so both flags can be true at once.
	/// </summary>
	public void MarkCompleted()
	{
		Completed = true;
		Pending = false;
	}

	public void MarkPending()
	{
		Pending = true;
	}

	/// <summary>
	/// Returns a clone retargeted to the enclosing class, with the alias appended to the copied
	/// list. For example, a source with aliases ["A"] copied with alias "B" yields a copy holding
	/// ["A","B"], while the source keeps ["A"].
	/// </summary>
	public static FoundationInfoClass CopyFor(FoundationInfoClass thisFoundationInfo, string enclosingClassName, int enclosingClassLocation, string ownerName, string alias)
	{
		FoundationInfoClass foundationInfo = thisFoundationInfo.Clone;
		foundationInfo.Aliases.Add(alias);
		foundationInfo.ClassName = enclosingClassName;
		foundationInfo.OwnerName = ownerName;
		foundationInfo.ClassLocation = enclosingClassLocation;

		return foundationInfo;
	}

	/// <summary>
	/// Builds an instance for a left-hand-side match with locking enabled, so the pattern's lock
	/// flags are kept. It has no members and nesting and indent levels of 0. An ambiguous qualified
	/// name forces converted to false before the identifier is created.
	/// </summary>
	public static FoundationInfoClass FromLeftHandSide(CSDefinitionPatternMatchingInfo thisCSDefinitionPatternMatchingInfo, string enclosingClassName, bool converted)
	{
		string patternWithNamespace;
		string namespaceName, separator;
		bool ambiguousMember;
		thisCSDefinitionPatternMatchingInfo.GetQualifiedName(out patternWithNamespace, out namespaceName, out separator,
			out ambiguousMember);
		if (ambiguousMember)
			converted = false;

		string identifier = NameHelper.StripNamespace(patternWithNamespace);

		var foundationInfo = new FoundationInfoClass(thisCSDefinitionPatternMatchingInfo.Pattern, enclosingClassName, ConversionContext.Instance.CurrentOwnerName, false, thisCSDefinitionPatternMatchingInfo.IsGlobal,
			identifier, namespaceName, separator, false, true, thisCSDefinitionPatternMatchingInfo.RequiresLockThis, thisCSDefinitionPatternMatchingInfo.RequiresCoLockThis,
			thisCSDefinitionPatternMatchingInfo.IsUnnested, false, 0, 0, null, false, converted, patternWithNamespace, ContainerKind.None, "", true, false, false, true, false);

		foundationInfo.Aliases.Add(thisCSDefinitionPatternMatchingInfo.Name);

		return foundationInfo;
	}

	/// <summary>
	/// Builds an instance from a full definition match with locking disabled, so both lock flags
	/// end up false. Only component definitions resolve a qualified name; others pass empty name
	/// parts to the constructor.
	/// </summary>
	public static FoundationInfoClass FromDefinition(CSDefinitionPatternMatchingInfo thisCSDefinitionPatternMatchingInfo, string enclosingClassName, bool converted)
	{
		string patternWithNamespace, namespaceName, separator;
		if (thisCSDefinitionPatternMatchingInfo.Definition.IsComponent)
		{
			bool ambiguousMember;
			thisCSDefinitionPatternMatchingInfo.GetQualifiedName(out patternWithNamespace, out namespaceName, out separator,
				out ambiguousMember);
			if (ambiguousMember)
				converted = false;
		}
		else
		{
			patternWithNamespace = "";
			namespaceName = "";
			separator = "";
		}
		string identifier = NameHelper.StripNamespace(patternWithNamespace);

		List<CSMemberInfo> csMembers;
		if (thisCSDefinitionPatternMatchingInfo.Members == null)
		{
			csMembers = null;
		}
		else
		{
			csMembers = new List<CSMemberInfo>();
			foreach (var member in thisCSDefinitionPatternMatchingInfo.Members)
			{
				// Make a copy to be safe since it may mess with this:
				var toAdd = member.Clone;
				csMembers.Add(toAdd);
				// Reset runs on the copy already stored in csMembers, so the pattern's own members
				// keep their state while this instance starts from a reset one.
				toAdd.Reset();
			}
		}

		FoundationInfoClass foundationInfo = new FoundationInfoClass(thisCSDefinitionPatternMatchingInfo.Pattern, enclosingClassName, ConversionContext.Instance.CurrentOwnerName, false,
			thisCSDefinitionPatternMatchingInfo.IsGlobal, identifier, namespaceName, separator, thisCSDefinitionPatternMatchingInfo.Definition.IsComponent, false, false, false,
			thisCSDefinitionPatternMatchingInfo.IsUnnested, false, thisCSDefinitionPatternMatchingInfo.Definition.NestingLevel,
			thisCSDefinitionPatternMatchingInfo.Definition.IndentLevel, csMembers, false, converted, patternWithNamespace, ContainerKind.None, "", true, false, false, true,
			thisCSDefinitionPatternMatchingInfo.Definition.RemoveNamespaceNameForScopeResolution);

		foundationInfo.Aliases.Add(thisCSDefinitionPatternMatchingInfo.Name);

		return foundationInfo;
	}

	public void ClearContainer()
	{
		ContainerType = ContainerKind.None;
		ContainerReplacement = "";
	}

	/// <summary>
	/// The replacement text comes from the reordering options and depends on the definition name
	/// and on whether the container precedes this definition.
	/// </summary>
	public void SetContainer(ContainerKind myContainerType, bool comesBeforeMe)
	{
		ContainerType = myContainerType;
		ContainerReplacement = Options.Reordering.GetContainerReplacement(Definition._name, comesBeforeMe, ReorderKind.None);
	}

	/// <summary>
	/// The old owner is saved in PreviousOwnerName before being overwritten. The class location is
	/// looked up from masterClassName rather than itsClassName, and the definition is renamed with
	/// the given qualifier.
	/// </summary>
	public void Relocate(string itsClassName, string qualifier, string masterClassName)
	{
		PreviousOwnerName = OwnerName;
		OwnerName = itsClassName;
		ClassLocation = ClassLocator.GetClassLocation(masterClassName);
		Definition.Rename(itsClassName, qualifier);
	}

	/// <summary>
	/// Tries a single match at indexOfDot. Ignored definitions and instances with an empty
	/// ClassName return false. True is returned only when both TryMatch and ReplaceAt succeed.
	/// </summary>
	public bool TryReplaceFirst(ref string lhsPhrase, ref int indexOfDot, string fullWord, bool matchesWholeWord, List<string> conditionalCompilationSymbols, int lenBeforeC, ref int lnLPP,
		RemoveMethodInfo removeMethodInfo)
	{
		if (Definition.IsIgnored) return false;

		if (ClassName.Length > 0)
		{
			UserCodeIfd userCodeIfdDefault;
			// Owners whose names start with "System." are treated as system-assembly code; any
			// other owner counts as user code.
			if (StringUtil.StartsWith(OwnerName, "System."))
			{
				userCodeIfdDefault = UserCodeIfd.SystemAssemblyCode;
			} else
			{
				userCodeIfdDefault = UserCodeIfd.UserCode;
			}

			string lhsPhraseTrimmed;
			int loc, offset;
			string tad;
			if (MatchHelper.TryMatch(lhsPhrase, Definition._name, indexOfDot, MatchScope.Global, OwnerName, ClassLocation, Aliases, out lhsPhraseTrimmed, out loc, out offset, out tad,
				true, fullWord, Definition, matchesWholeWord, userCodeIfdDefault, Members, Completed, Pending,
				false, false
			))
			{
				if (ReplaceAt(ref lhsPhrase, Definition._name, lhsPhraseTrimmed, tad, removeMethodInfo,
					conditionalCompilationSymbols, lenBeforeC, ref lnLPP, ref loc, ref indexOfDot, ref offset))
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// The whole-word probe avoids running the full occurrence scan when the name does not appear
	/// in the phrase.
	/// </summary>
	public void ReplaceClassLevel(ref string lhsPhrase, string fullWord, bool matchesWholeWord, List<string> conditionalCompilationSymbols, int lenBeforeC, ref int lnLPP, RemoveMethodInfo removeMethodInfo)
	{
		if (Definition.IsIgnored) return;
		if (WordSearch.IndexOf(lhsPhrase, Definition._name, 0, true) > -1)
			ReplaceOccurrences(ref lhsPhrase, Definition._name, MatchScope.ClassLevel, fullWord,
				matchesWholeWord, conditionalCompilationSymbols, lenBeforeC, ref lnLPP, removeMethodInfo);

	}

	/// <summary>
	/// Statically defined names are replaced at class scope using fullWord, and the method returns
	/// after the first scan. Non-static names replace at global scope with masterFullWord, but only
	/// for static or global instances; any other instance leaves the phrase unchanged.
	/// </summary>
	public void ReplaceAll(ref string lhsPhrase, string fullWord, string masterFullWord, bool matchesWholeWord, List<string> conditionalCompilationSymbols,
		int lenBeforeC, ref int lnLPP, RemoveMethodInfo removeMethodInfo)
	{
		if (Definition.IsIgnored)
			return;

		if (Definition.IsStatic)
		{
			if (WordSearch.IndexOf(lhsPhrase, Definition._name, 0, true) > -1)
			{
				ReplaceOccurrences(ref lhsPhrase, Definition._name, MatchScope.ClassLevel,
					fullWord,
					matchesWholeWord,
					conditionalCompilationSymbols, lenBeforeC, ref lnLPP, removeMethodInfo);

				return;
			}
		}
		else if (IsStatic || IsGlobal)
		{
			if (WordSearch.IndexOf(lhsPhrase, Definition._name, 0, true) > -1)
			{
				ReplaceOccurrences(ref lhsPhrase, Definition._name, MatchScope.Global,
					masterFullWord,
					matchesWholeWord, conditionalCompilationSymbols, lenBeforeC, ref lnLPP, removeMethodInfo);
			}
		}
	}

	/// <summary>
	/// Scans every whole-word occurrence of pattern and lets ReplaceAt rewrite each accepted one.
	/// Because ReplaceAt updates biIndex through its position argument, the next search begins just
	/// past wherever the rewritten name now sits, which avoids rematching inserted text. A
	/// cancellation request stops the scan partway through, leaving earlier edits in place.
	/// </summary>
	public void ReplaceOccurrences(ref string lhsPhrase, string pattern, MatchScope whatType, string fullWord, bool matchesWholeWord, List<string> conditionalCompilationSymbols, int lenBeforeC, ref int lnLPP, RemoveMethodInfo removeMethodInfo)
	{
		UserCodeIfd userCodeIfdDefault;
		if (StringUtil.StartsWith(OwnerName, "System."))
		{
			userCodeIfdDefault = UserCodeIfd.SystemAssemblyCode;
		}
		else
		{
			userCodeIfdDefault = UserCodeIfd.UserCode;
		}

		int biIndex = -1;

		string lhsPhraseTrimmed;
		int position, offset;
		string tad;
		while ((biIndex = WordSearch.IndexOf(lhsPhrase, pattern, biIndex + 1, true)) > -1)
		{
			if (AppCore.CancellationRequested)
				return;

			if (MatchHelper.TryMatch(lhsPhrase, pattern, biIndex, whatType, OwnerName, ClassLocation, Aliases, out lhsPhraseTrimmed,
				out position, out offset, out tad, false, fullWord,
				Definition, matchesWholeWord, userCodeIfdDefault, Members, Completed, Pending, false, false))
			{
				ReplaceAt(ref lhsPhrase, pattern, lhsPhraseTrimmed, tad,
					removeMethodInfo, conditionalCompilationSymbols, lenBeforeC, ref lnLPP, ref position, ref biIndex, ref offset);

				// After an unqualified class-level replacement, the pattern may still start at
				// biIndex. In that case the member is passed to QualifyMember so it receives a
				// qualifier.
				if (lhsPhraseTrimmed.Length == 0 && whatType == MatchScope.ClassLevel && biIndex < lhsPhrase.Length
					&& WordSearch.IsAt(lhsPhrase, biIndex, pattern, false, true))
				{
					CSharpToCPlusPlusConvert.Instance.QualifyMember(ref lhsPhrase, biIndex, fullWord, conditionalCompilationSymbols, lenBeforeC,
						ref lnLPP, matchesWholeWord, removeMethodInfo);
				}
			}
		}

	}

	/// <summary>
	/// Applies up to four edits in order: identifier substitution, argument rewriting for calls on
	/// members, lock-modifier wrapping for member access, and container replacement. Each later
	/// stage first checks that fullWordPattern is still at position. Returns false when no opening
	/// paren is found, argument analysis reports a block, a moved call cannot be found again, or
	/// the name is the method being removed; otherwise it returns true.
	/// </summary>
	public bool ReplaceAt(ref string lhsPhrase, string fullWordPattern, string lhsPhraseTrimmed, string tad, RemoveMethodInfo removeMethodInfo,
		List<string> conditionalCompilationSymbols, int lenBeforeC, ref int lnLPP, ref int location, ref int position, ref int offset)
	{
		if (Identifier != null)
		{
			if (!Definition.IsMemberAccess || RequiresLockThis)
			{
				// For nested components with no qualifier yet, the qualifier is derived from the
				// phrase around the match.
				if (Definition.IsComponent && tad.Length == 0 && Definition.NestingLevel > 0)
				{
					tad = ClassLocator.GetQualifier(lhsPhrase, position, offset,
						Members);
				}

				string name = Identifier.Name;
				string namespaceName = Identifier.NamespaceName;
				string sep = Identifier.Separator;

				CIdentifierInfo candidate;
				// If the qualifier resolves, a fresh identifier is built from the resolved name
				// with a default scope; otherwise the stored Identifier is applied.
				if (ClassLocator.TryResolveQualifier(tad, Identifier.Scope, lhsPhraseTrimmed, ref name, ref namespaceName, ref sep, true))
				{
					string baseName = NameHelper.StripNamespace(name);
					candidate = new CIdentifierInfo(name, baseName, namespaceName, sep, false, false, false, false, new ScopeInfo(), false, false);
				}
				else
				{
					candidate = this.Identifier;
				}
				// Apply can lengthen the text before the name, so position moves by the same
				// amount location did. For example, if location goes from 10 to 15, position goes
				// from 12 to 17.
				int previousLocation = location;
				CIdentifierInfo.Apply(candidate, ref lhsPhrase, ref location, ref offset, conditionalCompilationSymbols,
					lenBeforeC, ref lnLPP, removeMethodInfo.Context, removeMethodInfo);
				position = position + (location - previousLocation);
			}
		}

		if (Members != null && position < lhsPhrase.Length && WordSearch.IsAt(lhsPhrase, position, fullWordPattern, false, true))
		{
			int openParen = ExpressionParser.FindOpeningParen(lhsPhrase, position, fullWordPattern, out tad);
			if (openParen == -1)
				return false;

			string re = ParenHelper.GetContents(lhsPhrase, openParen);
			if (re.Length > 0)
			{
				bool requiresLock = false;
				List<int> locations;
				bool blocked;
				// A rewrite requirement marks the call as needing a lock. Without one, a blocked
				// result aborts the whole replacement.
				if (ArgumentAnalyzer.RequiresRewrite(ref re, Definition.NestingLevel, Members, out locations, out blocked))
					requiresLock = true;
				else if (blocked)
					return false;

				string replacement;
				bool moved;
				replacement = CSharpToCPlusConvParens.ConvertArguments(ref lhsPhrase, re, Members,
					removeMethodInfo, conditionalCompilationSymbols, lenBeforeC, Definition, lhsPhraseTrimmed, tad, out moved, ref requiresLock);

				// When argument conversion moved the call, the call is searched for again after
				// the old name end, and the paren and offset are recomputed so that offset points
				// one past the closing paren.
				if (moved)
				{
					position = WordSearch.IndexOfCall(lhsPhrase, fullWordPattern, position + fullWordPattern.Length, true);
					if (position == -1)
						return false;

					openParen = ExpressionParser.FindOpeningParen(lhsPhrase, position, fullWordPattern);
					offset = ParenHelper.FindClosing(lhsPhrase, openParen) + 1;
				}

				// Only the text between the parens is swapped. For example, in "f(a, b)" openParen
				// is 1 and end is 6, so the range starting at 2 with length 4 ("a, b") is
				// replaced. If no closing paren is found, the phrase is left as it is.
				if (requiresLock)
				{
					int end = ParenHelper.FindClosing(lhsPhrase, openParen);

					if (end > -1)
						lhsPhrase = StringUtil.ReplaceRange(lhsPhrase, openParen + 1, end - openParen - 1,
							replacement);
				}
			}
		}

		if (Definition.IsMemberAccess && !Options.General.SkipMemberQualification && position < lhsPhrase.Length && WordSearch.IsAt(lhsPhrase, position, fullWordPattern, false, true))
		{
			// An unqualified reference to the very method being removed is left alone, and false
			// is returned.
			if (removeMethodInfo.IsActive && lhsPhraseTrimmed.Length == 0 && fullWordPattern == removeMethodInfo.MethodName)
				return false;

			if (RequiresCoLockThis)
			{
				CSharpToCPlusConvParens.ApplyCoLock(ref lhsPhrase, fullWordPattern, ref location, ref position,
					ref offset, lhsPhraseTrimmed, conditionalCompilationSymbols, ref lnLPP, removeMethodInfo.Context, Definition.IsStatic, removeMethodInfo);
			}

			if (Identifier != null && (!Identifier.IsProperty || Options.General.ConvertProperties))
			{
				// Methods are wrapped only at an actual call site. Properties are wrapped only
				// when property conversion is enabled.
				if (!Identifier.IsMethod || SyntaxHelper.IsCallAt(lhsPhrase, fullWordPattern, position))
				{
					string postModifier = RequiresLockThis ? LockModifiers.GetSuffix(fullWordPattern) : "";
					string preModifier = RequiresCoLockThis ? LockModifiers.GetPrefix(fullWordPattern) : "";

					PhraseEditor.Wrap(ref lhsPhrase,
						fullWordPattern,
						preModifier,
						postModifier,
						position);
				}
			}
		}

		if (ContainerReplacement.Length > 0 && !Definition.IsMemberAccess && position < lhsPhrase.Length && WordSearch.IsAt(lhsPhrase, position, fullWordPattern, false, true))
		{
			string str = "";
			if (ContainerReplacement.Length > 0)
			{
				// Unqualified uses of a known container or container member get a prefix. Static
				// definitions receive ClassName with "::", and instance ones receive Keywords.This
				// with "->".
				if (lhsPhraseTrimmed.Length == 0)
				{
					if (CSharpToCPlusPlusConvert.Instance.IsKnownContainer(ContainerReplacement) || CSharpToCPlusPlusConvert.Instance.IsContainerMember(Definition._name, ContainerReplacement))
					{
						if (Definition.IsStatic)
							str = ClassName;
						else
							str = Keywords.This;
					}
				}

				// The name is replaced first and the prefix is then inserted before it at the same
				// position. With ClassName "Foo" on a static definition, the result is "Foo::"
				// plus the replacement, and position advances by 5.
				lhsPhrase = StringUtil.ReplaceRange(lhsPhrase, position, fullWordPattern.Length, ContainerReplacement);
			}

			if (str.Length > 0)
			{
				if (Definition.IsStatic)
				{
					lhsPhrase = lhsPhrase.Insert(position, str + "::");
					position += (str + "::").Length;
				}
				else
				{
					lhsPhrase = lhsPhrase.Insert(position, str + "->");
					position += (str + "->").Length;
				}
			}
		}

		return true;

	}

	/// <summary>
	/// Does nothing for a null or empty member list; otherwise it resets each member in order.
	/// </summary>
	public void ResetMembers()
	{
		if (Members == null || Members.Count == 0)
			return;

		for (int i = 0; i < Members.Count; ++i)
		{
			Members[i].Reset();
		}
	}

	/// <summary>
	/// Runs only when the identifier's scope carries an index and the context returns a non-empty
	/// name for it. The name is split into base, namespace and separator, and Identifier is
	/// replaced with a default-scoped one.
	/// </summary>
	public void ResolveScope()
	{
		if (Identifier.Scope.Index > -1)
		{
			string name = ConversionContext.Instance.GetIdentifier(Identifier.Scope.Index);
			if (name.Length > 0)
			{
				string bn, ns, tmp;
				ExpressionParser.SplitQualifiedName(name, out bn, out ns, out tmp);
				string bnwena = NameHelper.StripNamespace(bn);
				Identifier = new CIdentifierInfo(bn, bnwena, ns, tmp, false, false, false, false, new ScopeInfo(), false, false);
			}
		}
	}
}
