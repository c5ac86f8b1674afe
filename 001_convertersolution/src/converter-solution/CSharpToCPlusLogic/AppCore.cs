/*
 * Keeps process-wide state as statics: the mode and cancel flag that Initialize sets, the product
 * name and version used in messages and server requests, and the line limit of the limited
 * edition. Initialize must run first, because it clears the cancel flag, installs the console
 * platform and calls Cleaner.Init. The limit helpers only compare counts and build text, and
 * callers decide where to cut a file.
 */
using System.Reflection;
using System.Text;

namespace CSharpToCPlusLogic
{
    public enum AppMode
    {
        Console
    }

    public enum ProductEnum
    {
        CSharpToCPlus
    }

    // Application-wide state: the running product, its version, the cancel flag and the limited edition's limits.
    public static class AppCore
    {
        public const int LimitedEditionLineLimit = 100;

        public static AppMode Mode { get; private set; }

        public static ProductEnum _currentProductEnum = ProductEnum.CSharpToCPlus;

        internal static ReflectionMode ReflectionMode { get; set; } = ReflectionMode.Runtime;

        // the one cancel flag, read under several names
        public static bool CancelRequested { get; set; }
        /// <summary>
        /// None of these aliases has a setter, so clearing CancelRequested (as Initialize does)
        /// clears every one of them at once.
        /// </summary>
        public static bool ThreadWasAborted => CancelRequested;
        public static bool Stopped => CancelRequested;
        public static bool IsCancelled => CancelRequested;
        public static bool IsConversionCanceled => CancelRequested;
        public static bool IsCancellationRequested => CancelRequested;
        public static bool CancellationRequested => CancelRequested;

        public static string CurrentProductName => "C# to C++ Converter";

        public static string Version
        {
            get
            {
                Version version = Assembly.GetExecutingAssembly().GetName().Version;
                return version.Major + "." + version.Minor + "." + version.Build;
            }
        }

        public static void Initialize(AppMode mode)
        {
            Mode = mode;
            CancelRequested = false;
            AppServices.Platform = new CSharpToCPlusConsole.ConsolePlatform();
            Cleaner.Init();
        }

        public static bool ExceedsLineLimit(int outputLineCount)
        {
            // The comparison is strictly greater, so a file of exactly 100 output lines passes and
            // 101 exceeds the limit.
            return outputLineCount > LimitedEditionLineLimit;
        }

        public static void AppendLineLimitMessage(StringBuilder convertedText)
        {
            // The note is appended to the lines already converted and starts with a line break, so
            // it never joins the last converted line.
            convertedText.Append("\r\n// The limited edition of " + CurrentProductName + " converts at most " + LimitedEditionLineLimit + " lines per file: the rest of this file was not converted.\r\n");
        }

        public static string LimitedEditionHeader => "// This file was converted by the limited edition of " + CurrentProductName + " (at most " + LimitedEditionLineLimit + " lines per file).\r\n\r\n";

        public static void ReportUnconvertibleLine(string line, string fileName, int index)
        {
            LoggingHelper.Log("Unconvertible line " + (index + 1) + " in " + fileName + ": " + line.Trim());
        }
    }

    public static class CopyrightInfo
    {
        const int FirstYear = 2004;

        public static string CopyrightYearRange(ProductEnum product)
        {
            return FirstYear + " - " + DateTime.Now.Year;
        }
    }

    // What is being converted now: read by the engine and the front end alike.
    public static class ConversionState
    {
        public static bool ProcessStopped { get; set; }
        /// <summary>
        /// Starts true and becomes false only when LicensingCommon.LoadLicensesAsync gets the exact
        /// answer "licensed".
        /// </summary>
        public static bool IsLimitedEdition { get; set; } = true;
        public static bool IsConverting { get; set; }
        public static bool IsConvertingSnippet { get; set; }
        public static bool IsSnippet => IsConvertingSnippet;
        public static string CurrentCodeFilePath { get; set; }
        public static string CurrentlyConvertingLine { get; set; } = "";
        public static string CurrentlyConvertingOriginalCSharpLine { get; set; } = "";
        public static bool OutputAsModule => OutputSettings.GenerateModules;
        internal static ScopeStack Instance => ScopeStack.Instance;
        internal static _g2569 Current => _g2569._g2570;
    }
}
