/*
 * Console-side handling of snippet conversion. ConvertSnippetAsync checks for updates, runs
 * SnippetConversionLogic on a worker thread and packs the output into a ConvertSnippetResult.
 * SaveConversionResults writes the code and header text to disk, widening LF-only text to CRLF.
 * ConversionState.IsConvertingSnippet is set while a conversion runs, and a summary is printed to
 * the console afterwards.
 */
using System.Text;
using CSharpToCPlusLogic;

namespace CSharpToCPlusConsole
{
    internal static class ConsoleSnippetConversion
    {
        public static void SaveConversionResults(string filePath, string headerFilePath, string code, string headerCode, bool saveHeaderFile)
        {
            SaveLocations.LastFolder = Path.GetDirectoryName(filePath);

            // Text that already contains any CRLF is written as it is after trimming; otherwise
            // each LF is widened to CRLF. EncodingSettings.UseBOM decides whether a byte-order
            // mark is written.
            if (code.Contains("\r\n"))
                FileHelper.WriteFile(filePath, code.Trim(), new UTF8Encoding(EncodingSettings.UseBOM));
            else
                FileHelper.WriteFile(filePath, code.Trim().Replace("\n", "\r\n"), new UTF8Encoding(EncodingSettings.UseBOM));

            // The header file is written only when it is requested and a header path is given.
            if (saveHeaderFile && headerFilePath != null)
            {
                if (headerCode.Contains("\r\n"))
                    FileHelper.WriteFile(headerFilePath, headerCode.Trim(), new UTF8Encoding(EncodingSettings.UseBOM));
                else
                    FileHelper.WriteFile(headerFilePath, headerCode.Trim().Replace("\n", "\r\n"), new UTF8Encoding(EncodingSettings.UseBOM));
            }
        }

        public static async Task CheckForUpdatesAsync()
        {
            var updateManager = ((ConsolePlatform)AppServices.Platform).UpdateManager;
            updateManager.CheckForNewVersion();
            if (updateManager.UpdateAvailable)
            {
                await updateManager.DownloadUpdateAsync();
                if (GeneralOptions.UpdateMessage.Length > 0)
                    Console.WriteLine(GeneralOptions.UpdateMessage);
            }
        }

        public static async Task<ConvertSnippetResult> ConvertSnippetAsync(string snippetCode, string label, bool quiet = false)
        {
            ConvertSnippetResult convertSnippetResult = new();
            try
            {
                ConversionState.IsConvertingSnippet = true;
                try
                {
                    ConversionLog.Reset();

                    // An expired installation puts the expiry message in place of the converted
                    // text and skips the conversion.
                    if (Preferences.IsExpired)
                    {
                        convertSnippetResult.ConvertedCode = Messages.ExpiredMessage();
                        return convertSnippetResult;
                    }

                    // The snippet is converted as a whole unit, not a fragment, with an empty
                    // project namespace and an empty indentation.
                    SnippetConversionLogic conversionLogic = new(snippetCode, false, "", "", ConversionOptions.SeparateHeaderFiles);

                    await CheckForUpdatesAsync();

                    // Convert runs on a thread-pool thread so the synchronous conversion does not
                    // block the caller.
                    await Task.Run(conversionLogic.Convert);

                    // After a stop, the still-empty result is returned.
                    if (AppCore.Stopped)
                        return convertSnippetResult;

                    convertSnippetResult.ConvertedCode = CombineCodeAndHeaderCode(conversionLogic.ConvertedCode, conversionLogic.ConvertedHeaderCode);
                    (convertSnippetResult.Code, convertSnippetResult.HeaderCode) = (conversionLogic.ConvertedCode, conversionLogic.ConvertedHeaderCode);
                }
                finally
                {
                    ConversionState.IsConvertingSnippet = false;
                }

                return convertSnippetResult;
            }
            finally
            {
                // Runs on every exit, including the expired and stopped cases and exceptions, so a
                // message about the results is always printed.
                await ShowResultAsync(convertSnippetResult);
            }
        }

        static async Task ShowResultAsync(ConvertSnippetResult result)
        {
            if (result.Message.Length > 0)
                Console.WriteLine(result.Message);

            if (string.IsNullOrWhiteSpace(result.ConvertedCode))
                Console.WriteLine("There are no conversion results to save at this time.");
            else
                Console.WriteLine(ConsoleMessages.ResultsReady);
        }

        /// <summary>
        /// When separate header files are enabled and header code exists, it is joined after the
        /// main code with section labels and blank CRLF lines between them; otherwise the main code
        /// is returned alone.
        /// </summary>
        static string CombineCodeAndHeaderCode(string code, string headerCode)
        {
            if (ConversionOptions.SeparateHeaderFiles && !string.IsNullOrWhiteSpace(headerCode))
                return "// .h file code:\r\n\r\n" + code + "\r\n\r\n// .cpp file code:\r\n\r\n" + headerCode;

            return code;
        }

        internal class ConvertSnippetResult
        {
            public string ConvertedCode = "";
            public string Message = "";
            public string Code = "", HeaderCode = "";
        }
    }
}
