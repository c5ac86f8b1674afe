/// <summary>
/// Fills a caller-supplied dictionary with seventeen fixed entries, each mapping a C++ conversion
/// note to its message text, a _g1719 category and a boolean flag.
/// </summary>
internal static class CppConversionMessages
{
	/// <summary>
	/// Dictionary.Add throws ArgumentException on a key already present, so the dictionary must not
	/// yet hold any of these notes; a second call on the same dictionary throws at the first
	/// duplicate, leaving any entries added before it in place. A null dictionary fails at the
	/// first Add.
	/// </summary>
	public static void AddMessages(System.Collections.Generic.Dictionary<ConversionNote, _g382> messages)
	{
		messages.Add(ConversionNote.IdentifierIsKeyword, new _g382("... is a keyword in C++. Change the name:", _g1719.Task, false));
		// The six NoDeleteSince entries differ only in the stated reason; all are Task with the
		// flag false, and only the return-or-throw entry omits the manual memory management
		// advice.
		messages.Add(ConversionNote.NoDeleteSinceAssignedToUnknown, new _g382("A 'delete ...' statement was not added since ... was assigned to another object. Handle memory management manually.", _g1719.Task, false));
		messages.Add(ConversionNote.NoDeleteSinceAssignedToField, new _g382("A 'delete ...' statement was not added since ... was assigned to a field. Handle memory management manually.", _g1719.Task, false));
		messages.Add(ConversionNote.NoDeleteSinceAssignedToParameter, new _g382("A 'delete ...' statement was not added since ... was assigned to a parameter. Handle memory management manually.", _g1719.Task, false));
		messages.Add(ConversionNote.NoDeleteSinceAssignedToOuterScopeVariable, new _g382("A 'delete ...' statement was not added since ... was assigned to an outer scope variable. Handle memory management manually.", _g1719.Task, false));
		messages.Add(ConversionNote.NoDeleteSincePassedToMethod, new _g382("A 'delete ...' statement was not added since ... was passed to a method or constructor. Handle memory management manually.", _g1719.Task, false));
		messages.Add(ConversionNote.NoDeleteSinceUsedInReturnOrThrowStatement, new _g382("A 'delete ...' statement was not added since ... was used in a 'return' or 'throw' statement.", _g1719.Task, false));
		messages.Add(ConversionNote.FormatSpecifierIsNotConverted, new _g382("The '...' format specifier is not converted to C++:", _g1719.Task, false));
		// Only this entry, the forward declaration entry and the rectangular vector entry use the
		// Note category; the finalizer and array-to-pointer entries use Warning, and the rest use
		// Task.
		messages.Add(ConversionNote.NoCallToBaseClassDestructor, new _g382("There is no explicit call to the base class destructor in C++:", _g1719.Note, false));
		messages.Add(ConversionNote.ForwardClassDeclarations, new _g382("Forward class declarations:", _g1719.Note, false));
		// The third argument is true only here, on the next line, on the array-to-pointer entry
		// and on the rectangular vector entry.
		messages.Add(ConversionNote.StandardExceptionConstructorRequiresAnArgument, new _g382("This exception's constructor requires an argument:", _g1719.Task, true));
		messages.Add(ConversionNote.StandardExceptionConstructorRequiresOnlyOneArgument, new _g382("This exception's constructor requires only one argument:", _g1719.Task, true));
		messages.Add(ConversionNote.Finalizer, new _g382("There is no equivalent in C++ to finalizer methods:", _g1719.Warning, false));
		// The product name is concatenated when AddMessages runs, so the stored text keeps the
		// value current at that moment.
		messages.Add(ConversionNote.ArrayConvertedToPointer, new _g382(AppCore.CurrentProductName + " has converted this array to a pointer. You will need to call 'delete[]' where appropriate:", _g1719.Warning, true));
		messages.Add(ConversionNote.NoEquivalentToFinallyClause, new _g382("There is no C++ equivalent to the exception 'finally' clause:", _g1719.Task, false));
		messages.Add(ConversionNote.CantUseSharedThisPointerInConstructor, new _g382("You cannot use 'shared_from_this' in a constructor:", _g1719.Task, false));
		// The helper class name and the target language value are likewise captured into the text
		// at call time.
		messages.Add(ConversionNote.RectangularVectorInitialization, new _g382("The following call to the '" + RectangularVectorsFileGenerator.Name + "' helper class reproduces the rectangular array initialization that is automatic in " + TargetLanguage._g69 + ":", _g1719.Note, true));
	}
}
