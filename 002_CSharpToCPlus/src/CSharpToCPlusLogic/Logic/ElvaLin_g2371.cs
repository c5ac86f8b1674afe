/// <summary>
/// Supplies the text for conversion notes: AddMessages fills a caller-supplied dictionary keyed by
/// ConversionNote, first letting ConversionCommentWriter, _g1309, CppConversionMessages and
/// ElvaLin_g1511 add their entries, then adding the rest itself. Each value is a _g382 built from
/// the message text, a _g1719 category and a boolean flag. Notes are raised elsewhere by key, as
/// AccessModifierConverter does with PrivateProtectedAccess through ConversionCommentWriter._g1742.
/// </summary>
internal static class ConversionMessages
{
	/// <summary>
	/// The dictionary must not already hold any of these keys: Dictionary.Add throws
	/// ArgumentException on a key already present, so a note added by a helper and again below, or
	/// a second call with the same dictionary, stops registration at that entry.
	/// </summary>
	public static void AddMessages(System.Collections.Generic.Dictionary<ConversionNote, _g382> messages)
	{
		// The helpers share the same dictionary and run before the local entries, so every
		// ConversionNote can be registered by only one of these places.
		ConversionCommentWriter._g1728(messages);
		_g1309._g952(messages);
		CppConversionMessages.AddMessages(messages);
		ElvaLin_g1511._g952(messages);
		// Texts naming AppCore.CurrentProductName are concatenated here, so they keep the product
		// name in effect when AddMessages runs; a later change of that name does not reach entries
		// already stored.
		messages.Add(ConversionNote.PartialEvents, new _g382("Partial events are not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, true));
		// The '...' in this text and the next one is literal; nothing in this method substitutes a
		// value into it.
		messages.Add(ConversionNote.ConsoleMethod, new _g382("The following Console ... method could not be converted to C++:", _g1719.Task, false));
		messages.Add(ConversionNote.NoEquivalentToWord, new _g382("There is no C++ equivalent to '...':", _g1719.Task, true));
		messages.Add(ConversionNote.CasePatternVariable, new _g382("The following 'case' pattern variable is not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		messages.Add(ConversionNote.CaseWhenKeyword, new _g382("The 'when' keyword in 'case' statements is not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, true));
		messages.Add(ConversionNote.CaseStatementRelationalPattern, new _g382("Relational patterns in 'case' statements are not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		messages.Add(ConversionNote.MembersCannotBeNamedSameAsEnclosingType, new _g382("Members cannot have the same name as their enclosing type:", _g1719.Note, false));
		messages.Add(ConversionNote.FieldNameConflictsWithMethodName, new _g382("Field name conflicts with a method name of the current type:", _g1719.Note, false));
		messages.Add(ConversionNote.MethodNameConflictsWithOtherMethodName, new _g382("Method name conflicts with another method's changed name:", _g1719.Note, false));
		messages.Add(ConversionNote.NoEquivalentToTheGenericStructConstraint, new _g382("There is no C++ template equivalent to the generic 'struct' constraint:", _g1719.Task, true));
		messages.Add(ConversionNote.NoEquivalentToAllowRefStructConstraint, new _g382("There is no C++ template equivalent to the generic 'allows ref struct' constraint:", _g1719.Task, true));
		// Entries here use three _g1719 categories, Task, Note and Warning; Warning appears only
		// for ReadOnlyCollection, PrivateProtectedAccess and ConstructorOutsideOfClass.
		messages.Add(ConversionNote.ReadOnlyCollection, new _g382("C++ has no equivalent to a 'readonly' collection which allows modification of internal state:", _g1719.Warning, true));
		messages.Add(ConversionNote.MultithreadLocking, new _g382("Multithread locking is not converted to C++ unless you choose one of the options on the 'Standard Library Options' dialog:", _g1719.Task, false));
		messages.Add(ConversionNote.SwitchExpressionNotConverted, new _g382("The following 'switch expression' was not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		// The three end-of-block texts finish with a full stop instead of the colon the other
		// entries use; EndOfFixedBlock is a Note while the checked and unchecked ones are Tasks.
		messages.Add(ConversionNote.EndOfCheckedBlock, new _g382("End of the original C# 'checked' block.", _g1719.Task, false));
		messages.Add(ConversionNote.EndOfUnCheckedBlock, new _g382("End of the original C# 'unchecked' block.", _g1719.Task, false));
		messages.Add(ConversionNote.EndOfFixedBlock, new _g382("End of the original C# 'fixed' block.", _g1719.Note, false));
		// PrivateProtectedAccess is the key AccessModifierConverter.AdjustAccessModifier passes to
		// ConversionCommentWriter._g1742 before collapsing the _g553 and _g265 pair on a line.
		messages.Add(ConversionNote.PrivateProtectedAccess, new _g382("C++ has no equivalent to C# 'private protected' access:", _g1719.Warning, true));
		messages.Add(ConversionNote.TupleVariable, new _g382("Tuple variables are not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		messages.Add(ConversionNote.TupleField, new _g382("Tuple fields are not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		messages.Add(ConversionNote.TupleParameter, new _g382("Tuple parameters are not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, true));
		messages.Add(ConversionNote.TupleReturningMethod, new _g382("Methods returning tuples are not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		messages.Add(ConversionNote.GenericCovarianceContravariance, new _g382("C++ does not allow specifying covariance or contravariance in a generic type list:", _g1719.Task, true));
		messages.Add(ConversionNote.NoEquivalentToAwait, new _g382("There is no equivalent to 'await' in C++:", _g1719.Task, false));
		messages.Add(ConversionNote.NoEquivalentToAsync, new _g382("There is no equivalent in C++ to the 'async' keyword:", _g1719.Task, true));
		messages.Add(ConversionNote.MultipleUsesOfIncrementOrDecrementOperatorsOnProperties, new _g382("Multiple uses of increment or decrement operators on properties must be converted manually:", _g1719.Task, false));
		messages.Add(ConversionNote.IncrementOrDecrementOperatorsOnPropertiesWithinControlStatements, new _g382("Increment or decrement operators on properties within some control statements must be converted manually:", _g1719.Task, false));
		messages.Add(ConversionNote.CatchFilter, new _g382("Catch filters are not available in C++:", _g1719.Task, false));
		messages.Add(ConversionNote.ComparisonInvolvingNullableTypeInstances, new _g382("Comparisons involving nullable type instances will need to be rewritten since comparison rules are different between C++ optional and System.Nullable:", _g1719.Task, false));
		messages.Add(ConversionNote.NoEquivalentToTypeOf, new _g382("There is no C++ equivalent to the C# 'typeof' operator:", _g1719.Task, false));
		messages.Add(ConversionNote.DecompositionDeclarationRequiresCPlus17, new _g382("The following 'decomposition declaration' requires C++17:", _g1719.Note, true));
		messages.Add(ConversionNote.NoEquivalentToVolatileVariables, new _g382("'volatile' has a different meaning in C++:", _g1719.Task, true));
		messages.Add(ConversionNote.EventCannotBeConvertedToCPlus, new _g382("This event cannot be converted to C++:", _g1719.Task, false));
		messages.Add(ConversionNote.EventWireups, new _g382("This event wireup was not converted to C++:", _g1719.Task, false));
		messages.Add(ConversionNote.PragmaWarning, new _g382("C++ #pragma warning numbers are different from C# #pragma warning numbers:", _g1719.Task, false));
		messages.Add(ConversionNote.DynamicKeyword, new _g382("There is no C++ equivalent to the C# 'dynamic' keyword:", _g1719.Task, false));
		// UsingBlockReplaced and, below, SwitchOnString are Note entries whose texts report a
		// conversion that was made, unlike the surrounding Task entries that report what was not
		// converted.
		messages.Add(ConversionNote.UsingBlockReplaced, new _g382("The following 'using' block is replaced by its C++ equivalent:", _g1719.Note, true));
		messages.Add(ConversionNote.DestructorOutsideOfClass, new _g382("This method is a C++ destructor, but the class cannot be determined:", _g1719.Task, false));
		messages.Add(ConversionNote.ConstructorOutsideOfClass, new _g382("The following constructor is declared outside of its associated class:", _g1719.Warning, true));
		messages.Add(ConversionNote.NoEquivalentToOverloadingTrueOperator, new _g382("There is no equivalent to overloading the 'true' operator in C++:", _g1719.Task, false));
		messages.Add(ConversionNote.NoEquivalentToOverloadingFalseOperator, new _g382("There is no equivalent to overloading the 'false' operator in C++:", _g1719.Task, false));
		messages.Add(ConversionNote.NoBaseClassDetermined, new _g382("No base class can be determined:", _g1719.Task, false));
		messages.Add(ConversionNote.NoCurrentClassDetermined, new _g382("No current class can be determined:", _g1719.Task, false));
		messages.Add(ConversionNote.ArgListKeyword, new _g382("There is no equivalent to the undocumented C# '__arglist' keyword in C++:", _g1719.Task, false));
		messages.Add(ConversionNote.LambdaExpressionCouldNotBeConverted, new _g382("The following lambda expression could not be converted:", _g1719.Task, false));
		messages.Add(ConversionNote.NoFixedBlockEquivalent, new _g382("There is no direct C++ equivalent to 'fixed' blocks, but the 'pin_ptr' keyword may be helpful:", _g1719.Task, false));
		messages.Add(ConversionNote.NoExternAlias, new _g382("There is no equivalent to 'extern alias' in C++:", _g1719.Task, false));
		messages.Add(ConversionNote.PartialMethods, new _g382("C++ does not support 'partial' methods:", _g1719.Task, true));
		messages.Add(ConversionNote.SwitchOnString, new _g382("The following 'switch' operated on a string and was converted to C++ 'if-else' logic:", _g1719.Note, false));
		messages.Add(ConversionNote.StackAllocKeyword, new _g382("There is no equivalent to 'stackalloc' in C++:", _g1719.Task, false));
		messages.Add(ConversionNote.YieldKeyword, new _g382("C++ does not have an equivalent to the C# 'yield' keyword:", _g1719.Task, false));
		messages.Add(ConversionNote.UsingStaticCannotBeConverted, new _g382("The C# 'using static' statement  cannot be converted to C++:", _g1719.Task, false));
	}
}
