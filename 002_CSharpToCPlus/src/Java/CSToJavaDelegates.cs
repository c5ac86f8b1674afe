/*
 * Pulls lambda bodies out of C# statement text and later splices them back as C++ lambdas. Execute
 * replaces each braced body after a "=>" with a numbered token and stores the body lines in a
 * static dictionary under that token. A body that starts on a later line is gathered from the
 * following entries of the line list, and those entries are removed. InsertLambdaBodies later
 * resolves the tokens in a line from right to left. For each one it rewrites the header with
 * ConvertLambdaSignature, converts the body with ConvertLambdaBody, and writes everything to the
 * output. The counter and dictionary are shared by all calls, so Execute must store a token before
 * InsertLambdaBodies can resolve it, and Reset clears both.
 */
using System;
using System.Collections.Generic;

internal static class CSToJavaDelegates
{
	/// <summary>
	/// The counter value is appended directly to this text, so the first stored body is keyed
	/// ConverterLambdaToken1; InsertLambdaBodies reads the whole word at each match to get that key
	/// back.
	/// </summary>
	public const string DelegateLambdaToken = "ConverterLambdaToken";

	/// <summary>
	/// Only grows until Reset, which keeps every key unique, so the Dictionary.Add calls in Execute
	/// never meet a duplicate key.
	/// </summary>
	private static int delegateLambdaReplacements;

	/// <summary>
	/// Each entry lives from extraction in Execute until InsertLambdaBodies splices it back and
	/// removes it.
	/// </summary>
	private static readonly Dictionary<string, List<string>> delegateLambdaDict = new Dictionary<string, List<string>>();

	/// <summary>
	/// Restarts numbering at 1; a token still left in code after this no longer resolves, and
	/// InsertLambdaBodies returns false for it.
	/// </summary>
	public static void Reset()
	{
		delegateLambdaReplacements = 0;
		delegateLambdaDict.Clear();
	}

	/// <summary>
	/// Scans attribute for every "=&gt;" in code and replaces each braced lambda body with a fresh
	/// token. A body opening on the same line is cut out of attribute directly. An arrow at the end
	/// of the line takes the body from the commentsCodeList entries after delegatePosition and
	/// removes them, then appends the token and any trailing statement text to attribute. Inner
	/// lines go through Execute recursively, so nested lambdas become tokens first. Returns early
	/// on cancel, leaving attribute partly processed.
	/// </summary>
	public static void Execute(ref string attribute, List<string> commentsCodeList, int delegatePosition, ref int nestedMethodIndex, ConverterData instanceData)
	{
		string delegateAssignment = "=>";
		int delegateAssignmentPos = -1;

		// Search resumes one past the last arrow in the rewritten attribute, so text appended
		// after a token is still scanned for further arrows.
		while ((delegateAssignmentPos = StringUtilities.IndexOfCode(attribute, delegateAssignment, delegateAssignmentPos + 1, true)) > -1)
		{
			if (AppCore.IsConversionCanceled)
				return;

			int posAfterAssignment = delegateAssignmentPos + delegateAssignment.Length;

			// An arrow followed only by whitespace, as in "x =>  ", means the body starts on a
			// later line.
			bool endOfLine = posAfterAssignment == attribute.AsSpan().TrimEnd().Length;

			// An expression body such as "x => x + 1" matches neither branch and stays in
			// attribute unchanged.
			if (!endOfLine && posAfterAssignment < attribute.Length && StringUtilities.GetNextNonSpaceChar(attribute, posAfterAssignment) == '{')
			{
				// Find the opening brace of this single line lambda.
				int startOfDelegateBody = attribute.IndexOf('{', posAfterAssignment);
				// Is -1 when the brace doesn't close on this line; then nothing is replaced and
				// the search moves on.
				int indexOfDelegateEnd = CSharpParser.GetIndexOfCloseBrace(attribute, startOfDelegateBody);

				if (indexOfDelegateEnd > -1)
				{
					++delegateLambdaReplacements;
					string delegateMemberToken = DelegateLambdaToken + delegateLambdaReplacements.ToString();

					// Text strictly inside the braces, so "x => { a(); }" yields "a();".
					string delegateBody = attribute.Substring(startOfDelegateBody + 1, indexOfDelegateEnd - startOfDelegateBody - 1).Trim();

					// Remove the delegate from the code so that MainPass doesn't try to convert it.
					attribute = CodeVisitor.Replace(attribute, startOfDelegateBody, 1 + indexOfDelegateEnd - startOfDelegateBody, delegateMemberToken);

					StringCaseInsensitiveComparisons.RemoveCommentsAndNormalizeCasing(ref delegateBody);

					int numCommentsRemoved;
					delegateBody = StringFormatting.RemoveCodeCommentsAndRegions(delegateBody, out numCommentsRemoved, true, false, "", true);
					List<string> delegateBodyCodeLines = StringUtilities.SplitLines(delegateBody);

					// Store the lambda body under its token, indented like the line it came from.
					List<string> delegateCodeLines = new List<string>();

					// The replacement leaves the leading whitespace alone, so the stored braces
					// line up with the statement and each body line gets one more
					// CodeLayout.Indent level.
					string indent = StringUtilities.GetIndent(attribute);

					delegateCodeLines.Add(indent + "{");

					foreach (string delegateCodeLine in delegateBodyCodeLines)
						delegateCodeLines.Add(indent + CodeLayout.Indent + delegateCodeLine);

					delegateCodeLines.Add(indent + "}");

					delegateLambdaDict.Add(delegateMemberToken, delegateCodeLines);
				}
			}
			else if (endOfLine)
			{
				// Keeps every passed line in order, including lines before the opening brace and
				// skipped comment lines.
				List<string> singleLineDelegateCodeLines = new List<string>();

				// Joined processed code lines from the opening brace on, used to find where the
				// braces balance across lines.
				string singleLineDelegateMethodContents = "";

				bool multiLineDelegate = false;

				// Ends at the first line where the braces balance; if they never do, the list runs
				// out and nothing is stored or removed.
				for (int indexOfSingleLineDelegateStart = (delegatePosition + 1); indexOfSingleLineDelegateStart < commentsCodeList.Count; ++indexOfSingleLineDelegateStart)
				{
					string line = commentsCodeList[indexOfSingleLineDelegateStart].TrimEnd();

					// Only a line starting with '{' begins the body; lines before it are kept
					// verbatim by the final else.
					if (!multiLineDelegate && StringUtilities.StartsWithToken(line, 0, '{', true))
						multiLineDelegate = true;

					// Inside the body, empty lines, comments, '#' directives and lines reading
					// exactly ignore are not parsed and are stored unchanged.
					if (multiLineDelegate)
					{
						// Skip comments and compiler directives.
						if (line.Length > 0 && !StringUtilities.StartsWithToken(line, 0, DeclarationModification.LineCommentStart, true, true) && line.TrimStart()[0] != '#' && line != "ignore")
						{
							string lineComments;
							DeclarationModification.RemoveEndOfLineComments(ref line, out lineComments);

							// Applies the aliases from three nested-method tables of instanceData
							// in turn, before the line is searched for further lambdas.
							CSharpToCPlusHelpers.ApplyTypeAliases(ref line, instanceData.NestedMethodDelegateBody);
							CSharpToCPlusHelpers.ApplyTypeAliases(ref line, instanceData.NestedMethodCodeBlock);
							CSharpToCPlusHelpers.ApplyTypeAliases(ref line, instanceData.NestedMethodIgnoredEndOfLineCode);

							// Handle nested Method
							CommonDeclarations.MakeFunctionDeclarationEndOfLine(ref line, commentsCodeList, indexOfSingleLineDelegateStart);

							if (AppCore.IsConversionCanceled)
								return;

							// Nested lambdas in this line become their own tokens before brace
							// matching, so their braces no longer count toward this body's close.
							Execute(ref line, commentsCodeList, indexOfSingleLineDelegateStart, ref nestedMethodIndex, instanceData);

							// Offset of this line inside the joined contents, used to turn the
							// close brace index back into a position within line.
							int posOfDelegateAssign = singleLineDelegateMethodContents.Length;

							singleLineDelegateMethodContents += line;

							// Once the lambda body closes, replace it with a token.
							int startOfDelegateBody = singleLineDelegateMethodContents.IndexOf('{');
							// Matching always starts from the first '{' ever appended, so a close
							// is found only once the outermost body balances.
							int indexOfDelegateEnd = CSharpParser.GetIndexOfCloseBrace(singleLineDelegateMethodContents, startOfDelegateBody);

							if (indexOfDelegateEnd > -1)
							{
								++delegateLambdaReplacements;
								string delegateMemberToken = DelegateLambdaToken + delegateLambdaReplacements.ToString();

								// Example: lines "{", "a();", "});" join to "{a();});", whose
								// brace closes at 5; the last line starts at offset 5, so
								// delegateEndInLine is 0 and ");" follows the body.
								int delegateEndInLine = indexOfDelegateEnd - posOfDelegateAssign;

								// Text after the closing brace stays in the statement behind the
								// token; a line ending at the brace adds only the token.
								if (delegateEndInLine + 1 < line.Length)
								{
									attribute = attribute + " " + delegateMemberToken + line.Substring(delegateEndInLine + 1);
								}
								else
								{
									attribute = attribute + " " + delegateMemberToken;
								}

								// The statement is extended only while still open: incomplete, not
								// a this or base constructor initializer, and not ending with ';'.
								if (!StatementAnalysis.IsCompleteStatement(attribute)
									&& StringUtilities.IndexOfCode(attribute, ": this(", 0, true) <= -1
									&& StringUtilities.IndexOfCode(attribute, ":this(", 0, true) <= -1
									&& StringUtilities.IndexOfCode(attribute, ": base(", 0, true) <= -1
									&& StringUtilities.IndexOfCode(attribute, ":base(", 0, true) <= -1
									&& !attribute.EndsWith(';'))
								{
									// Append the following lines up to the end of the statement.
									for (int j = indexOfSingleLineDelegateStart + 1; j < commentsCodeList.Count;)
									{
										// Each pulled line gets the same comment stripping,
										// declaration handling and lambda extraction as body
										// lines, then is joined to attribute and removed, so j
										// stays on the next unread line.
										string lineAfter = commentsCodeList[j].TrimEnd();
										string lineAfterComments = "";

										if (lineAfter.Length > 0 && !StringUtilities.StartsWithToken(lineAfter, 0, DeclarationModification.LineCommentStart, true, true) && lineAfter.TrimStart()[0] != '#' && lineAfter != "ignore")
										{
											DeclarationModification.RemoveEndOfLineComments(ref lineAfter, out lineAfterComments);

											CommonDeclarations.MakeFunctionDeclarationEndOfLine(ref lineAfter, commentsCodeList, j);

											if (AppCore.IsConversionCanceled)
												return;

											Execute(ref lineAfter, commentsCodeList, j, ref nestedMethodIndex, instanceData);
										}
										else if (lineAfter.Length > 0)
										{
											// A skipped comment or directive stays a line of its own, after the statement.
											++j;
											continue;
										}

										// Empty lines also reach this point and are removed from
										// the list without adding text.
										attribute = attribute + lineAfter.TrimStart();
										commentsCodeList.RemoveAt(j);

										// Stops at the first line ending with ';', or when the
										// list runs out.
										if (lineAfter.EndsWith(';'))
											break;
									}
								}

								// Removes the consumed lines from the one after the arrow to the
								// closing line, highest index first so lower indices stay valid;
								// the lines pulled in after it are already gone.
								for (int k = indexOfSingleLineDelegateStart; k >= delegatePosition + 1; --k)
									commentsCodeList.RemoveAt(k);

								// Stores only the closing line's part up to and including the
								// brace, with its end-of-line comment reattached behind
								// LineCommentToken.
								if (lineComments.Length > 0)
									singleLineDelegateCodeLines.Add(line.Substring(0, delegateEndInLine + 1) + " " + DeclarationModification.LineCommentToken + lineComments);
								else
									singleLineDelegateCodeLines.Add(line.Substring(0, delegateEndInLine + 1));

								delegateLambdaDict.Add(delegateMemberToken, singleLineDelegateCodeLines);

								// Takes one body per arrow; the outer while then looks for more
								// arrows in the extended attribute.
								break;
							}

							if (lineComments.Length > 0)
								singleLineDelegateCodeLines.Add(line + " " + DeclarationModification.LineCommentToken + lineComments);
							else
								singleLineDelegateCodeLines.Add(line);
						}
						else
						{
							singleLineDelegateCodeLines.Add(line);
						}
					}
					else
					{
						singleLineDelegateCodeLines.Add(line);
					}
				}
			}
		}
	}

	/// <summary>
	/// Replaces every token in line with its converted lambda, working right to left. Each pass
	/// cuts line at the token, rewrites the header now at its end, converts the stored body and
	/// appends the text after the token to the body's last line. When any token was resolved, the
	/// shortened line and then the bodies go to OutputCode, each on a new CRLF line, and the method
	/// returns true. It returns false without writing when line has no token, a token has no stored
	/// body, or conversion is canceled.
	/// </summary>
	public static bool InsertLambdaBodies(ref string line, ConverterData instanceData, bool qualifyLocals)
	{
		// Bodies are pushed right to left and popped left to right, so they are written in source
		// order.
		Stack<List<string>> pendingBodies = null;
		int tokenPos;

		while ((tokenPos = CodeVisitor.LastIndexOfCode(line, DelegateLambdaToken, line.Length - 1)) > -1)
		{
			if (AppCore.IsConversionCanceled)
				return false;

			string token = IdentifierParsing.GetWordAt(line, tokenPos);

			if (token.Length == 0)
				return false;

			if (!delegateLambdaDict.ContainsKey(token))
				return false;

			string remainder;
			int afterToken = tokenPos + token.Length;

			if (afterToken < line.Length)
				remainder = line.Substring(afterToken);
			else
				remainder = "";

			// For "Foo(a => ConverterLambdaToken1);" this leaves "Foo(a =>", and the remainder is
			// ");".
			line = line.Substring(0, tokenPos).TrimEnd();

			List<string> lambdaLines = delegateLambdaDict[token];

			// The signature step may also add an implicit return to lambdaLines; the body step
			// then refills the list in place, so lambdaLines holds the converted body afterwards.
			ConvertLambdaSignature(ref line, instanceData, lambdaLines);
			ConvertLambdaBody(lambdaLines, instanceData, qualifyLocals);

			if (remainder.Length > 0)
			{
				// The rest of the statement goes before the comment that the body's last line took from the source line.
				string lastLine = lambdaLines[lambdaLines.Count - 1];
				DeclarationModification.RemoveEndOfLineComments(ref lastLine, out string lastLineComments);
				lambdaLines[lambdaLines.Count - 1] = lastLine + remainder + (lastLineComments.Length > 0 ? " " + DeclarationModification.LineCommentToken + lastLineComments : "");
			}

			if (pendingBodies == null)
				pendingBodies = new Stack<List<string>>();

			pendingBodies.Push(lambdaLines);
			// Each body is inserted only once; a second occurrence of the same token would make
			// the method return false.
			delegateLambdaDict.Remove(token);
		}

		if (pendingBodies != null)
		{
			// With UseStdAny, the example writes "Foo([&] (std::any a)" followed by the converted
			// body lines, the last of which carries ");".
			if (line.Length > 0)
				instanceData.OutputCode.Append("\r\n" + line);

			while (pendingBodies.Count > 0)
			{
				List<string> lambdaLines = pendingBodies.Pop();

				for (int i = 0; i < lambdaLines.Count; i++)
					instanceData.OutputCode.Append("\r\n" + lambdaLines[i]);
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Rewrites the lambda header at the end of line into a C++ lambda header and drops the arrow
	/// along with anything after it. A parenthesized list goes through ConvertParameters, and a
	/// single bare parameter is typed as std::any or a void pointer depending on UseStdAny. A
	/// preceding static keyword yields the empty capture "[]"; otherwise the result is "[&amp;]".
	/// Returns true once a header is rewritten, and false when line has no arrow or the parentheses
	/// don't match.
	/// </summary>
	private static bool ConvertLambdaSignature(ref string line, ConverterData instanceData, List<string> lambdaLines)
	{
		if (CodeVisitor.ContainsCode(line, "=>"))
		{
			bool converted = false;
			int arrowPos = CodeVisitor.LastIndexOfCode(line, "=>");

			if (StringUtilities.GetPreviousNonSpaceChar(line, arrowPos - 1) == ')')
			{
				// Takes the last ')' in line; because InsertLambdaBodies leaves line ending at the
				// arrow, this is the close of the parameter list.
				int closeParen = line.LastIndexOf(')');
				int openParen = CSharpParser.GetIndexOfOpenBrace(line, closeParen);

				if (openParen > -1)
				{
					string parameters;
					int parameterCount;
					string unusedOutput;

					parameters = DeclarationLineConversion.ConvertParameters(CSharpParser.GetTextBetween(line, openParen), out parameterCount, false, false, false, false, false, null, null, true, "", true, instanceData.ConvertedLines.Count, false, out unusedOutput);
					instanceData.IncludeTracker.Register(parameters);

					// Replacing from the keyword on drops it, so "static (a, b) =>" becomes "[] ("
					// plus the converted parameters plus ")".
					if (StringUtilities.EndsWithToken(line, openParen - 1, Keywords.Static, true, true))
					{
						int staticPos = CodeVisitor.LastIndexOfCode(line, Keywords.Static, openParen - 1);
						line = line.Substring(0, staticPos) + "[] (" + parameters + ")";
					}
					else
					{
						line = line.Substring(0, openParen) + "[&] (" + parameters + ")";
					}

					converted = true;
				}
			}
			else
			{
				// For "list.ForEach(item =>" with UseStdAny, the result is "list.ForEach([&]
				// (std::any item)".
				string parameterName = IdentifierParsing.GetWordBefore(line, arrowPos - 1);
				int parameterPos = CodeVisitor.LastIndexOfCode(line, parameterName, arrowPos);

				if (StringUtilities.EndsWithToken(line, parameterPos - 1, Keywords.Static, true, true))
				{
					int staticPos = CodeVisitor.LastIndexOfCode(line, Keywords.Static, parameterPos - 1);

					if (Options.Current.UseStdAny)
						line = line.Substring(0, staticPos) + "[] (std::any " + parameterName + ")";
					else
						line = line.Substring(0, staticPos) + "[] (void" + CommonDeclarations.FormatPointer("*") + parameterName + ")";
				}
				else if (Options.Current.UseStdAny)
				{
					line = line.Substring(0, parameterPos) + "[&] (std::any " + parameterName + ")";
				}
				else
				{
					line = line.Substring(0, parameterPos) + "[&] (void" + CommonDeclarations.FormatPointer("*") + parameterName + ")";
				}

				converted = true;
			}

			if (converted)
			{
				// Finds the capture just written, to check whether the lambda is assigned to a
				// variable.
				int capturePos = CodeVisitor.LastIndexOfCode(line, "[&]");

				if (capturePos == -1)
					capturePos = CodeVisitor.LastIndexOfCode(line, "[]");

				// Goes on only for an assignment such as "f = [&] (...)" or "f = ([&] ..."; the
				// next check rejects "==" and "!=".
				if (StringUtilities.GetPreviousNonSpaceChar(line, capturePos - 1) == '=' || StringUtilities.EndsWithToken(line, capturePos - 1, "= (", true, true))
				{
					int assignPos = line.LastIndexOf('=', capturePos - 1);
					char beforeAssign = StringUtilities.GetPreviousNonSpaceChar(line, assignPos - 1);

					if (beforeAssign != '=' && beforeAssign != '!')
					{
						string variableName = IdentifierParsing.GetWordBefore(line.Substring(0, assignPos).TrimEnd(), -1);

						if (variableName.Length > 0)
						{
							VariableInfo variable = VariableScope.Current.FindVariable(variableName);

							// Only a variable in the current scope whose type is a delegate
							// supplies parameter types and a return kind.
							if (variable != null && variable.VariableType.IsDelegate)
							{
								int closeBracket = line.IndexOf(']', assignPos + 1);

								if (closeBracket + 1 < line.Length && StringUtilities.GetNextNonSpaceChar(line, closeBracket + 1) == '(')
								{
									int parametersOpen = line.IndexOf('(', closeBracket + 1);
									int parametersClose = CSharpParser.GetIndexOfCloseBrace(line, parametersOpen);

									if (parametersClose > -1)
									{
										string parameterText = CSharpParser.GetTextBetween(line, parametersOpen, parametersClose);

										if (parameterText.Length > 0)
										{
											List<string> parameterTypes = new List<string>();
											string typeArguments = variable.VariableType.GenericArguments;
											List<string> lambdaParameters = StringUtilities.SplitOutsideBrackets(parameterText, ',', false);
											DelegateSignature signature;

											if (variable.VariableType.TryGetDelegateSignature(out signature))
											{
												// Types are computed only when the lambda's
												// parameter count lies within the signature's
												// minimum and maximum; otherwise parameterTypes
												// stays empty and the parameters are left as they
												// are.
												if (signature.MaxParameters >= lambdaParameters.Count && signature.MinParameters <= lambdaParameters.Count)
												{
													int argumentCount = GenericTypes.CountArguments(typeArguments);
													// Maps only when the type argument count equals the
													// signature's generic parameter count; with
													// parameters "T1, T2" and arguments "int, bool", a
													// direct index of 1 gives "bool".
													bool mapGenerics = typeArguments.Length > 0 && argumentCount == signature.GenericParameterCount;
													IReadOnlyList<string> genericParameters, genericArguments;

													if (mapGenerics)
													{
														genericParameters = GenericTypes.SplitArguments(signature.GenericParameters);
														genericArguments = GenericTypes.SplitArguments(typeArguments);
													}
													else
													{
														genericParameters = null;
														genericArguments = null;
													}

													for (int i = 0; i < signature.Parameters.Count; i++)
													{
														int directIndex, nestedIndex;

														if (mapGenerics && GenericTypes.FindGenericParameter(genericParameters, signature.Parameters[i].TypeName, signature.Parameters[i].GenericArguments, out directIndex, out nestedIndex))
														{
															// Trailing '*' and spaces are trimmed, so "Foo*"
															// becomes "Foo"; a nested match wraps the argument
															// in the parameter's own type name.
															if (directIndex > -1)
																parameterTypes.Add(genericArguments[directIndex].TrimEnd('*', ' '));
															else if (nestedIndex > -1)
																parameterTypes.Add(signature.Parameters[i].TypeName + "<" + genericArguments[nestedIndex].TrimEnd('*', ' ') + ">");
														}
														else
														{
															// Without a mapping, the declared type name and its
															// generic arguments are used as written.
															parameterTypes.Add(signature.Parameters[i].TypeName + signature.Parameters[i].GenericArguments);
														}
													}
												}

												if (parameterTypes.Count > 0)
												{
													string newParameters = "";

													for (int i = 0; i < lambdaParameters.Count; i++)
													{
														if (i > 0)
															newParameters += ", ";

														string lambdaParameter = lambdaParameters[i].Trim();

														// Only the placeholder types std::any and void,
														// Object or object pointers are replaced by the
														// signature's type at the same index; other
														// parameters keep their type.
														if (CodeVisitor.StartsWithCode(lambdaParameter, "std::any"))
														{
															string name = lambdaParameter.Substring("std::any".Length).TrimStart();
															newParameters = newParameters + parameterTypes[i] + " " + name;
														}
														else
														{
															string compact = CodeVisitor.RemoveWhitespace(lambdaParameter);

															if (CodeVisitor.StartsWithCode(compact, "void*") || CodeVisitor.StartsWithCode(compact, "Object*") || CodeVisitor.StartsWithCode(compact, "object*"))
															{
																int starPos = lambdaParameter.IndexOf('*');
																string name = lambdaParameter.Substring(starPos + 1).Trim();
																newParameters = newParameters + parameterTypes[i] + " " + name;
															}
															else
															{
																newParameters += lambdaParameter;
															}
														}
													}

													line = CodeVisitor.Replace(line, parametersOpen + 1, parametersClose - parametersOpen - 1, newParameters);
												}

												// For a value-returning delegate, a braced body with
												// exactly one code line gets an implicit return, so
												// "{", "x > 0;", "}" turns the middle line into
												// "return x > 0;" with its indent kept; lines
												// starting with return or throw stay as they are.
												if (signature.ReturnsValue && lambdaLines != null && StringUtilities.StartsWithToken(lambdaLines[0], 0, '{', true))
												{
													int firstCodeLine = LineNavigation.GetNextCodeLineIndex(lambdaLines, 1, true);

													if (firstCodeLine > -1)
													{
														int nextCodeLine = LineNavigation.GetNextCodeLineIndex(lambdaLines, firstCodeLine + 1, true);

														if (nextCodeLine > -1 && StringUtilities.StartsWithToken(lambdaLines[nextCodeLine], 0, '}', true) && !StringUtilities.StartsWithToken(lambdaLines[firstCodeLine], 0, "return", true, true) && !StringUtilities.StartsWithToken(lambdaLines[firstCodeLine], 0, "throw", true, true))
															lambdaLines[firstCodeLine] = StringUtilities.GetIndent(lambdaLines[firstCodeLine]) + "return " + lambdaLines[firstCodeLine].TrimStart();
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}

				// True once the header was rewritten, whether or not the typing step applied.
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Joins the lines with CRLF, qualifying local names from instanceData.LocalVariables on each
	/// when qualifyLocals is set. It then converts the text with MainPass.ConvertNested after
	/// resetting NestedMethodState and writes the resulting lines back into the same list.
	/// </summary>
	private static void ConvertLambdaBody(List<string> lambdaLines, ConverterData instanceData, bool qualifyLocals)
	{
		string code = "";

		for (int i = 0; i < lambdaLines.Count; i++)
		{
			string lambdaLine = lambdaLines[i];

			if (qualifyLocals)
				CommonDeclarations.QualifyLocalVariables(ref lambdaLine, instanceData.LocalVariables);

			if (i > 0)
				code += "\r\n";

			code += lambdaLine;
		}

		NestedMethodState.Reset();
		code = MainPass.ConvertNested(code, instanceData).TrimEnd();

		// Clear and AddRange keep the list object, so the list the caller holds now contains the
		// converted lines.
		lambdaLines.Clear();
		lambdaLines.AddRange(StringUtilities.SplitLines(code));
	}
}
