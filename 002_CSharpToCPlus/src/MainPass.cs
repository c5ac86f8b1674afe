/*
 * Converts C# code text line by line into C++ source and header text. Execute splits the code into
 * lines and hands each one, with its index by reference, to ConverterData.ProcessLine, handling
 * '#' directives first. A top-level call resets shared global state before the loop and adds
 * includes and a preamble afterwards. ConvertFragment and ConvertNested pass an existing
 * converter's Owner through the static nestedData field, which Execute adopts for nested calls and
 * which a finally block clears.
 */
using System;
using System.Collections.Generic;
using System.Text;

public static class MainPass
{
	/// <summary>
	/// Set only for the length of one ConvertFragment or ConvertNested call; Execute reads it only
	/// when isNested.
	/// </summary>
	private static ConverterData nestedData;

	internal static bool IsNestedConversion { get; private set; }

	internal static bool HasTopLevelStatements { get; private set; }

	internal static string ConvertFragment(string code, bool resetState = true, ConverterData instanceData = null, bool convertInPlace = false)
	{
		try
		{
			// A null owner makes Execute build a fresh ConverterData.
			nestedData = instanceData == null ? null : instanceData.Owner;
			IsNestedConversion = false;

			string sourceOutput, headerOutput;
			Execute(code, true, convertInPlace, resetState, false, out sourceOutput, out headerOutput, "", "");
			return sourceOutput;
		}
		finally
		{
			nestedData = null;
		}
	}

	internal static string ConvertNested(string code, ConverterData instanceData)
	{
		// Without instance data the code is returned unconverted.
		if (instanceData == null)
			return code;

		try
		{
			nestedData = instanceData.Owner;
			nestedData.Initialize(true);
			IsNestedConversion = true;

			string sourceOutput, headerOutput;
			Execute(code, true, true, true, false, out sourceOutput, out headerOutput, "", "");
			return sourceOutput;
		}
		finally
		{
			nestedData = null;
		}
	}

	public static void Execute(string code, bool isNested, bool convertInPlace, bool resetState, bool hasHeaderCode, out string sourceOutput, out string headerOutput, string fileName, string headerFileName)
	{
		sourceOutput = "";
		headerOutput = "";

		int startTime = Environment.TickCount;
		bool needsHeader = hasHeaderCode;
		StringBuilder sourceCode = new StringBuilder();
		StringBuilder headerCode = new StringBuilder();
		bool usesSupportCode = false;
		string currentScope = "";

		ConverterData instanceData;

		// Nested calls share the owner's converter state instead of starting a new one.
		if (isNested && nestedData != null)
		{
			instanceData = nestedData;
		}
		else
		{
			instanceData = new ConverterData();
			instanceData.Initialize(resetState);
		}

		instanceData.SetOutput(sourceCode);

		Stack<ConverterData> directiveData = new Stack<ConverterData>();
		Stack<TypeScope> directiveScopes = new Stack<TypeScope>();
		List<string> lines = StringUtilities.SplitLines(code);
		_g1929 lineContext = new _g1929();

		// Global state is reset and symbols collected only for a top-level file, never for a
		// nested fragment.
		if (!isNested)
		{
			IsNestedConversion = false;
			HasTopLevelStatements = CommonDeclarations.HasTopLevelStatements(lines);
			TypeScope.Current.Reset(false, fileName);
			IncludeManager.Reset();
			ImportTracker.Reset();
			IncludeManager.Initialize();
			IncludeManager.Attach(instanceData.OutputCode, 0);
			// Clears lambda tokens so their numbering restarts for each file.
			CSToJavaDelegates.Reset();
			SymbolCollector.Collect(lines);
			IncludeManager.AddFolderTypes(headerFileName);
		}

		bool logging = ConversionLog.IsEnabled;
		int lineIndex = -1;

		// lineIndex starts at -1 and is incremented before each read; ProcessLine may advance it
		// past lines it consumes.
		while (lineIndex < lines.Count - 1)
		{
			// On cancellation both outputs remain empty.
			if (AppCore.IsConversionCanceled)
				return;

			lineIndex++;
			string line = lines[lineIndex];

			if (line != "ignore")
			{
				if (logging)
					ConversionLog.LogLine(line, "MainPass.Execute", fileName, isNested);

				if (StringUtilities.StartsWithToken(line, 0, '#', true))
					CodeLayout.HandleDirective(line.TrimStart(), lines, lineIndex, directiveData, ref instanceData, directiveScopes);

				instanceData.ProcessLine(ref line, lines, ref lineIndex, isNested, convertInPlace, headerCode, sourceCode, ref needsHeader, hasHeaderCode, fileName, lineContext, ref currentScope, ref usesSupportCode);
			}
		}

		if (!isNested)
			CppConversionHelpers.AppendAssemblyInfoClass(instanceData.ClassInfo, instanceData.OutputCode);

		string includes = "";
		string headerIncludes = "";
		string preamble = "";

		if (!isNested)
		{
			includes = HeaderBuilder.BuildIncludes(headerFileName, instanceData.IncludeTracker, usesSupportCode, needsHeader);
			preamble = HeaderBuilder.BuildPreamble(needsHeader);

			if (needsHeader)
			{
				// Header includes are added only when a header is needed and either the output is
				// not source-only or header code exists.
				if (!OutputState.IsSourceOnly || headerCode.Length != 0)
					headerIncludes = HeaderBuilder.BuildHeaderIncludes(headerFileName);
			}
		}

		if (headerIncludes.Length > 0)
			headerOutput = headerIncludes + headerCode.ToString().TrimStart('\r', '\n');
		else
			headerOutput = headerCode.ToString();

		// Leading line breaks are trimmed when text is prepended, so no blank lines come right
		// after the includes.
		if (includes.Length > 0 || preamble.Length > 0)
			sourceOutput = includes + preamble + sourceCode.ToString().TrimStart('\r', '\n');
		else
			sourceOutput = sourceCode.ToString();

		if (!isNested)
			OutputState.PendingHeaderText = "";
		if (!isNested)
			CoreTypeNames.Replace(ref sourceOutput, ref headerOutput);

		// Elapsed time in milliseconds from Environment.TickCount.
		if (logging)
			ConversionLog.LogTiming(fileName, Environment.TickCount - startTime, "MP");
	}
}
