using System;
using System.Text;

public static class FinalPass
{
	/** 
	 The main conversion method which converts each line to its C++ equivalent.
	*/
	public static string Execute(string input, bool isSecondHalfOfTwoPassConversion, string currentlyOutputtingPath, bool skipOutputLimitCheck = false)
	{
		// Used only to record the elapsed time when tracing or outfitting is on.
		var startTicks = Environment.TickCount;
		StringBuilder convertedText = new StringBuilder(input.Length);
		// Holds the extra statements that ConvertDeclaration splits off a comma-separated
		// declaration; they are written after the line only when that line has no trailing
		// comment.
		string tempSeparatedWithCommaClause = "";
		// When ConvertDeclaration reports an auto type, the next converted line is appended with
		// no line break before it (continuesPreviousLine).
		bool tempFirstConvertedTypeKeywordIsAuto = false;
		var inputLines = stringHelper.SplitLines(input);
		// Counts only lines that reach the main conversion branch, and only when the line limit
		// applies.
		var outputCounter = 0;
		// Set by a public:, protected: or private: line and cleared by the next line that starts
		// with '{'; while it is set, ConvertNull is skipped.
		bool inAccessSpecifier = false;
		bool csTestingPhase = Timer.IsTraceModeGetter || Timer.IsOutfittingEnabled;
		// Set by ConvertInterfaces and read only in the second half of a two-pass conversion,
		// where it adds the string_literals using-directive.
		bool requiresStringLiterals = false;
		// Starts at -1 and is incremented at the top of the loop, so every continue still
		// advances. With 3 lines the loop runs while lineNumber < 2, which processes indices 0, 1
		// and 2. ManuallyConvertLine can also move lineNumber forward through its ref parameter.
		int lineNumber = -1;
		while (lineNumber < inputLines.Count - 1)
		{
			if (AppCore.CancelRequested)
			{
				// Cancellation throws away all partial output.
				return "";
			}
			lineNumber++;
			// A separate cursor for TryConvertProperty, so it can move through lines by ref
			// without changing lineNumber.
			var index = lineNumber;
			string oldLine = inputLines[lineNumber];
			// "ignore" is the sentinel that look-ahead steps write over lines they have already
			// used.
			if (oldLine == "ignore")
			{
				continue;
			}
			if (csTestingPhase)
			{
				Timer.AddTrace(oldLine, "FinalPass.Execute", currentlyOutputtingPath, false);
			}
			OutputCommentGenerator.Clear();
			bool continuesPreviousLine = false;
			bool isSpecialCaseLeadingSpecifierModifier = false;
			string tempCommentClause = "";
			try
			{
				bool isFlagged = false;
				if (!string.IsNullOrWhiteSpace(oldLine))
				{
					ConversionState.CurrentlyConvertingLine = oldLine;
					bool isReflectionType = false;
					// Lines with a single significant character, such as a brace, skip the
					// declaration and comment-marker handling.
					if (oldLine.Trim().Length > 1)
					{
						ConversionBypass.RemoveBypassMarkers(ref oldLine);
						if (tempFirstConvertedTypeKeywordIsAuto)
						{
							continuesPreviousLine = true;
							tempFirstConvertedTypeKeywordIsAuto = false;
						}
						convert.ConvertDeclaration(ref oldLine, out tempSeparatedWithCommaClause, out isReflectionType, out tempFirstConvertedTypeKeywordIsAuto);

						// A commented-out line either is skipped as a template line, is
						// uncommented when it holds a static_assert, or is marked isFlagged for
						// the commented-line path.
						if (!isReflectionType && stringHelper.StartsWith(oldLine, 0, csComments.CommentMarker, true, true))
						{
							if (convert.SkipTemplateLine(inputLines, oldLine, lineNumber))
							{
								continue;
							}
							if (stringHelper.StartsWith(oldLine, 0, csComments.CommentMarker + "static_assert", true, true))
							{
								// For example, "    //static_assert(x);" keeps its indentation and
								// loses its slashes, which gives "    static_assert(x);".
								oldLine = stringHelper.GetLeadingWhiteSpace(oldLine) + oldLine.TrimStart().TrimStart('/');
							}
							else
							{
								isFlagged = true;
							}
						}
					}

					if (!isReflectionType) // reflection types skip over the C++ logic
					{
						if (!isFlagged)
						{
							// The cheap IndexOf(':') test runs before the three prefix
							// comparisons.
							if (!inAccessSpecifier && oldLine.IndexOf(':') > -1 && (stringHelper.StartsWith(oldLine, 0, "public:", true, true) || stringHelper.StartsWith(oldLine, 0, "protected:", true, true) || stringHelper.StartsWith(oldLine, 0, "private:", true, true)))
							{
								inAccessSpecifier = true;
							}
							else if (inAccessSpecifier && stringHelper.StartsWith(oldLine, 0, '{', true))
							{
								inAccessSpecifier = false;
							}
						}

						// The main conversion excludes one-character lines, flagged comment lines
						// and preprocessor lines that start with '#'.
						if (oldLine.Trim().Length > 1 && !isFlagged && !stringHelper.StartsWith(oldLine, 0, '#', true))
						{
							if (!skipOutputLimitCheck && ConversionState.IsLimitedEdition)
							{
								// The pre-increment counts this line before the limit is checked.
								if (AppCore.ExceedsLineLimit(++outputCounter))
								{
									AppCore.AppendLineLimitMessage(convertedText);
									break;
								}
							}
							ConversionState.CurrentlyConvertingOriginalCSharpLine = oldLine;

							// The trailing comment is removed so that the replacements below
							// cannot alter comment text; it is translated and re-appended after
							// the line.
							csComments.ExtractTrailingComment(ref oldLine, out tempCommentClause);
							if (tempCommentClause.Length > 0)
							{
								cppConversion.ContinueTrailingComment(ref oldLine, inputLines, lineNumber, ref tempCommentClause);
							}

							oldLine = stringHelper.ReplaceWord(oldLine, "std::vector_readonly", "const std::vector", true, true);
							oldLine = stringHelper.ReplaceWord(oldLine, "std::map_readonly", "const std::unordered_map", true, true);

							if (!Options.DisposableOptions.KeepIDisposable)
							{
								oldLine = stringHelper.ReplaceWord(oldLine, "System::IDisposable", "Disposable", true, true);
								oldLine = stringHelper.ReplaceWord(oldLine, "IDisposable", "Disposable", true, true);
							}

							// An event line with a brace sets the special flag, which skips the
							// converter chain and the translation and trimming block below.
							if (stringSearch.ContainsWord(oldLine, OriginalCSharpWords.EventHandler + " ") && oldLine.IndexOf('{') > -1) // may be an event with add or remove
							{
								isSpecialCaseLeadingSpecifierModifier = true;
							}
							else
							{
								if (stringHelper.IndexOfWord(oldLine, "=>", 0, true) > -1)
								{
									// A lambda only adds a failure note; conversion of the line
									// continues.
									OutputCommentGenerator.Add(CraFailureMessages.LambdaExpressionCouldNotBeConverted);
								}

								// When this reports success, the iteration ends without appending
								// oldLine.
								if (csProperty.TryConvertProperty(oldLine, inputLines, ref index, tempCommentClause))
								{
									continue;
								}

								// The template-parameter line that follows is appended right away
								// with its whitespace trimmed, and its entry becomes "ignore" so
								// the loop skips it.
								if (stringHelper.StartsWith(oldLine, 0, "template", true, true) && lineNumber + 1 < inputLines.Count && cppConversion.IsTemplateParameterLine(inputLines[lineNumber + 1]))
								{
									var genericType = inputLines[lineNumber + 1];
									genericType = stringHelper.TrimAllWhiteSpace(genericType);
									convertedText.Append("\r\n" + genericType);
									inputLines[lineNumber + 1] = "ignore";
								}

								csMethods.ConvertMethodDeclaration(ref oldLine);
								CppConversionHelpers.ConvertIndexer(ref oldLine, inputLines, lineNumber);
								CppConversionHelpers.ConvertProperty(ref oldLine, inputLines, lineNumber);
								CppConversionHelpers.ConvertGenericConstraints(ref oldLine, inputLines, lineNumber);
								csProperty.ConvertGenerics(ref oldLine);

								// Macro lines and template lines keep the inheritance keywords.
								if (!csMacros.IsMacroLine(oldLine) && !stringHelper.StartsWith(oldLine, 0, "template", true, true))
								{
									oldLine = stringHelper.ReplaceKeyword(oldLine, OriginalCSharpWords.Inherits + " ", "", true, true);
									oldLine = stringHelper.ReplaceKeyword(oldLine, OriginalCSharpWords.Implements + " ", "", true, true);
								}

								// "yield =" is excluded, so an assignment to something named yield
								// gets no failure note.
								if (stringHelper.StartsWith(oldLine, 0, "yield ", true, true) && !stringHelper.StartsWith(oldLine, 0, "yield =", true, true))
								{
									OutputCommentGenerator.Add(CraFailureMessages.YieldKeyword);
								}

								csStaticItems.ConvertStaticItems(ref oldLine, inputLines, lineNumber);
								csImport.ConvertUsingDirectives(ref oldLine, inputLines, lineNumber);
								cppConversion.ConvertVariables(ref oldLine);
								cppConversion.ConvertStringLiterals(ref oldLine);
								cppConversion.ConvertOperators(ref oldLine);
								cppConversion.ConvertCastExpressions(ref oldLine, inputLines, lineNumber);
								csImport.ConvertNamespaceAliases(ref oldLine, inputLines, lineNumber);
								csImport.RemoveUsingDirectives(ref oldLine, inputLines, lineNumber);

								// RemoveUsingDirectives can turn the whole line into the sentinel.
								if (oldLine == "ignore") // if using directive requires removal of entire line
								{
									continue;
								}

								cppConversion.ConvertEnumExtensionTypes(ref oldLine);
								cppConversion.ConvertEnumTypes(ref oldLine);
								cppConversion.ConvertInterfaces(ref oldLine, ref requiresStringLiterals);
								CsNonReadOnlyProperty.ApplyAutoInitAndAssignFromPublicAccessorSupport(ref oldLine);
								csImport.ConvertImports(ref oldLine, inputLines, lineNumber);
								if (!inAccessSpecifier)
								{
									cppConversion.ConvertNull(ref oldLine);
								}
								csTypeNames.ConvertTypeNames(ref oldLine);
								// Digit separators become C++ ones; for example, 1_000 becomes
								// 1'000.
								csProperty.ReplaceDigitSeparators(ref oldLine, '_', '\'');
								// Collected notes are written ahead of the line's own text.
								OutputCommentGenerator.AppendComments(convertedText);
							}
						}

						if (!isSpecialCaseLeadingSpecifierModifier)
						{
							if (!isFlagged)
							{
								Options.TranslatedDictionary.ApplyTranslations(ref oldLine, inputLines, lineNumber, false);
							}

							if (isFlagged)
							{
								common.ConvertCommentedLine(ref oldLine, ref tempCommentClause);
							}

							oldLine = stringHelper.TrimAllWhiteSpace(oldLine);

							if (!isFlagged)
							{
								Options.TranslatedDictionary.ApplyRegexTranslations(ref oldLine);
							}

							csDocComments.FormatCppDocCommentForDoxygen(ref oldLine);
						}
					}
				}

				// A line no longer than the prefix cannot contain it, so only longer lines are
				// searched before the global-scope prefix is reduced to "::".
				if (oldLine.IndexOf(':') > -1 && oldLine.Length > "TangibleGlobalScope".Length)
				{
					oldLine = stringHelper.ReplaceWord(oldLine, "TangibleGlobalScope::", "::", true, true);
				}
				if (isFlagged)
				{
					oldLine = Options.TranslatedDictionary.ApplyTranslationsFromString(oldLine);
					cppConversion.ConvertFlaggedLine(ref oldLine);
				}

				// Runs on every line that reaches this point, including blank and flagged ones.
				ConvertVerbatimStringLiterals(ref oldLine);

				if (!isFlagged && !isSpecialCaseLeadingSpecifierModifier && !stringHelper.StartsWith(oldLine, 0, '#', true)) // ignore preprocessor directives
				{
					if (Options.TranslatedDictionary.HasManualTypes)
					{
						Options.TranslatedDictionary.GrabManualTypeDeclarations(oldLine, inputLines, lineNumber);
					}

					bool isIgnoreBlock;
					// lineNumber is passed by ref, so a manual conversion can consume following
					// lines; an ignore block ends the iteration.
					Options.TranslatedDictionary.ManuallyConvertLine(ref oldLine, inputLines, ref lineNumber, out isIgnoreBlock);
					if (isIgnoreBlock) // if the ignore line wasn't a block then the adjusted index should already be pointing to the line to ignore
					{
						continue;
					}

					Options.ManuallyConvertedTypes.ApplyTypeConversions(ref oldLine, inputLines, lineNumber);
				}

				// The first output line gets no leading line break, and neither does an auto
				// continuation.
				if (convertedText.Length == 0 || continuesPreviousLine)
				{
					convertedText.Append(oldLine);
				}
				else
				{
					convertedText.Append("\r\n" + oldLine);
				}

				// When a line has a trailing comment, the comment is written instead of the comma
				// clause.
				if (tempCommentClause.Length > 0)
				{
					convertedText.Append(" " + Options.TranslatedDictionary.ApplyTranslationsFromString(csComments.CommentMarker + tempCommentClause));
				}
				else if (tempSeparatedWithCommaClause.Length > 0)
				{
					convertedText.Append(" " + tempSeparatedWithCommaClause); // individually applying comma separated statments
					tempSeparatedWithCommaClause = ""; // reset after use
				}
			}
			catch
			{
				// An exception on any line writes a conversion-failure note and the loop moves on
				// to the next line.
				OutputCommentGenerator.AddConversionFailure(convertedText);
			}
		}

		// Remove leftover temporary tags
		convertedText.Replace("TangibleTempFlag_", "");
		// Removes the second temporary prefix tag from the whole output.
		convertedText.Replace("tempTangiblePrivatePrefix", "");

		// Appending the newline formats the ending so that the converted page ends with a line break.
		if (!ConversionState.IsSnippet && !stringSearch.EndsWith(convertedText.ToString(), "\r\n"))
		{
			convertedText.Append("\r\n");
		}

		// The string_literals directive goes at the very top of the second-half output.
		if (isSecondHalfOfTwoPassConversion)
		{
			if (requiresStringLiterals)
			{
				convertedText.Insert(0, "using namespace std::literals::string_literals;\r\n\r\n");
			}
		}

		string app_result = convertedText.ToString();

		// Experimental conversions run on the complete text, not line by line.
		csExperimental.ApplyExperimentalConversions(ref app_result);

		ConversionState.CurrentlyConvertingLine = "";

		if (csTestingPhase)
		{
			Timer.AddTiming(currentlyOutputtingPath, Environment.TickCount - startTicks, "FP");
		}

		// The first pass is prefixed with the manual type declaration lines, and the second with
		// the post-declaration lines.
		if (!isSecondHalfOfTwoPassConversion && Options.ManuallyConvertedTypes.TypeDeclarationLines.Length > 0)
		{
			app_result = Options.ManuallyConvertedTypes.TypeDeclarationLines + app_result;
		}
		else if (isSecondHalfOfTwoPassConversion && Options.ManuallyConvertedTypes.PostTypeDeclarationLines.Length > 0)
		{
			app_result = Options.ManuallyConvertedTypes.PostTypeDeclarationLines + app_result;
		}

		if (ConversionState.OutputAsModule)
		{
			if (ConversionState.IsSnippet)
			{
				// A module snippet with no exported class gets the header imports and manual-check
				// text behind a comment marker.
				if (stringSearch.IndexOf(app_result, "export class ") == -1)
				{
					app_result = "//" + Options.ManuallyConvertedTypes.AdditionalHeaderImports + cppConversion.ManualCheckText + "\r\n\r\n" + app_result;
				}
				app_result = "export module snippet;\r\n\r\n" + app_result;
			}
			else
			{
				// The module is named from the output path.
				app_result = "export module " + pathHelper.GetNameFromPath(currentlyOutputtingPath) + ";\r\n\r\n" + app_result;
			}
		}
		else if (!ConversionState.IsSnippet && !isSecondHalfOfTwoPassConversion)
		{
			if (Options.SettingsFacade.UsePragmaOnceInsteadOfIncludeGuards)
			{
				app_result = "#pragma once\r\n\r\n" + app_result;
			}
			else
			{
				app_result = cppConversion.AddIncludeGuards(app_result, currentlyOutputtingPath);
			}
		}

		if (ConversionState.IsLimitedEdition && !ConversionState.IsSnippet)
		{
			// Added last, so it sits above every other header.
			return AppCore.LimitedEditionHeader + app_result;
		}
		return app_result;
	}

	private static void ConvertVerbatimStringLiterals(ref string line)
	{
		// Rewrites each quoted verbatim-literal marker span into a C++ raw string,
		// R"delim(content)delim". The search starts at -1 + 1 = 0 and resumes just past the
		// previous match, so each rewritten literal is searched again only from its second
		// character.
		int openTagIndex = -1;
		while ((openTagIndex = stringSearch.IndexOf(line, "\"TangibleTempVerbatimOpenTag", openTagIndex + 1)) > -1)
		{
			if (AppCore.CancelRequested)
			{
				return;
			}
			// The close tag is searched for only after the open tag's own text.
			int closeTagIndex = stringSearch.IndexOf(line, "TangibleTempVerbatimCloseTag", openTagIndex + "TangibleTempVerbatimOpenTag".Length);
			if (closeTagIndex == -1)
			{
				break;
			}
			string delimiter = "";
			// Skips the opening quote and the tag. If the match is at 10, content starts at 10 + 1
			// + tag length.
			int contentStart = openTagIndex + "\"".Length + "TangibleTempVerbatimOpenTag".Length;
			string content = line.Substring(contentStart, closeTagIndex - contentStart);
			// Adds '*' until no ")"+delimiter+quote-marker occurs, so a ")" followed by a quote
			// inside the content cannot end the raw string early. If the content holds ) followed
			// by a quote, the delimiter becomes "*" and the output is R"*(...)*".
			while (content.Contains(")" + delimiter + "TangibleTempVerbatimDoubleQuote"))
			{
				delimiter += "*";
			}
			// Markers are converted only after the delimiter is chosen, because the check depends
			// on them.
			content = content.Replace("TangibleTempVerbatimDoubleQuote", "\"");
			content = content.Replace("TangibleTempVerbatimStringLiteralLineJoin", "\r\n");
			content = content.Replace("TangibleTempVerbatimBackslash", "\\");
			int closingQuoteIndex = stringSearch.IndexOf(line, "\"", closeTagIndex);
			if (closingQuoteIndex == -1)
			{
				break;
			}
			// Replaces everything from the opening quote through the closing quote inclusive, a
			// span of 1 + closing - opening characters.
			line = stringSearch.ReplaceRange(line, openTagIndex, 1 + closingQuoteIndex - openTagIndex, "R\"" + delimiter + "(" + content + ")" + delimiter + "\"");
		}
	}
}
