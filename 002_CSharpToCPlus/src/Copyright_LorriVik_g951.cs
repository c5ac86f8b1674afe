internal static class CppConversionMessages
{
	public static void AddMessages(System.Collections.Generic.Dictionary<Copyright_LorriVik_g381, _g382> messages)
	{
		messages.Add(Copyright_LorriVik_g381.IdentifierIsKeyword, new _g382("... is a keyword in C++. Change the name:", _g1719.Task, false));
		messages.Add(Copyright_LorriVik_g381.NoDeleteSinceAssignedToUnknown, new _g382("A 'delete ...' statement was not added since ... was assigned to another object. Handle memory management manually.", _g1719.Task, false));
		messages.Add(Copyright_LorriVik_g381.NoDeleteSinceAssignedToField, new _g382("A 'delete ...' statement was not added since ... was assigned to a field. Handle memory management manually.", _g1719.Task, false));
		messages.Add(Copyright_LorriVik_g381.NoDeleteSinceAssignedToParameter, new _g382("A 'delete ...' statement was not added since ... was assigned to a parameter. Handle memory management manually.", _g1719.Task, false));
		messages.Add(Copyright_LorriVik_g381.NoDeleteSinceAssignedToOuterScopeVariable, new _g382("A 'delete ...' statement was not added since ... was assigned to an outer scope variable. Handle memory management manually.", _g1719.Task, false));
		messages.Add(Copyright_LorriVik_g381.NoDeleteSincePassedToMethod, new _g382("A 'delete ...' statement was not added since ... was passed to a method or constructor. Handle memory management manually.", _g1719.Task, false));
		messages.Add(Copyright_LorriVik_g381.NoDeleteSinceUsedInReturnOrThrowStatement, new _g382("A 'delete ...' statement was not added since ... was used in a 'return' or 'throw' statement.", _g1719.Task, false));
		messages.Add(Copyright_LorriVik_g381.FormatSpecifierIsNotConverted, new _g382("The '...' format specifier is not converted to C++:", _g1719.Task, false));
		messages.Add(Copyright_LorriVik_g381.NoCallToBaseClassDestructor, new _g382("There is no explicit call to the base class destructor in C++:", _g1719.Note, false));
		messages.Add(Copyright_LorriVik_g381.ForwardClassDeclarations, new _g382("Forward class declarations:", _g1719.Note, false));
		messages.Add(Copyright_LorriVik_g381.StandardExceptionConstructorRequiresAnArgument, new _g382("This exception's constructor requires an argument:", _g1719.Task, true));
		messages.Add(Copyright_LorriVik_g381.StandardExceptionConstructorRequiresOnlyOneArgument, new _g382("This exception's constructor requires only one argument:", _g1719.Task, true));
		messages.Add(Copyright_LorriVik_g381.Finalizer, new _g382("There is no equivalent in C++ to finalizer methods:", _g1719.Warning, false));
		messages.Add(Copyright_LorriVik_g381.ArrayConvertedToPointer, new _g382(AppCore.CurrentProductName + " has converted this array to a pointer. You will need to call 'delete[]' where appropriate:", _g1719.Warning, true));
		messages.Add(Copyright_LorriVik_g381.NoEquivalentToFinallyClause, new _g382("There is no C++ equivalent to the exception 'finally' clause:", _g1719.Task, false));
		messages.Add(Copyright_LorriVik_g381.CantUseSharedThisPointerInConstructor, new _g382("You cannot use 'shared_from_this' in a constructor:", _g1719.Task, false));
		messages.Add(Copyright_LorriVik_g381.RectangularVectorInitialization, new _g382("The following call to the '" + RectangularVectorsFileGenerator.Name + "' helper class reproduces the rectangular array initialization that is automatic in " + _g42._g69 + ":", _g1719.Note, true));
	}
}
