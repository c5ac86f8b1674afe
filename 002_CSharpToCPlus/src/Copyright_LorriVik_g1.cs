using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.InteropServices;


#pragma warning disable CA2214
#pragma warning disable CA2201

/// <summary>
/// Scans one source file line by line and feeds the type, member and scope databases. fileType
/// selects which pass runs, so the same file is read once per pass with different records written.
/// State carried across lines covers method body depth, type and namespace brace depth, enum and
/// interface mode, and open conditional directives.
/// </summary>
public static class SourceInfoPass
{
	// This pass acquires type information from source code and writes it to DB's.
	public static void AcquireSourceInfo(string source, FileTypes fileType, bool startsInMethodBody, string filePath, string projectName)
	{
		bool profile = ConversionDiagnostics.IsTraceModeGetter;
		int startTicks = 0;
		if (profile)
		{
			startTicks = Environment.TickCount;
		}

		List<string> lines = TextUtil.SplitLines(source);

		// Scope state is a shared instance, so it is set up for this file before any line is read.
		ScopeState.Instance.BeginFile(true, filePath); // initialize namespace for file

		bool inMethodBody = startsInMethodBody;
		// When parsing starts inside a body, the depth begins at 1. The body's own closing brace
		// then brings it back to 0 and clears inMethodBody.
		int braceDepth = (startsInMethodBody ? 1 : 0);

		Dictionary<string, string> typeAliases = new Dictionary<string, string>(); // dictionary of DotNet type names to .cs type names - aliases
		Dictionary<string, string> usingAliases = new Dictionary<string, string>(); // dictionary of using namespaces to aliases
		Dictionary<string, string> namespaceAliases = new Dictionary<string, string>(); // dictionary of included namespaces to aliases
		Dictionary<string, string> staticClasses = new Dictionary<string, string>(); // dictionary of static classes

		// enum status info:
		bool inEnum = false;
		string enumName = "";

		// region tracking:
		BraceCounter typeBraces = new BraceCounter(); // normal
		BraceCounter namespaceBraces = new BraceCounter(); // used for namespace tracking

		// if directive tracking:
		Stack<ScopeState> conditionalScopes = new Stack<ScopeState>();

		// interface status info:
		bool inInterface = false;
		string interfaceName = "";
		string qualifiedInterfaceName = "";

		// Declared types are cleared per file, so names from a previous file are not carried over.
		DeclaredTypes.Reset();

		try
		{
			LinePreparer.Prepare(lines);

			for (int lineIndex = 0; lineIndex < lines.Count; lineIndex++)
			{
				if (AppCore.IsCancelled)
				{
					// The finally block still runs on cancellation, clearing the status line and
					// recording timing.
					return;
				}

				string line = lines[lineIndex];

				try
				{
					// These lines are skipped before the status line or trace sees them.
					if (line == "ignore")
					{
						continue;
					}

					ParserStatus.CurrentLine = line;

					if (profile)
					{
						ConversionDiagnostics.AddTrace(line, "AcquireSourceInfoPass(" + fileType.ToString() + ")", filePath, false);
					}

					// Blank and disabled lines are skipped before Progress.Tick, so only lines
					// that reach parsing are counted.
					if (string.IsNullOrWhiteSpace(line) || TextUtil.StartsWithToken(line, 0, CommentParser.DisabledLineMarker, true, true))
					{
						continue;
					}

					Progress.Tick();

					// Collect comments in case we need them for documentation extraction.

					string comment; // comment portion of the line will be returned here
					CommentParser.Split(ref line, out comment);

					ParserStatus.CurrentCode = line; // this is the line without its comment portion

					string trimmed = line.Trim();

					// A line made only of ')' characters, or outside VB also ';' characters,
					// declares nothing.
					if (Language.IsVB ? trimmed.Trim(')').Length == 0 : trimmed.Trim(')', ';').Length == 0)
					{
						continue;
					}

					if (trimmed.StartsWith('['))
					{
						bool hasFlags = TextUtil.IndexOfWord(trimmed, "Flags", 0, true) > -1 || TextUtil.IndexOfWord(trimmed, "FlagsAttribute", 0, true) > -1;

						// After attributes are removed, the rest of the line, as in
						// "[Serializable] class X", continues through normal parsing.
						CSharpToCPlusHelpers.RemoveAttributes(ref line);
						trimmed = line.Trim();

						if (trimmed.Length == 0)
						{
							continue; // entire line is an attribute
						}
					}
					else if (trimmed.StartsWith('#'))
					{
                        // Conditional directives keep a stack with one entry per open #if. An
                        // active branch pushes a snapshot of the scope state and an inactive one
                        // pushes null, so nesting stays balanced and each #endif pops its own
                        // entry.
                        if (Language.IsVB && StringMatch.StartsWith(trimmed, "#If") || !Language.IsVB && StringMatch.StartsWith(trimmed, "#if"))
						{
							if (CodeHelpers.IsActiveBranch(lines, lineIndex + 1))
							{
								conditionalScopes.Push(ScopeState.Instance.Snapshot);
							}
							else
							{
								conditionalScopes.Push(null);
							}
						}
						else if (Language.IsVB && StringMatch.StartsWith(trimmed, "#Else") || !Language.IsVB && (StringMatch.StartsWith(trimmed, "#else") || StringMatch.StartsWith(trimmed, "#elif")))
						{
							if (conditionalScopes.Count > 0 && conditionalScopes.Peek() is not null)
							{
								// Restoring the snapshot taken at the matching #if makes the
								// alternate branch start from the same scope state as the first
								// branch. Nothing is restored when the #if branch was inactive
								// (null entry) or when there is no open #if.
								ScopeState.RestoreSnapshot(conditionalScopes);
							}
						}
						else if (Language.IsVB && StringMatch.StartsWith(trimmed, "#End If") || !Language.IsVB && StringMatch.StartsWith(trimmed, "#endif"))
						{
							if (conditionalScopes.Count > 0)
							{
								conditionalScopes.Pop();
							}
						}

						// Every directive line ends here, including ones not matched above, such
						// as #region.
						continue;
					}

					// A lone "{" opens both brace counters. braceDepth is counted only inside a
					// method body.
					if (trimmed == "{")
					{
						typeBraces.Open();

						if (inMethodBody)
						{
							braceDepth++;
						}

						namespaceBraces.Open();

						continue;
					}

					// trimmed is never empty here, because blank lines and lines left empty after
					// attribute removal were skipped above. That keeps [0] in range.
					if (trimmed[0] == '}')
					{
						// In enum mode the first closing brace ends the enum.
						if (inEnum) // if processing enum
						{
							inEnum = false;
							enumName = "";
						}

						typeBraces.Close();

						// A depth of 0 means the current type's braces are balanced. After EndType
						// the scope may be back inside an enclosing interface, so the interface
						// state is reloaded from the scope. That way members following a nested
						// type are still recorded against the interface.
						if (typeBraces.Depth == 0) // if end of type declaration
						{
							typeBraces.Clear();

							ScopeState.Instance.EndType();

							if (ScopeState.Instance.CurrentTypeKind == TypeKind.InterfaceType)
							{
								inInterface = true;
								interfaceName = ScopeState.Instance.CurrentTypeName();
								qualifiedInterfaceName = SourceScope.Path;
							}
							else
							{
								inInterface = false;
								interfaceName = "";
								qualifiedInterfaceName = "";
							}
						}

						// Header cases reset braceDepth to 0, so the body's "{" raises it to 1 and
						// the matching "}" returns it to 0, which ends method body mode.
						if (inMethodBody)
						{
							braceDepth--;

							if (braceDepth == 0)
							{
								inMethodBody = false;
							}
						}

						// The namespace counter is reset at each namespace statement and is only
						// closed while a namespace is open. Reaching 0 ends that namespace.
						if (ScopeState.Instance.NamespaceDepth > 0) // if processing a namespace
						{
							namespaceBraces.Close(); // decrement the namespace brace counter as well

							if (namespaceBraces.Depth == 0)
							{
								ScopeState.Instance.EndNamespace();
								namespaceBraces.Clear();
							}
						}

						continue;
					}

#region Replacements

					// Alias replacements run before classification, so declarations are classified
					// and recorded with the substituted names. typeAliases is applied only for VB,
					// C++ and Java.
					Copyright_LorriVik_g1426._g1454(ref line);

					CSharpToCPlusHelpers.ApplyTypeAliases(ref line, usingAliases);
					CSharpToCPlusHelpers.ApplyTypeAliases(ref line, namespaceAliases);
					CSharpToCPlusHelpers.ApplyTypeAliases(ref line, staticClasses);

					if (Language.IsVB || Language.IsCpp || Language.IsJava)
					{
						CSharpToCPlusHelpers.ApplyTypeAliases(ref line, typeAliases);
					}

					CSharpToCPlusHelpers.CollapseAccessorBlock(ref line, lines, lineIndex, ref comment); // make dotNET API replacements

#endregion

					// While inEnum is set, every line is consumed by this block and nothing below
					// sees it. Values are recorded only in the Members pass and only when the
					// header produced a name. For example, "A = 1, B," in enum Color under
					// namespace N records A and B with qualified enum name "N.Color".
					if (inEnum)
					{
							if (fileType == FileTypes.Members && enumName.Length > 0 && !string.IsNullOrWhiteSpace(line) && line.Trim() != "{")
							{
								CSharpToCPlusHelpers.RemoveCheckedExpressions(ref line, out bool _);

								// Trailing commas and spaces are trimmed first, so the last item
								// is not an empty string. Any empty items that remain are skipped
								// below.
								List<string> enumValues = TextUtil.SplitTopLevel(line.TrimEnd(',', ' '), ',', false);

								for (int valueIndex = 0; valueIndex < enumValues.Count; valueIndex++)
								{
									string enumValue = enumValues[valueIndex].Trim();

									if (enumValue.Length > 0)
									{
										string qualifiedEnumName, valueName;

										if (enumValue.StartsWith('['))
										{
											CSharpToCPlusHelpers.RemoveAttributes(ref enumValue, out List<string> attribute);
										}

										if (SourceScope.Path.Length > 0)
										{
											qualifiedEnumName = SourceScope.Path + "." + enumName;
										}
										else
										{
											qualifiedEnumName = enumName;
										}

										if (Language.IsCpp) // if C++
										{
											string valueExpression;

											// The recorded value name is the text before '='. A
											// value without '=' is recorded as is.
											int equalsIndex = enumValue.IndexOf('=');

											if (equalsIndex > -1)
											{
												valueName = enumValue.Substring(0, equalsIndex).Trim();

												valueExpression = enumValue.Substring(equalsIndex + 1).Trim();

												if (valueExpression.Length > 0)
												{
													valueExpression = CodeHelpers.EvaluateConstant(valueExpression);
												}
											}
											else
											{
												valueName = enumValue;
												valueExpression = null;
											}

											MemberDatabase.Instance.AddEnumMember(valueName, enumName, qualifiedEnumName);
										}
										else
										{
											int assignIndex = enumValue.IndexOf('=');

											if (assignIndex > -1)
											{
												valueName = enumValue.Substring(0, assignIndex).Trim();
											}
											else
											{
												valueName = enumValue;
											}

											MemberDatabase.Instance.AddEnumMember(valueName, enumName, qualifiedEnumName);
										}
									}
								}
							}

						continue;
					}

					// Computed once and used by both the interface check and the general
					// classification.
					bool spansLines = HeaderCursor.SpansLines(line, lines, lineIndex);

					LineKind interfaceKind = LineKind.None;
					if (inInterface) //this is the for the edge case where there is not a newline between the 'interface' keyword and the start of the interface method in VB.NET
					{
						// Interface lines are classified with an empty type name and the interface
						// flag set.
						interfaceKind = DeclarationParser.Classify(line, spansLines, "", true, out bool _);

						if (interfaceKind == LineKind.EventDeclaration)
						{
							// Interface events are stored only in the Declarations pass, which
							// then stops processing this line. Other passes fall through.
							if (fileType == FileTypes.Declarations)
							{
								MemberDatabase.Instance.AddInterfaceEvent(line, qualifiedInterfaceName, ScopeState.Instance.TypeParameters == null ? 0 : ScopeState.Instance.TypeParameters.Count);
								continue;
							}
						}

						if (interfaceKind == LineKind.StandardMethodHeader || (interfaceKind == LineKind.PropertyMethodHeader && !DeclarationParser.HasAccessorsOnLine(line)))
                        {
                            if (!DeclarationParser.EndsWithoutBody(line)) // this takes care of interface methods that use a '(' in their default values
                            {
                                // The header continues past this line, so the cursor is moved over
                                // its remaining lines.
                                HeaderCursor.SkipHeader(lines, lineIndex);
                            }
                        }

                        if (interfaceKind == LineKind.None) // For interfaces, a line identified with the cursor as a method header is guaranteed to not terminate on this same line.
						{                        // With this in mind, if neither a Property Method Header nor a Method Header was identified, the result will have been
							if (line.EndsWith('}'))// because of a lack of a '(' or parameters list. Thus, a Property Method Header needs to be forced.
							{
								interfaceKind = LineKind.PropertyMethodHeader;
							}
							else
							{
								interfaceKind = LineKind.StandardMethodHeader;
							}
						}

						if (interfaceKind == LineKind.PropertyMethodHeader || interfaceKind == LineKind.StandardMethodHeader)
						{
							// Only the Declarations pass records interface methods and moves on.
							// Equality and conversion operators are not recorded as interface
							// methods.
							if (fileType == FileTypes.Declarations)
							{
								if (!DeclarationParser.IsEqualityOperator(line) && !DeclarationParser.IsConversionOperator(line))
								{
									ScopeState.Instance.EnterMember(line);

									MemberDatabase.Instance.AddInterfaceMethod(line, qualifiedInterfaceName, ScopeState.Instance.TypeParameters ?? Array.Empty<string>());

									ScopeState.Instance.ExitMember(); // leave the member scope entered above
								}
								continue;
							}
						}

						// In the Members pass, references are recorded for every interface line
						// reaching this point.
						if (fileType == FileTypes.Members)
						{
							MemberDatabase.Instance.RecordReferences(line, namespaceAliases, filePath);
						}
					}

					bool accessorsOnLine = false;

					LineKind kind;
					// Inside a method body every line is method logic. Declarations there are
					// never classified as members.
					if (inMethodBody)
					{
						kind = LineKind.MethodLogic;
					}
					else if (interfaceKind == LineKind.StandardMethodHeader)
					{
						kind = LineKind.StandardMethodHeader;
					}
					else if (interfaceKind == LineKind.PropertyMethodHeader)
					{
						kind = LineKind.PropertyMethodHeader;
					}
					else if (interfaceKind == LineKind.EventDeclaration)
					{
						kind = LineKind.EventDeclaration;
					}
					else if (spansLines && StringMatch.Contains(line, "=>"))
                    {
						if (DeclarationParser.IsEventAssignment(line))
						{
                            kind = LineKind.EventDeclaration;
						}
                        else
						{
                            kind = LineKind.FieldDeclaration;
                        }
                        inMethodBody = true;
                        braceDepth = 0;
					}
					else
					{
						kind = DeclarationParser.Classify(line, spansLines, ScopeState.Instance.CurrentTypeName(), false, out bool _);
						// Partial constructor definitions are dropped without further processing.
						if (kind == LineKind.PartialConstructorDefinition)
						{
							continue;
						}

						// Inline accessors are looked for only on property headers that carry a
						// body on the same line and are outside an interface.
						accessorsOnLine = kind == LineKind.PropertyMethodHeader && !DeclarationParser.EndsWithoutBody(line) && !inInterface && DeclarationParser.HasAccessorsOnLine(line);

						// The accessorsOnLine variable indicates that there are property accessors defined to the right that need to be looked for...

                        if (accessorsOnLine)
                        {
							line = TextUtil.ReplaceWord(line, "readonly ", "", false, true);

							if (fileType == FileTypes.Members) // if Options.FileTypes.Members
							{
								// A property with a private getter or setter is never converted to
								// a field. When conversion succeeds, its accessors are no longer
								// recorded.
								if (Options.Current.ConvertSimpleProperties && StringMatch.IndexOf(line, "private set") == -1 && StringMatch.IndexOf(line, "private get") == -1)
								{
									// If the property could be converted as a simple property, the accessors
									// on this line no longer need to be looked for.
									if (VariableConversions.ConvertAutoPropertyToField(ref line, ref kind, ScopeState.Instance.MemberScope))
									{
										accessorsOnLine = false;
									}
								}
								if (accessorsOnLine)
								{
                                    if (fileType == FileTypes.Members) // if Options.FileTypes.Members
                                    {
                                        TypeEntry propertyOwner = MemberDatabase.Instance.CurrentType;

                                        if (propertyOwner is not null)
                                        {
                                            propertyOwner.AddInlineAccessors(line);
                                        }
                                    }
                                }
							}
						}
					}

					switch (kind)
					{
						case LineKind.ExtensionBlock:
							HeaderCursor.MoveToEnd(ref line, lines, lineIndex);
							break;
						case LineKind.DelegateDeclaration:
							string delegateName = DeclarationParser.GetDelegateName(line);
                            if (delegateName.Length > 0 && fileType == FileTypes.Declarations)
							{
								ScopeState.Instance.EnterMember(line);

								MemberDatabase.Instance.AddDelegate(line, delegateName, filePath, projectName);

								ScopeState.Instance.ExitMember(); // leave the member scope entered above
							}
							break;
						// Constructors always enter method body mode. Only non-static constructors
						// are recorded, and only in the Members pass.
						case LineKind.ConstructorMethodHeader:
							inMethodBody = true; // Force the following parsing loops to be aware that this is a method body
							braceDepth = 0;

							if (fileType == FileTypes.Members && TextUtil.IndexOfWord(line, Keywords.Static, 0, true) <= -1) // if the constructor isn't static
							{
								MemberDatabase.Instance.RecordReferences(line, namespaceAliases, filePath);
								MemberDatabase.Instance.AddConstructor(line); // add constructor definition to db
							}
							break;
						case LineKind.OperatorMethodHeader:
							if (DeclarationParser.IsConversionOperator(line) || DeclarationParser.IsEqualityOperator(line)) // if conversion operator or operator == or operator !=, field initialization uses them as well, so don't treat like a method body
							{
								HeaderCursor.MoveToEnd(ref line, lines, lineIndex); // do not treat as a method definition
							}
							else
							{
                                inMethodBody = true; // Force the following parsing loops to be aware that this is a method body
                                braceDepth = 0;

								// Each operator not yet known is registered once.
								if (!DeclarationParser.IsOperatorKnown(line))
								{
									DeclarationParser.RegisterOperator(line);
								}

								if (fileType == FileTypes.Declarations)
								{
									TypeEntry operatorOwner = MemberDatabase.Instance.CurrentType;

									if (operatorOwner is not null)
									{
										operatorOwner.AddOperator(line);
									}
								}
								else if (fileType == FileTypes.Members)
								{
									MemberDatabase.Instance.RecordReferences(line, namespaceAliases, filePath);
								}
							}
                            break;
						case LineKind.StandardMethodHeader: case LineKind.PropertyMethodHeader: case LineKind.APIDeclaration:
							// In the Members pass, property headers are registered through
							// AddAccessorProperty before the remaining handling.
							if (kind == LineKind.PropertyMethodHeader && fileType == FileTypes.Members)
							{
								AddAccessorProperty(line, lines, lineIndex);
							}

							if (kind == LineKind.StandardMethodHeader)
							{
								ScopeState.Instance.EnterMember(line);

								if (DeclarationParser.HasNoBody(line, spansLines))
								{
									break;
								}

								// A header starting with '~' enters method body mode and is not
								// recorded.
								if (TextUtil.StartsWithToken(line, 0, '~', true))
								{
									inMethodBody = true; // Force the following parsing loops to be aware that this is a method body

									break;
								}
							}
							else if (kind == LineKind.APIDeclaration)
							{
								// The Declare keyword is stripped from API declarations before
								// their name and type are read.
								line = TextUtil.ReplaceWord(line, Keywords.Declare + " ", "", false, true);
							}

							if (DeclarationParser.IsConversionOperator(line) || DeclarationParser.IsEqualityOperator(line)) // if conversion operator or operator == or operator !=, field initialization uses them as well, so don't treat like a method body
							{
								if (spansLines)
								{
									HeaderCursor.MoveToEnd(ref line, lines, lineIndex); // do not treat as a method definition
								}
								else
								{
									// A single-line equality or conversion operator is commented
									// out rather than parsed.
									line = CommentParser.CommentOut(line);
								}
							}
							else
							{
								// Body mode is entered only when the header has a body, is not in
								// an interface, has no inline accessors and is not an API
								// declaration.
								if (!DeclarationParser.EndsWithoutBody(line) && !inInterface && !accessorsOnLine && kind != LineKind.APIDeclaration)
								{
									inMethodBody = true; // Force the following parsing loops to be aware that this is a method body
									braceDepth = 0;
								}

								if (fileType == FileTypes.Declarations)
								{
									string memberName = DeclarationParser.GetMemberName(line);

									if (kind == LineKind.PropertyMethodHeader)
									{
										// Indexers outside interfaces are not added here. Inside
										// interfaces they fall through to the bracket check.
										if (!inInterface && DeclarationParser.IsIndexer(line)) // if not being called within an interface type
										{
											// don't add indexer definitions
										}
										else
										{
											if (DeclarationParser.HasBracketSuffix(line))
											{
												int closeBracket = line.LastIndexOf(']');

												if (closeBracket > -1 && Brackets.FindOpen(line, closeBracket) > -1)
												{
													if (Language.IsCpp || Language.IsJava)
													{
														// For example, "public int this[int i]" yields
														// member name "this", which becomes "Item" for C++
														// and Java.
														if (memberName == Keywords.This)
														{
															memberName = "Item"; // override ambiguous name with the name in the DB
														}
													}

													DeclarationParser.GetIndirection(line, true, out int pointerDepth, out int arrayDepth);

													string typeText = DeclarationParser.GetTypeText(line); // handle deeper arrays, and deeper nullable types

													MemberDatabase.Instance.AddIndexer(pointerDepth, arrayDepth, memberName, typeText, false);
												}
											}
										}
									}

									if (TextUtil.IndexOfWord(line, Keywords.Static, 0, true) > -1) // if it's a static member - member only taken for compilable extension methods
									{
										TypeEntry staticOwner = MemberDatabase.Instance.CurrentType;

										if (staticOwner is not null)
										{
											DeclarationParser.GetIndirection(line, false, out int staticPointerDepth, out int staticArrayDepth);

											string memberType = DeclarationParser.GetTypeText(line); // handle deeper arrays, and deeper nullable types

											if (kind == LineKind.PropertyMethodHeader)
											{
												staticOwner.AddStaticProperty(memberName, memberType.EndsWith(']'), MemberOrigin.UserCode, DeclarationParser.IsIndexer(line));
											}
											else
											{
												staticOwner.AddStaticMethod(memberName, (memberType.Length > 0), staticPointerDepth, staticArrayDepth, memberType.EndsWith(']'), MemberOrigin.UserCode, DeclarationParser.IsIndexer(line), ScopeState.Instance.MemberContext);
											}
										}
									}
								}
								else if (fileType == FileTypes.Members)
								{
									MemberDatabase.Instance.RecordReferences(line, namespaceAliases, filePath);
									MemberDatabase.Instance.AddMethod(line, kind, lines, lineIndex, interfaceName, inInterface, ScopeState.Instance.MemberContext);
								}

								if (kind == LineKind.StandardMethodHeader)
								{
									ScopeState.Instance.ExitMember(); // leave the member scope entered above
								}
							}
							break;
						case LineKind.ClassHeader:
							{
								string className = DeclarationParser.GetClassName(line);

								DeclarationParser.GetConstraints(line, out List<string> genericParameters, out Dictionary<string, List<string>> constraints); // gathers both types of generic constraints - the inline where clause and the subsequent line where clause

								if (className.Length > 0 && fileType == FileTypes.Declarations)
								{
									TypeDatabase.AddType(ScopeState.Instance.FileKey, ScopeState.Instance.TypePath, className, filePath, projectName, false, genericParameters);

									MemberDatabase.Instance.RecordReferences(line, namespaceAliases, filePath);
								}

								string baseClass; // base component of class signature is returned in this variable
								List<BaseTypeRef> baseInterfaces; // interface components of class signature is returned in this list
								string baseClassText;
								List<string> baseTypeArguments; // generic arguments of the base class
								List<string> typeParameters; // generic parameters of the class

								if (fileType == FileTypes.Declarations)
								{
									TypeEntry declaredClass = MemberDatabase.Instance.CurrentType;
									if (declaredClass is not null)
									{
										declaredClass.MarkDeclared(className);
									}
								}

								// The reset comes before the type begins, so the type's own "{"
								// brings the depth to 1.
								typeBraces.Reset(); // make sure the type brace depth starts at zero

								DeclarationParser.ParseTypeSignature(line, TypeKind.ClassType, out baseClass, out baseInterfaces, out baseClassText, out baseTypeArguments, out typeParameters);

								ScopeState.Instance.BeginType(className, genericParameters, constraints, TypeKind.ClassType, typeParameters);

								ScopeState.Instance.SetBaseClass(baseClass, baseClassText); // store the base class and a qualified version of it

								if (className.Length > 0)
								{
									if (typeParameters is not null) // if this is a generic class definition
									{
										ScopeState.Instance.SetGenericParameters(typeParameters);
									}

									if (baseClass.Length > 0)
									{
										int baseIndirection = PointerSuffix.Count(baseClassText); // pointer suffix of base class

										ScopeState.Instance.SetBaseIndirection(baseClass, baseIndirection);

										string qualifiedBaseClass = CodeHelpers.QualifyTypeName(baseClass);

										if (fileType == FileTypes.UserBaseClassMembers) // if Options.FileTypes.UserBaseClassMembers
										{
											// Failures while loading base members are swallowed,
											// so an unresolvable base type does not stop the rest
											// of the class header from being processed.
											try
											{
												BaseMembers.Load(MemberDatabase.Instance.CurrentType);
											}
											catch
											{
											}
										}
										else if (fileType == FileTypes.Declarations)
										{
											try
											{
												MemberMemory.Instance.Memorize(baseClass, qualifiedBaseClass, className, baseIndirection); // memorize members of the base class
											}
											catch
											{
											}
										}
										else if (fileType == FileTypes.BaseClasses && baseClass.Length > 0)
										{
											TypeEntry derivedClass = MemberDatabase.Instance.CurrentType;
											if (derivedClass is not null && derivedClass.Kind == TypeKind.ClassType)
											{
												BaseMembers.Register(baseClass, baseClassText, baseIndirection);
												derivedClass.MarkDerived();
											}
										}
									}

                                    string currentNamespace = SourceScope.Path; // current namespace

                                    if (fileType == FileTypes.Declarations)
									{
										TypeEntry classEntry = MemberDatabase.Instance.CurrentType;
										// An entry is created only when no current type exists, so
										// the class is added once.
										if (classEntry is null)
										{
											classEntry = new TypeEntry(className, currentNamespace, TypeKind.ClassType, false, DeclarationParser.GetGenericParameters(line));
											MemberDatabase.Instance.AddType(className, classEntry);
											classEntry.CaptureDeclaration(lines, lineIndex);
										}

										DeclaredTypes.Add(ScopeState.Instance.FileKey, className);
									}
									else if (fileType == FileTypes.BaseClasses)
									{
										TypeEntry baseClassOwner = MemberDatabase.Instance.CurrentType;
										if (baseClassOwner is not null)
										{
											if (baseInterfaces is not null) // store base interface for each concrete type
											{
												foreach (BaseTypeRef baseInterface in baseInterfaces)
												{
													baseClassOwner.AddBaseInterface(baseInterface);
												}
											}

											if (baseClass.Length > 0) // store base class for each concrete type
											{
												string erasedBaseClass;
												// The base class name is erased using its generic
												// argument count. A null argument list counts as 0.
												if (baseTypeArguments is not null)
												{
													erasedBaseClass = GenericErasure.Erase(baseClass, baseTypeArguments.Count);
												}
												else
												{
													erasedBaseClass = GenericErasure.Erase(baseClass, 0);
												}
												baseClassOwner.SetBaseClass(baseClass, erasedBaseClass, baseClassText);
											}
										}
									}
									else if (fileType == FileTypes.Members && !(TextUtil.IndexOfWord(line, Keywords.Static, 0, true) > -1)) // if it's a not a static class
									{
										MemberDatabase.Instance.AddMember(PseudoMembers.Self, true, className, className, false, false, false, false, "", "", false, false, className);

										if (baseClass.Length > 0)
										{
											string translatedBaseClass = Copyright_LorriVik_g1426._g1445(baseClass); // convert from fully-qualified dotNET to fully qualified C++, Java, Python

											MemberDatabase.Instance.AddMember(PseudoMembers.Base, true, className, translatedBaseClass, false, false, false, false, "", "", false, false, baseClass);
										}
									}
								}
							}
							break;
						case LineKind.StructureHeader:
							{
								string structName = DeclarationParser.GetStructName(line);

								if (structName.Length > 0)
								{
									DeclarationParser.GetConstraints(line, out List<string> structGenericParameters, out Dictionary<string, List<string>> structConstraints); // gathers both types of generic constraints - the inline where clause and the subsequent line where clause

									string structBase; // base component of struct signature is returned in this variable
									List<BaseTypeRef> structInterfaces; // interface components of struct signature is returned in this list
									string structBaseText;
									List<string> structBaseArguments;
									List<string> structTypeParameters; // generic parameters of the struct

									if (fileType == FileTypes.Declarations)
									{
										TypeDatabase.AddType(ScopeState.Instance.FileKey, ScopeState.Instance.TypePath, structName, filePath, projectName, false, structGenericParameters);

										MemberDatabase.Instance.RecordReferences(line, namespaceAliases, filePath);

										string structNamespace = SourceScope.Path; // current namespace

										string qualifiedStructName = (structNamespace.Length > 0 ? structNamespace + "." : "") + structName; // qualified struct name

										// The struct is looked up by qualified name and generic
										// parameter count. A new entry is made only when none is
										// found.
										TypeEntry structEntry = MemberDatabase.Instance.FindType(qualifiedStructName, structGenericParameters is null ? 0 : structGenericParameters.Count);

										if (structEntry is null)
										{
											// readonly is detected only by the literal sequence
											// "readonly struct".
											bool isReadonly = StringMatch.IndexOf(line, Keywords.Readonly + " " + Keywords.Struct) > -1;

											structEntry = new TypeEntry(structName, qualifiedStructName, TypeKind.DotNetStructType, isReadonly, DeclarationParser.GetGenericParameters(line));

											MemberDatabase.Instance.AddType(structName, structEntry);
										}

										DeclaredTypes.Add(ScopeState.Instance.FileKey, structName);

										if (structEntry is not null)
										{
											structEntry.MarkDeclared(structName);
										}
									}

									typeBraces.Reset(); // make sure the type brace depth starts at zero

									DeclarationParser.ParseTypeSignature(line, TypeKind.DotNetStructType, out structBase, out structInterfaces, out structBaseText, out structBaseArguments, out structTypeParameters);

									ScopeState.Instance.BeginType(structName, structGenericParameters, structConstraints, TypeKind.DotNetStructType, structTypeParameters);

									if (structTypeParameters is not null) // if this is a generic struct definition
									{
										ScopeState.Instance.SetGenericParameters(structTypeParameters);
									}

									if (fileType == FileTypes.Members) // if Options.FileTypes.Members
									{
										MemberDatabase.Instance.AddMember(PseudoMembers.Self, true, structName, structName, false, false, false, false, "", "", false, false, structName);
									}
									else if (fileType == FileTypes.BaseClasses)
									{
										TypeEntry structType = MemberDatabase.Instance.CurrentType;

										if (structType is not null && structInterfaces is not null)
										{
											foreach (BaseTypeRef structInterface in structInterfaces) // store base interface for each concrete type
											{
												structType.AddBaseInterface(structInterface);
											}
										}
									}
								}
							}
							break;
						case LineKind.InterfaceHeader:
							// Interface mode is entered even when no name could be read. Only
							// named interfaces are recorded.
							inInterface = true;

							typeBraces.Reset();

							interfaceName = DeclarationParser.GetInterfaceName(line);
							if (interfaceName.Length > 0)
							{
								string interfaceNamespace = SourceScope.Path; // current namespace
								qualifiedInterfaceName = (interfaceNamespace.Length > 0 ? interfaceNamespace + "." : "") + interfaceName;

								DeclarationParser.GetConstraints(line, out List<string> interfaceGenericParameters, out Dictionary<string, List<string>> interfaceConstraints); // gathers both types of generic constraints - the inline where clause and the subsequent line where clause

								if (fileType == FileTypes.Declarations)
								{
									MemberDatabase.Instance.AddInterface(line, interfaceName, qualifiedInterfaceName, (interfaceGenericParameters is null ? 0 : interfaceGenericParameters.Count), filePath, projectName, interfaceGenericParameters);
									MemberDatabase.Instance.RecordReferences(line, namespaceAliases, filePath);

									TypeEntry interfaceEntry = MemberDatabase.Instance.CurrentType;

									if (interfaceEntry is not null)
									{
										interfaceEntry.MarkDeclared(interfaceName);
									}
								}

								DeclarationParser.ParseTypeSignature(line, TypeKind.InterfaceType, out string interfaceBase, out List<BaseTypeRef> interfaceBases, out string interfaceBaseText, out List<string> interfaceBaseArguments, out List<string> interfaceTypeParameters);

								ScopeState.Instance.BeginType(interfaceName, interfaceGenericParameters, interfaceConstraints, TypeKind.InterfaceType, interfaceTypeParameters);

								if (fileType == FileTypes.UserBaseClassMembers ||
								   fileType == FileTypes.Declarations ||
								   fileType == FileTypes.BaseClasses)
								{
									if (interfaceBases is not null) // if has Base interface(s)
									{
										using (List<BaseTypeRef>.Enumerator baseEnumerator = interfaceBases.GetEnumerator())
										{
											while (baseEnumerator.MoveNext())
											{
												BaseTypeRef baseInterface = baseEnumerator.Current;

												if (fileType == FileTypes.UserBaseClassMembers) // if Options.FileTypes.UserBaseClassMembers
												{
													try
													{
														BaseMembers.LoadInterface(baseInterface.Name, baseInterface.QualifiedName, baseInterface.Suffix);
													}
													catch
													{
													}
												}
												else if (fileType == FileTypes.Declarations)
												{
													try
													{
														MemberMemory.Instance.Memorize(baseInterface.Name, baseInterface.QualifiedName, interfaceName, baseInterface.Indirection);
													}
													catch
													{
													}
												}
												else if (fileType == FileTypes.BaseClasses)
												{
													// The BaseClasses pass stores a new BaseTypeRef
													// built from the same fields rather than the
													// enumerated one.
													BaseTypeRef baseInterfaceCopy = new BaseTypeRef(baseInterface.QualifiedName, baseInterface.Name, baseInterface.TypeArguments, baseInterface.Suffix);

													TypeEntry interfaceType = MemberDatabase.Instance.CurrentType;
													if (interfaceType is not null)
													{
														interfaceType.AddBaseInterface(baseInterfaceCopy);
													}
												}
											}
										}
									}
								}
							}
							break;
						case LineKind.RecordHeader:
							// Records are not parsed. A multi-line header is skipped, and a
							// single-line one is commented out.
							if (spansLines)
							{
								HeaderCursor.MoveToEnd(ref line, lines, lineIndex); // don't parse the contents of this method header, just move cursor to the end of the method header so some sections of code can be commented out
							}
							else
							{
								line = CommentParser.CommentOut(line);
							}
							break;
						case LineKind.EnumHeader:
							// Enum mode starts even if the name is empty. Values are then skipped,
							// because recording needs a name.
							inEnum = true;

							enumName = DeclarationParser.GetEnumName(line);
							if (enumName.Length > 0 && fileType == FileTypes.Declarations)
							{
								string enumNamespace = SourceScope.Path; // current namespace

								string enumFullName;
								if (enumNamespace.Length > 0)
								{
									enumFullName = enumNamespace + "." + enumName; // qualified enum name
								}
								else
								{
									enumFullName = enumName;
								}

								TypeEntry enumEntry = new TypeEntry(enumName, enumFullName, TypeKind.EnumType, false, null);
								MemberDatabase.Instance.AddType(enumName, enumEntry);

								enumEntry.MarkDeclared(enumName);

								DeclaredTypes.Add(ScopeState.Instance.FileKey, enumName);

								TypeDatabase.AddType(ScopeState.Instance.FileKey, ScopeState.Instance.TypePath, enumName, filePath, projectName, true, null); // as an enum
							}
							break;
						case LineKind.EventDeclaration: case LineKind.CustomEventHeader:
							if (kind == LineKind.CustomEventHeader)
							{
								inMethodBody = true; // Force the following parsing loops to be aware that this is a method body
								braceDepth = 0;
							}
							else
							{
								// Event fields are not recorded as events. Other declarations are
								// split into single declarations first.
								if (DeclarationParser.IsEventField(line, spansLines)) // if event variable
								{
									break;
								}
								else
								{
									CSharpToCPlusHelpers.SplitMultipleDeclarations(ref line, lines, lineIndex);
								}
							}

							if (fileType == FileTypes.Members) // if Options.FileTypes.Members
							{
								DeclarationParser.ParseEvent(line, out string eventName, out string eventType);

								if (eventName.Length > 0)
								{
									string accessModifier = DeclarationParser.GetAccessModifier(line);
									// A missing access modifier counts as private.
									MemberDatabase.Instance.AddEvent(eventName, SourceScope.Path, (TextUtil.IndexOfWord(line, Keywords.Static, 0, true) > -1), eventType, accessModifier == Keywords.Private || accessModifier.Length == 0, accessModifier == Keywords.Protected);
								}
							}
							break;
						case LineKind.FieldDeclaration:
							if (fileType == FileTypes.Members) // if Options.FileTypes.Members
							{
								MemberDatabase.Instance.RecordReferences(line, namespaceAliases, filePath);
								_g1704._g1713(ref line);
								ProjectVariableOrFieldDeclarationConverter.ConvertFieldDeclaration(ref line, true);
							}
							break;
						case LineKind.UsingDirective:
							_g2727._g2729(ref line, usingAliases, namespaceAliases, staticClasses, out bool _, out string _, out bool _, out string _);
							break;
						case LineKind.NamespaceStatement:
							string namespaceName = DeclarationParser.GetNamespaceName(line);

							ScopeState.Instance.BeginNamespace(namespaceName);

							namespaceBraces.Reset();

							// A file-scoped namespace has no closing brace, so it is registered
							// separately.
							if (FileScopedNamespace.Mode != NamespaceMode.None) // if the namespace is file-scoped
							{
								FileScopedNamespace.Register(ScopeState.Instance.FileKey); // manually increment this counter if file-scoped
							}
							break;
						case LineKind.MethodLogic:
							// Lock targets other than this and typeof(...) are recorded. A leading
							// "this." is stripped, for example "lock (this.sync)" records "sync".
							if (fileType == FileTypes.Members && TextUtil.StartsWithToken(line, 0, "lock", true, true))
                            {
								int openParen = line.IndexOf('(');
								int closeParen = Brackets.FindClose(line, openParen);
								if (closeParen > -1)
								{
									string lockTarget = Brackets.Inner(line, openParen, closeParen);
									if (lockTarget != Keywords.This && !StringMatch.StartsWith(lockTarget, "typeof("))
									{
										if (StringMatch.StartsWith(lockTarget, Keywords.This + "."))
										{
											lockTarget = lockTarget.Substring((Keywords.This + ".").Length);
                                        }
										TypeDatabase.AddLockTarget(lockTarget);
                                    }
                                }
                            }
							break;
					}
				}
				catch (Exception)
				{
					// Don't abort the run just because the parsing failed for a single line.
				}
			}
		}
		finally
		{
			ParserStatus.CurrentLine = ""; // writer process needs to know that the parsing is no longer in progress

			if (profile)
			{
				ConversionDiagnostics.AddTiming(filePath, Environment.TickCount - startTicks, "ASIP");
			}
		}
	}

	/// <summary>
	/// Returns true unless some line shows file-level content, or a declaration settles it first.
	/// Lines of one character or fewer are ignored. An input with no deciding line counts as a
	/// statement snippet.
	/// </summary>
	public static bool IsStatementSnippet(string source)
	{
		List<string> lines = TextUtil.SplitLines(source);

		for (int index = 0; index < lines.Count; index++)
		{
			string line = lines[index].Trim();

			if (line.Length > 1)
			{
				// #define, or #Const in VB, can only appear at file level.
				if (line[0] == '#')
				{
					if (Language.IsVB)
					{
						if (StringMatch.StartsWith(line, "#Const"))
						{
							return false;
						}
					}
					else
					{
						if (StringMatch.StartsWith(line, "#define"))
						{
							return false;
						}
					}
				}
				else
				{
					if (line[0] == '[')
					{
						return false;
					}
					else
					{
						if (!StringMatch.StartsWith(line, CommentParser.CommentToken)) // replacements may have made a line into a commented line
						{
							if (DeclarationParser.IsTypeDeclaration(line))
							{
								return false;
							}

							// A local declaration, or a line starting with "var ", decides the
							// source is a snippet, and the scan stops.
							if (DeclarationParser.IsLocalDeclaration(line))
							{
								return true;
							}

							if (StringMatch.StartsWith(line, "var "))
							{
								return true;
							}

							CommentParser.Split(ref line, out string comment);

							LineKind kind = DeclarationParser.Classify(line, HeaderCursor.SpansLines(line, lines, index), "", false, out bool _);

							if (kind == LineKind.FieldDeclaration)
							{
								// A field that is static, volatile, or readonly without "ref
								// readonly" cannot be a local, so the source is not a snippet.
								if (TextUtil.IndexOfWord(line, Keywords.Static, 0, true) > -1)
								{
									return false;
								}

								if (TextUtil.IndexOfWord(line, Keywords.Readonly, 0, true) > -1 && TextUtil.IndexOfWord(line, Keywords.Ref + " " + Keywords.Readonly, 0, true) == -1)
								{
									return false;
								}

								if (TextUtil.IndexOfWord(line, "volatile", 0, true) > -1)
								{
									return false;
								}
							}
							else if (kind != LineKind.None)
							{
								// Any other recognised declaration kind means the source is not a
								// snippet.
								return false;
							}
						}
					}
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Adds the property as a member of the current type only when accessors are found after the
	/// header. The .NET type name is translated, and the type prefix and suffix are stored
	/// alongside it.
	/// </summary>
	private static void AddAccessorProperty(string line, List<string> lines, int index)
	{
		if (DeclarationParser.FindAccessors(lines, index, out int _, out int _, out int _))
        {
			string propertyName = DeclarationParser.GetPropertyName(line);

			Copyright_LorriVik_g2121._g2163(DeclarationParser.GetTypeText(line), out string typeName, out string typePrefix, out string typeSuffix);

			bool isStatic = TextUtil.IndexOfWord(line, "static", 0, true) > -1;

			string translatedType = Copyright_LorriVik_g1426._g1445(typeName); // convert from fully-qualified dotNET to fully qualified C++, Java, Python

			MemberDatabase.Instance.AddMember(propertyName, true, ScopeState.Instance.CurrentTypeName(), translatedType, false, isStatic, false, false, typePrefix, typeSuffix, false, false, typeName);
        }
	}
}
