/*
 * Turns conversion note kinds into comment lines for the converted output, and the global aliases
 * give other files extra names for the enum and the writer. Each kind maps through a dictionary to
 * a text, a severity that picks the prefix, and a flag. The dictionary is built once and filled by
 * the table methods at the end. Callers queue notes for the current line with Add or AddComment,
 * then either Flush them into a StringBuilder or InsertPending them into a list of lines; both
 * empty the queue, and BeginLine or Clear drops whatever was not written. Write and the failure
 * methods emit a note at once without the queue. The queue and the dictionary are static, so every
 * caller shares one state.
 */
global using ConversionComments = ConversionNote;
global using CraFailureMessages = ConversionNote;
global using ConversionWarnings = ConversionNote;
global using UnsupportedFeature = ConversionNote;
global using ConversionNotes = ConversionCommentWriter;
global using OutputCommentGenerator = ConversionCommentWriter;
global using UnsupportedFeatures = ConversionCommentWriter;

using System.Collections.Generic;
using System.Text;

// the severity of a conversion note
internal enum _g1719
{
	Task,
	Note,
	Warning
}

// the text of a conversion note, its severity, and whether it concerns a declaration rather than a statement
internal sealed record _g382(string _g383, _g1719 _g384, bool _g385);

// the kinds of conversion notes; their texts are in ConversionMessages and the tables it calls
internal enum ConversionNote
{
	/// <summary>
	/// The declaration table pairs this kind with the text saying a member declaration is not
	/// converted; as the first member it has the value zero, which is also default(ConversionNote).
	/// </summary>
	_g1262,
	ArgListKeyword,
	ArrayConvertedToPointer,
	ArrayLowerBound,
	ArrayUpperBound,
	AttributeOnTypeParameter,
	CannotSpecifySeparateIndexerSetLogic,
	CantUseSharedThisPointerInConstructor,
	CasePatternVariable,
	CasePositionalPattern,
	CaseStatementRelationalPattern,
	CaseWhenKeyword,
	CatchFilter,
	CheckedOperator,
	CoalesceOperator,
	ComparisonInvolvingNullableTypeInstances,
	CompoundAssignmentOperator,
	ConsoleMethod,
	ConstructorOutsideOfClass,
	ContractsConverted,
	CouldNotConfirmAliasAsNamespaceOrType,
	CPlusCastOperatorsMustConvertFromEnclosingTypeToAnotherType,
	CSharpUnsafeCode,
	DecompositionDeclarationRequiresCPlus17,
	DeconstructionAssignments,
	DeconstructionDeclarations,
	DestructorOutsideOfClass,
	DllImportConversion,
	DynamicKeyword,
	EndOfCheckedBlock,
	EndOfFixedBlock,
	EndOfUnCheckedBlock,
	EventCannotBeConvertedToCPlus,
	EventWireups,
	ExpressionLambdaAttributes,
	ExtensionBlock,
	FieldNameConflictsWithMethodName,
	FileModifierOnType,
	Finalizer,
	FormatSpecifierIsNotConverted,
	ForwardClassDeclarations,
	GenericCovarianceContravariance,
	IdentifierIsKeyword,
	IncrementOrDecrementOperatorsOnPropertiesWithinControlStatements,
	IndexOperator,
	InvalidSyntax,
	IsOperatorPatternVariable,
	IsOperatorUnsupportedPattern,
	LambdaExpressionCouldNotBeConverted,
	LambdaReturnType,
	LineCouldNotBeConverted,
	LocalFunction,
	MembersCannotBeNamedSameAsEnclosingType,
	MethodNameConflictsWithOtherMethodName,
	MultipleUsesOfIncrementOrDecrementOperatorsOnProperties,
	MultithreadLocking,
	NoBaseClassDetermined,
	NoCallToBaseClassDestructor,
	NoCurrentClassDetermined,
	NoDeleteSinceAssignedToField,
	NoDeleteSinceAssignedToOuterScopeVariable,
	NoDeleteSinceAssignedToParameter,
	NoDeleteSinceAssignedToUnknown,
	NoDeleteSincePassedToMethod,
	NoDeleteSinceUsedInReturnOrThrowStatement,
	NoEquivalentForStringInsertUnlessAssigningToString,
	NoEquivalentForStringRemoveUnlessAssigningToString,
	NoEquivalentToAllowRefStructConstraint,
	NoEquivalentToAsync,
	NoEquivalentToAttributes,
	NoEquivalentToAwait,
	NoEquivalentToChecked,
	NoEquivalentToCompareParameterOfSort,
	NoEquivalentToConvertClassMethod,
	NoEquivalentToDotNetStringMethod,
	NoEquivalentToFinallyClause,
	NoEquivalentToGetLowerBoundForVector,
	NoEquivalentToOverloadingFalseOperator,
	NoEquivalentToOverloadingTrueOperator,
	NoEquivalentToTheGenericStructConstraint,
	NoEquivalentToToString,
	NoEquivalentToTypeOf,
	NoEquivalentToUnchecked,
	NoEquivalentToVolatileVariables,
	NoEquivalentToWord,
	NoExternAlias,
	NoFixedBlockEquivalent,
	NoGarbageCollector,
	NonStaticIncrementOrDecrementOperator,
	NullableReferenceType,
	NullForgivingOperator,
	OperatorsOnlyConvertedIfFirstParameterTypeIsEnclosingType,
	PartialConstructors,
	PartialEvents,
	PartialMethods,
	PragmaWarning,
	PrimaryConstructors,
	PrivateProtectedAccess,
	RangeOperator,
	ReadOnlyCollection,
	ReadOnlyStruct,
	RecordsNotConverted,
	RectangularVectorInitialization,
	ReferenceEqualsNotConverted,
	RefReadOnlyParameter,
	RefReturnLocalOrMethodCall,
	RefStruct,
	RequiredOperator,
	StackAllocKeyword,
	StandardExceptionConstructorRequiresAnArgument,
	StandardExceptionConstructorRequiresOnlyOneArgument,
	StaticAbstractInterfaceMethod,
	StringCompareNotConverted,
	StringEqualsNotConverted,
	SwitchExpressionNotConverted,
	SwitchOnString,
	SwitchOnTuplePattern,
	ThrowExpression,
	TopLevelStatements,
	TupleField,
	TupleParameter,
	TupleReturningMethod,
	TupleVariable,
	UsingBlockReplaced,
	UsingStaticCannotBeConverted,
	WithExpressions,
	YieldKeyword
}

// Writes the conversion notes as comment lines: notes are queued while a line is converted and written before it.
internal static class ConversionCommentWriter
{
	/// <summary>
	/// Stays null until Messages is first read, then holds the same dictionary for the life of the
	/// process.
	/// </summary>
	private static Dictionary<ConversionNote, _g382> _Messages;
	/// <summary>
	/// One queue shared by every caller, holding fully prefixed note texts without the comment
	/// marker, in the order they were added.
	/// </summary>
	private static readonly List<string> _PendingNotes = new List<string>();

	private static Dictionary<ConversionNote, _g382> Messages
	{
		get
		{
			// The dictionary is filled in a local and stored only after AddMessages returns, so if
			// filling throws, for example because Dictionary.Add meets a kind registered twice,
			// _Messages stays null and the next read tries again.
			if (_Messages == null)
			{
				var messages = new Dictionary<ConversionNote, _g382>();
				ConversionMessages.AddMessages(messages);
				_Messages = messages;
			}
			return _Messages;
		}
	}

	// the note text without the comment marker; "..." in the text is replaced by the detail
	internal static string GetNoteText(ConversionNote kind, string detail = "")
	{
		// The indexer throws KeyNotFoundException for a kind that no table registered.
		_g382 message = Messages[kind];
		string text = message._g383;
		int placeholderIndex = text.IndexOf("...");
		// Only the first "..." is replaced, and only when detail is non-empty; with an empty
		// detail the text keeps "..." as written, and a null detail throws at detail.Length.
		// Example: text "Cannot convert '...':" with detail "Foo" becomes "Cannot convert 'Foo':".
		if (detail.Length > 0 && placeholderIndex > -1)
			text = text.Substring(0, placeholderIndex) + detail + text.Substring(placeholderIndex + "...".Length);
		// The prefix is added after the substitution, so the detail can never alter it.
		return GetPrefix(message._g384) + text;
	}

	private static string GetPrefix(_g1719 severity)
	{
		// Any severity other than Task and Warning falls through to the NOTE prefix. Example: with
		// a product name of "abc", a Warning is prefixed "ABC WARNING: " and a Note "ABC NOTE: ".
		if (severity == _g1719.Task)
			return "TODO TASK: ";
		if (severity == _g1719.Warning)
			return AppCore.CurrentProductName.ToUpperInvariant() + " WARNING: ";
		return AppCore.CurrentProductName.ToUpperInvariant() + " NOTE: ";
	}

	/// <summary>
	/// Recomputed on every read; the prefix follows the current product name, while the text comes
	/// from the cached table.
	/// </summary>
	internal static string SwitchOnStringNote => GetNoteText(ConversionNote.SwitchOnString);

	// queue a note for the line being converted (once per line)
	internal static void Add(ConversionNote kind, string detail = "")
	{
		AddComment(GetNoteText(kind, detail));
	}

	internal static void AddComment(string text)
	{
		// Duplicates are found by comparing the whole prefixed text, so one kind added twice with
		// the same detail is queued once, but the same kind with two different details is queued
		// twice. The check scans the list linearly.
		if (!_PendingNotes.Contains(text))
			_PendingNotes.Add(text);
	}

	/// <summary>
	/// Severity still comes from the message table, so AddWarning queues exactly what Add would;
	/// Report always passes an empty detail, leaving any "..." in the text.
	/// </summary>
	internal static void AddWarning(ConversionNote kind, string detail = "") => Add(kind, detail);
	internal static void Report(ConversionNote kind) => Add(kind);

	// a new line starts: notes of the previous line that were not written are dropped
	internal static void BeginLine() => _PendingNotes.Clear();
	/// <summary>
	/// Same effect as BeginLine.
	/// </summary>
	internal static void Clear() => _PendingNotes.Clear();

	// write the queued notes as comment lines
	internal static void Flush(StringBuilder output)
	{
		// Each note is prefixed with _g330._g332 and appended in queue order.
		foreach (string note in _PendingNotes)
			AppendLine(output, _g330._g332 + note);
		// Clearing after writing means a second Flush writes nothing until new notes are queued.
		_PendingNotes.Clear();
	}

	internal static void AppendComments(StringBuilder output) => Flush(output);

	// write one note at once
	internal static void Write(StringBuilder output, ConversionNote kind)
	{
		// Bypasses the queue: there is no duplicate check, no detail, and notes already queued
		// stay queued.
		AppendLine(output, _g330._g332 + GetNoteText(kind));
	}

	// insert the queued notes as comment lines before lines[index], with its indentation
	internal static void InsertPending(List<string> lines, int index, out int insertedCount)
	{
		// Captured before inserting so the caller knows how far lines[index] moved. Example: lines
		// ["a", "b"], index 1 and two queued notes n1, n2 give ["a", n1, n2, "b"] with
		// insertedCount 2.
		insertedCount = _PendingNotes.Count;
		// Read once from the original line before anything is inserted; index must lie inside the
		// list even when the queue is empty, or the indexer throws ArgumentOutOfRangeException.
		string indent = _g1963._g1974(lines[index]);
		for (int i = 0; i < _PendingNotes.Count; i++)
			lines.Insert(index + i, indent + _g330._g332 + _PendingNotes[i]);
		_PendingNotes.Clear();
	}

	internal static void AddConversionFailure(StringBuilder output) => Write(output, ConversionNote.LineCouldNotBeConverted);

	// a line failed with an exception: note it, unless the line is being converted a second time
	internal static void AddConversionFailure(StringBuilder output, bool isReprocessing, Exception exception)
	{
		// The failed line's queued notes are dropped first, also when reprocessing, so they cannot
		// leak onto the next line.
		_PendingNotes.Clear();
		if (isReprocessing)
			return;

		// The failure note is written before the trace call; a null exception throws at
		// exception.Message only after the note is already in the output.
		Write(output, ConversionNote.LineCouldNotBeConverted);
		ConversionDiagnostics.AddTrace(exception.Message, "ConversionFailure", "", false);
	}

	private static void AppendLine(StringBuilder output, string text)
	{
		// A "\r\n" goes before each line except into an empty builder, so the output never ends
		// with a line break. Example: notes A and B into an empty builder give "A\r\nB", while a
		// builder already holding text gets a separator before A as well.
		if (output.Length == 0)
			output.Append(text);
		else
			output.Append("\r\n" + text);
	}

	// the notes that the clean-up stage and the line converter write
	internal static void _g1728(Dictionary<ConversionNote, _g382> messages)
	{
		// Dictionary.Add throws ArgumentException if any table has already registered the same
		// kind, so each kind may appear in only one table.
		messages.Add(ConversionNote.LineCouldNotBeConverted, new _g382("The following line could not be converted:", _g1719.Task, false));
		messages.Add(ConversionNote.InvalidSyntax, new _g382("The following line has invalid syntax:", _g1719.Task, false));
		// The product name is read once when the table is built, and the cached text keeps that
		// name for as long as Messages lives.
		messages.Add(ConversionNote.TopLevelStatements, new _g382("Top-level statements are not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		// The three 'Note' entries that follow carry true in the third field; like the others,
		// each text ends with a colon because it is written above the line it describes.
		messages.Add(ConversionNote.AttributeOnTypeParameter, new _g382("Attributes on type parameters are not converted to C++:", _g1719.Note, true));
		messages.Add(ConversionNote.CheckedOperator, new _g382("C++ has no equivalent to C# 'checked' operators:", _g1719.Note, true));
		messages.Add(ConversionNote.FileModifierOnType, new _g382("C++ has no equivalent to the C# 'file' modifier on types:", _g1719.Note, true));
		messages.Add(ConversionNote.LambdaReturnType, new _g382("The explicit return type of the following lambda was removed:", _g1719.Note, false));
		messages.Add(ConversionNote.NullForgivingOperator, new _g382("The C# null-forgiving operator was removed:", _g1719.Note, false));
	}

	// the numbered names of the members above
	internal static void _g1734() => Clear();
	internal static void _g1735(StringBuilder output) => Flush(output);
	internal static void _g1742(ConversionNote kind, string detail = "") => Add(kind, detail);
	internal static void _g1743(StringBuilder output, ConversionNote kind) => Write(output, kind);
	/// <summary>
	/// Forwards unchanged to the three-argument AddConversionFailure, with the same clearing and
	/// reprocessing rules.
	/// </summary>
	internal static void Copyright_LorriVik_g1751(StringBuilder output, bool isReprocessing, Exception exception) => AddConversionFailure(output, isReprocessing, exception);
}

// the notes on declarations
internal static class _g1309
{
	/// <summary>
	/// Registers each kind with Dictionary.Add, so calling it twice on the same dictionary throws
	/// at its first entry.
	/// </summary>
	internal static void _g952(Dictionary<ConversionNote, _g382> messages)
	{
		// Entries flagged true here describe declarations such as members, indexers, operators,
		// records and struct kinds, while the pattern, deconstruction, unsafe, throw and 'with'
		// entries are false.
		messages.Add(ConversionNote._g1262, new _g382("The following member declaration is not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, true));
		messages.Add(ConversionNote.ArrayLowerBound, new _g382("C++ arrays always have a lower bound of zero:", _g1719.Note, false));
		messages.Add(ConversionNote.ArrayUpperBound, new _g382("The upper bound of a C++ array is its size minus one:", _g1719.Note, false));
		messages.Add(ConversionNote.CannotSpecifySeparateIndexerSetLogic, new _g382("C++ cannot specify separate 'set' logic for indexers:", _g1719.Task, true));
		messages.Add(ConversionNote.CasePositionalPattern, new _g382("Positional patterns in 'case' statements are not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		messages.Add(ConversionNote.CPlusCastOperatorsMustConvertFromEnclosingTypeToAnotherType, new _g382("C++ cast operators must convert from the enclosing type to another type:", _g1719.Task, true));
		messages.Add(ConversionNote.CSharpUnsafeCode, new _g382("C# 'unsafe' code is not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		messages.Add(ConversionNote.DeconstructionAssignments, new _g382("Deconstruction assignments are not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		messages.Add(ConversionNote.DeconstructionDeclarations, new _g382("Deconstruction declarations are not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		messages.Add(ConversionNote.DllImportConversion, new _g382("The following DllImport method was converted to a C++ function declaration; check the library it is linked from:", _g1719.Note, true));
		messages.Add(ConversionNote.ExtensionBlock, new _g382("C# extension blocks are not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, true));
		messages.Add(ConversionNote.IsOperatorPatternVariable, new _g382("The following 'is' pattern variable is not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		messages.Add(ConversionNote.LocalFunction, new _g382("Local functions are not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, true));
		messages.Add(ConversionNote.IsOperatorUnsupportedPattern, new _g382("The following 'is' pattern is not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		messages.Add(ConversionNote.PrimaryConstructors, new _g382("Primary constructors are not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, true));
		messages.Add(ConversionNote.RefReadOnlyParameter, new _g382("C++ has no equivalent to 'ref readonly' parameters:", _g1719.Note, true));
		messages.Add(ConversionNote.ThrowExpression, new _g382("The following 'throw' expression is not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		messages.Add(ConversionNote.NoEquivalentToAttributes, new _g382("C++ has no equivalent to C# attributes:", _g1719.Note, true));
		messages.Add(ConversionNote.OperatorsOnlyConvertedIfFirstParameterTypeIsEnclosingType, new _g382("C++ operators are only converted if the first parameter type is the enclosing type:", _g1719.Task, true));
		messages.Add(ConversionNote.PartialConstructors, new _g382("Partial constructors are not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, true));
		messages.Add(ConversionNote.ReadOnlyStruct, new _g382("C++ has no equivalent to a 'readonly' struct:", _g1719.Note, true));
		messages.Add(ConversionNote.RecordsNotConverted, new _g382("C# records are not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, true));
		messages.Add(ConversionNote.RefStruct, new _g382("C++ has no equivalent to a 'ref' struct:", _g1719.Note, true));
		messages.Add(ConversionNote.SwitchOnTuplePattern, new _g382("A 'switch' on a tuple pattern is not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		messages.Add(ConversionNote.WithExpressions, new _g382("'with' expressions are not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
	}
}

// the notes on expressions and .NET method calls
internal static class ElvaLin_g1511
{
	/// <summary>
	/// Fills the dictionary with the expression and .NET call kinds in the same way as the
	/// declaration table, under the same one-registration rule.
	/// </summary>
	internal static void _g952(Dictionary<ConversionNote, _g382> messages)
	{
		messages.Add(ConversionNote.CoalesceOperator, new _g382("The following '??' operator is not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		messages.Add(ConversionNote.CompoundAssignmentOperator, new _g382("The following compound assignment on a property is not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		messages.Add(ConversionNote.ContractsConverted, new _g382("Code contracts were converted to C++ assertions:", _g1719.Note, false));
		// The only Warning among these three tables, and so the one text here that receives the
		// WARNING prefix.
		messages.Add(ConversionNote.CouldNotConfirmAliasAsNamespaceOrType, new _g382("Could not confirm whether this alias is a namespace or a type:", _g1719.Warning, false));
		messages.Add(ConversionNote.ExpressionLambdaAttributes, new _g382("C++ has no equivalent to attributes on lambda expressions:", _g1719.Note, false));
		messages.Add(ConversionNote.IndexOperator, new _g382("The C# index-from-end operator '^' is not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		messages.Add(ConversionNote.NoEquivalentForStringInsertUnlessAssigningToString, new _g382("C++ has no equivalent to 'String.Insert' unless it is assigned to the same string:", _g1719.Task, false));
		messages.Add(ConversionNote.NoEquivalentForStringRemoveUnlessAssigningToString, new _g382("C++ has no equivalent to 'String.Remove' unless it is assigned to the same string:", _g1719.Task, false));
		messages.Add(ConversionNote.NoEquivalentToChecked, new _g382("There is no C++ equivalent to 'checked' in this context:", _g1719.Task, false));
		messages.Add(ConversionNote.NoEquivalentToCompareParameterOfSort, new _g382("There is no C++ equivalent to the comparison parameter of 'Sort':", _g1719.Task, false));
		messages.Add(ConversionNote.NoEquivalentToConvertClassMethod, new _g382("There is no C++ equivalent to this 'System.Convert' method:", _g1719.Task, false));
		messages.Add(ConversionNote.NoEquivalentToDotNetStringMethod, new _g382("There is no C++ equivalent to this .NET String method:", _g1719.Task, false));
		messages.Add(ConversionNote.NoEquivalentToGetLowerBoundForVector, new _g382("There is no C++ equivalent to 'GetLowerBound' for vectors:", _g1719.Task, false));
		messages.Add(ConversionNote.NoEquivalentToToString, new _g382("There is no C++ equivalent to 'ToString' for this type:", _g1719.Task, false));
		messages.Add(ConversionNote.NoEquivalentToUnchecked, new _g382("There is no C++ equivalent to 'unchecked' in this context:", _g1719.Task, false));
		messages.Add(ConversionNote.NoGarbageCollector, new _g382("C++ has no garbage collector; this 'System.GC' call was removed:", _g1719.Note, false));
		// In this table only this entry and the 'required' and static abstract interface entries
		// are flagged as declarations.
		messages.Add(ConversionNote.NonStaticIncrementOrDecrementOperator, new _g382("C++ increment and decrement operators must be non-static:", _g1719.Task, true));
		messages.Add(ConversionNote.NullableReferenceType, new _g382("C++ has no equivalent to C# nullable reference types:", _g1719.Note, false));
		messages.Add(ConversionNote.RangeOperator, new _g382("The C# range operator '..' is not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		messages.Add(ConversionNote.ReferenceEqualsNotConverted, new _g382("'ReferenceEquals' is not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		messages.Add(ConversionNote.RefReturnLocalOrMethodCall, new _g382("'ref' locals and 'ref' returns of method calls are not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		messages.Add(ConversionNote.RequiredOperator, new _g382("C++ has no equivalent to the C# 'required' modifier:", _g1719.Note, true));
		messages.Add(ConversionNote.StaticAbstractInterfaceMethod, new _g382("C++ has no equivalent to static abstract interface methods:", _g1719.Task, true));
		messages.Add(ConversionNote.StringCompareNotConverted, new _g382("This 'String.Compare' call is not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
		messages.Add(ConversionNote.StringEqualsNotConverted, new _g382("This 'String.Equals' call is not converted by " + AppCore.CurrentProductName + ":", _g1719.Task, false));
	}
}
