/*
 * Supplies the class names, header file names and full C++ source text of helper classes that
 * converted C++ code can include in place of .NET features: banker's rounding, a dispose
 * interface, floating-point to integer conversion, string helpers, file system helpers, vector
 * search and a string builder. Every member is a static get-only property and the class keeps no
 * fields, so reads never change anything. A caller reads a class name, a file name and a text, and
 * writes that text under that file name. The class-name properties are spliced into the texts.
 * Most helpers come in five variants, one for each C++ string type: wide, narrow, UTF-16, UTF-32
 * and UTF-8.
 */
#nullable enable
internal static class DotNetToCPlusHelperClasses
{
	/// <summary>
	/// Returns a fixed header file name for the exception helper. The value is a literal, so any
	/// change here also changes the name under which callers write and include that header.
	/// </summary>
	public static string ExceptionHelperFileName
	{
		get
		{
			return "tangible_exception_helper.h";
		}
	}
	/// <summary>
	/// This is the C++ class name for the rounding helper. BankersRoundingHelperClassText places it
	/// after the word class, so converted code that calls BankersRounding::round must use this same
	/// value.
	/// </summary>
	public static string BankersRoundingHelperClassName
	{
		get
		{
			return "BankersRounding";
		}
	}

	/// <summary>
	/// This is the header name for the rounding helper. The file written under this name should
	/// hold BankersRoundingHelperClassText, and generated include lines must use this exact
	/// spelling.
	/// </summary>
	public static string BankersRoundingHelperClassFileName
	{
		get
		{
			return "tangible_bankers_rounding.h";
		}
	}

	/// <summary>
	/// Builds the full header for the rounding helper. The generated round first saves the caller's
	/// rounding mode with std::fegetround, then switches to FE_TONEAREST, rounds with std::rint,
	/// and finally restores the saved mode. Because of that order, the caller's floating-point
	/// environment is the same after the call. FE_TONEAREST sends ties to the even neighbour:
	/// round(2.5) gives 2, round(3.5) gives 4, round(-2.5) gives -2 and round(2.6) gives 3. The
	/// result stays a double, so any conversion to an integer type is left to the code that calls
	/// it.
	/// </summary>
	public static string BankersRoundingHelperClassText
	{
		get
		{
			return "// ----------------------------------------------------------------------------------------" + "\r" +
				"// Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Devworks LLC." + "\r" +
				"// This class can be used by anyone provided that the copyright notice remains intact." + "\r" +
				"//" + "\r" +
				"// This class is used to perform bankers' rounding in C++." + "\r" +
				"// ----------------------------------------------------------------------------------------" + "\r" +
				"#include <cfenv>" + "\r" +
				"#include <cmath>" + "\r" +
				 "\r" +
				"class " + BankersRoundingHelperClassName + "\r" +
				"{" + "\r" +
				"public:" + "\r" +
				"	static double round(double value)" + "\r" +
				"	{" + "\r" +
				"		int currentRoundingMode = std::fegetround();" + "\r" +
				"		std::fesetround(FE_TONEAREST);" + "\r" +
				"		double returnValue = std::rint(value);" + "\r" +
				"		std::fesetround(currentRoundingMode);" + "\r" +
				"		return returnValue;" + "\r" +
				"	}" + "\r" +
				"};";
		}
	}

	/// <summary>
	/// This is the header file name under which DisposableInterfaceClassText is written. Like the
	/// other file-name properties, it is a plain literal.
	/// </summary>
	public static string DisposableInterfaceFileName
	{
		get
		{
			return "tangible_disposable_interface.h";
		}
	}

	/// <summary>
	/// This is the name of the abstract C++ class. DisposableInterfaceClassText splices it in, so
	/// converted classes that implement dispose must derive from a class with this same name.
	/// </summary>
	public static string DisposableInterfaceClassName
	{
		get
		{
			return "Disposable";
		}
	}

	public static string DisposableInterfaceClassText
	{
		get
		{
			// The generated class has no data members and no user-written constructors, so a
			// derived class has nothing in it to initialise.
			return "class " + DisposableInterfaceClassName + "\r" +
				"{" + "\r" +
				"public:" + "\r" +
				"	virtual void dispose() = 0;" + "\r" +
				"};";
		}
	}

	/// <summary>
	/// This is the class name for the floating-point conversion helper. The text below splices it
	/// in, so a call such as FloatingPointToInteger::toInt32 depends on this value.
	/// </summary>
	public static string FloatingPointToIntegerHelperClassName
	{
		get
		{
			return "FloatingPointToInteger";
		}
	}

	/// <summary>
	/// This is the header name under which FloatingPointToIntegerHelperClassText is written and
	/// included.
	/// </summary>
	public static string FloatingPointToIntegerHelperClassFileName
	{
		get
		{
			return "tangible_floating_point_to_integer.h";
		}
	}

	/// <summary>
	/// Builds a header with eight static methods, one per integral target: toSByte, toByte,
	/// toInt16, toUInt16, toInt32, toUInt32, toInt64 and toUInt64. Each takes a double. All eight
	/// share one body and differ only in the return type and the type named in their casts. Any
	/// edit to the rounding steps therefore has to be repeated in all eight so that they keep
	/// giving the same results. toSByte returns char and toByte returns unsigned char, so the 8-bit
	/// results come back as character types.
	/// </summary>
	public static string FloatingPointToIntegerHelperClassText
	{
		get
		{
			// Each generated method casts std::floor(source) to its target type, then measures the
			// distance from source to that cast floor. At exactly 0.5 it keeps the floor when the
			// floor is even, and otherwise returns the cast of std::ceil. Below 0.5 it returns the
			// floor; above 0.5, the ceiling. Traced for toInt32: 2.5 has floor 2, which is even,
			// so it returns 2; 3.5 has floor 3, which is odd, so 4; 2.4 gives 2 and 2.6 gives 3.
			// For -2.5 the floor is -3, and -3 % 2 is -1, so the ceiling -2 is returned.
			return "// ----------------------------------------------------------------------------------------" + "\r" +
				"// Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Devworks LLC." + "\r" +
				"// This class can be used by anyone provided that the copyright notice remains intact." + "\r" +
				"//" + "\r" +
				"// This class is used to convert System.Convert methods which convert from" + "\r" +
				"// floating point types to integral types." + "\r" +
				"// ----------------------------------------------------------------------------------------" + "\r" +
				"#include <cmath>" + "\r" +
				 "\r" +
				"class " + FloatingPointToIntegerHelperClassName + "\r" +
				"{" + "\r" +
				"public:" + "\r" +
				"	static char toSByte(double source)" + "\r" +
				"	{" + "\r" +
				"		char floor = (char)std::floor(source);" + "\r" +
				"		if (std::abs(source - floor) == 0.5)" + "\r" +
				"		{" + "\r" +
				"			if (floor % 2 == 0)" + "\r" +
				"				return floor;" + "\r" +
				"			else" + "\r" +
				"				return (char)std::ceil(source);" + "\r" +
				"		}" + "\r" +
				"		else if (std::abs(source - floor) < 0.5)" + "\r" +
				"			return floor;" + "\r" +
				"		else" + "\r" +
				"			return (char)std::ceil(source);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static unsigned char toByte(double source)" + "\r" +
				"	{" + "\r" +
				"		unsigned char floor = (unsigned char)std::floor(source);" + "\r" +
				"		if (std::abs(source - floor) == 0.5)" + "\r" +
				"		{" + "\r" +
				"			if (floor % 2 == 0)" + "\r" +
				"				return floor;" + "\r" +
				"			else" + "\r" +
				"				return (unsigned char)std::ceil(source);" + "\r" +
				"		}" + "\r" +
				"		else if (std::abs(source - floor) < 0.5)" + "\r" +
				"			return floor;" + "\r" +
				"		else" + "\r" +
				"			return (unsigned char)std::ceil(source);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static short toInt16(double source)" + "\r" +
				"	{" + "\r" +
				"		short floor = (short)std::floor(source);" + "\r" +
				"		if (std::abs(source - floor) == 0.5)" + "\r" +
				"		{" + "\r" +
				"			if (floor % 2 == 0)" + "\r" +
				"				return floor;" + "\r" +
				"			else" + "\r" +
				"				return (short)std::ceil(source);" + "\r" +
				"		}" + "\r" +
				"		else if (std::abs(source - floor) < 0.5)" + "\r" +
				"			return floor;" + "\r" +
				"		else" + "\r" +
				"			return (short)std::ceil(source);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static unsigned short toUInt16(double source)" + "\r" +
				"	{" + "\r" +
				"		unsigned short floor = (unsigned short)std::floor(source);" + "\r" +
				"		if (std::abs(source - floor) == 0.5)" + "\r" +
				"		{" + "\r" +
				"			if (floor % 2 == 0)" + "\r" +
				"				return floor;" + "\r" +
				"			else" + "\r" +
				"				return (unsigned short)std::ceil(source);" + "\r" +
				"		}" + "\r" +
				"		else if (std::abs(source - floor) < 0.5)" + "\r" +
				"			return floor;" + "\r" +
				"		else" + "\r" +
				"			return (unsigned short)std::ceil(source);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static int toInt32(double source)" + "\r" +
				"	{" + "\r" +
				"		int floor = (int)std::floor(source);" + "\r" +
				"		if (std::abs(source - floor) == 0.5)" + "\r" +
				"		{" + "\r" +
				"			if (floor % 2 == 0)" + "\r" +
				"				return floor;" + "\r" +
				"			else" + "\r" +
				"				return (int)std::ceil(source);" + "\r" +
				"		}" + "\r" +
				"		else if (std::abs(source - floor) < 0.5)" + "\r" +
				"			return floor;" + "\r" +
				"		else" + "\r" +
				"			return (int)std::ceil(source);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static unsigned int toUInt32(double source)" + "\r" +
				"	{" + "\r" +
				"		unsigned int floor = (unsigned int)std::floor(source);" + "\r" +
				"		if (std::abs(source - floor) == 0.5)" + "\r" +
				"		{" + "\r" +
				"			if (floor % 2 == 0)" + "\r" +
				"				return floor;" + "\r" +
				"			else" + "\r" +
				"				return (unsigned int)std::ceil(source);" + "\r" +
				"		}" + "\r" +
				"		else if (std::abs(source - floor) < 0.5)" + "\r" +
				"			return floor;" + "\r" +
				"		else" + "\r" +
				"			return (unsigned int)std::ceil(source);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static long long toInt64(double source)" + "\r" +
				"	{" + "\r" +
				"		long long floor = (long long)std::floor(source);" + "\r" +
				"		if (std::abs(source - floor) == 0.5)" + "\r" +
				"		{" + "\r" +
				"			if (floor % 2 == 0)" + "\r" +
				"				return floor;" + "\r" +
				"			else" + "\r" +
				"				return (long long)std::ceil(source);" + "\r" +
				"		}" + "\r" +
				"		else if (std::abs(source - floor) < 0.5)" + "\r" +
				"			return floor;" + "\r" +
				"		else" + "\r" +
				"			return (long long)std::ceil(source);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static unsigned long long toUInt64(double source)" + "\r" +
				"	{" + "\r" +
				"		unsigned long long floor = (unsigned long long)std::floor(source);" + "\r" +
				"		if (std::abs(source - floor) == 0.5)" + "\r" +
				"		{" + "\r" +
				"			if (floor % 2 == 0)" + "\r" +
				"				return floor;" + "\r" +
				"			else" + "\r" +
				"				return (unsigned long long)std::ceil(source);" + "\r" +
				"		}" + "\r" +
				"		else if (std::abs(source - floor) < 0.5)" + "\r" +
				"			return floor;" + "\r" +
				"		else" + "\r" +
				"			return (unsigned long long)std::ceil(source);" + "\r" +
				"	}" + "\r" +
				"};";
		}
	}

	/// <summary>
	/// All five string helper texts (wide, narrow, UTF-16, UTF-32 and UTF-8) splice in this class
	/// name. Whichever variant is written, converted code calls the same StringHelper::method
	/// names. Since every variant declares a class with this name, two variants cannot be included
	/// in one translation unit without a redefinition error.
	/// </summary>
	public static string StringHelperClassName
	{
		get
		{
			return "StringHelper";
		}
	}

	/// <summary>
	/// All five string helper variants share this header name, so the one chosen for a string
	/// option is the one written under it.
	/// </summary>
	public static string StringHelperClassFileName
	{
		get
		{
			return "tangible_string_helper.h";
		}
	}

	/// <summary>
	/// Builds the std::wstring version of the string helper. Every method takes its string by value
	/// or by const reference and returns a new result, so the caller's string is never changed.
	/// toLower and toUpper map each wchar_t through std::towlower or std::towupper, and those
	/// results depend on the current C locale. trimStart, trimEnd and trim remove characters that
	/// appear in trimChars, which defaults to space, tab, newline, carriage return, vertical tab
	/// and form feed. trim calls trimEnd first and then trimStart on that result.
	/// </summary>
	public static string StringHelperClassTextForWideStringOption
	{
		// trimStart erases everything before the first character that is not in trimChars: for L"
		// ab " that index is 2, leaving L"ab ". When every character is a trim character,
		// find_first_not_of returns npos and erase(0, npos) empties the string. trimEnd erases
		// from one past the last non-trim character: for L" ab  " that character is at index 2, so
		// erase(3) leaves L" ab". With no non-trim character, npos + 1 wraps to 0 and the whole
		// string is erased. An empty input comes back empty from all three trims.
		get
		{
			// replace scans from the left and, after each substitution, resumes just past the
			// inserted text, so replacement text is never searched again. Replacing L"a" with
			// L"aa" in L"aba" therefore yields L"aabaa". startsWith and endsWith first return
			// false when the value is longer than the source, then compare the value with the
			// first or last value.length() characters; an empty value matches any source. split
			// reads pieces with std::getline: "a,,b" gives three pieces with an empty middle one,
			// "a,b," gives two because nothing follows the final comma, and an empty source gives
			// an empty vector.
			return "// ----------------------------------------------------------------------------------------" + "\r" +
				"// Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Devworks LLC." + "\r" +
				"// This class can be used by anyone provided that the copyright notice remains intact." + "\r" +
				"//" + "\r" +
				"// This class is used to replace some string methods, including" + "\r" +
				"// conversions to or from strings." + "\r" +
				"// ----------------------------------------------------------------------------------------" + "\r" +
				"#include <string>" + "\r" +
				"#include <sstream>" + "\r" +
				"#include <vector>" + "\r" +
				"#include <algorithm>" + "\r" +
				"#include <cwctype>" + "\r" +
				 "\r" +
				"class " + StringHelperClassName + "\r" +
				"{" + "\r" +
				"public:" + "\r" +
				"	static std::wstring toLower(std::wstring source)" + "\r" +
				"	{" + "\r" +
				"		std::transform(source.begin(), source.end(), source.begin(), [](wchar_t c){ return static_cast<wchar_t>(std::towlower(c)); });" + "\r" +
				"		return source;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::wstring toUpper(std::wstring source)" + "\r" +
				"	{" + "\r" +
				"		std::transform(source.begin(), source.end(), source.begin(), [](wchar_t c){ return static_cast<wchar_t>(std::towupper(c)); });" + "\r" +
				"		return source;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::wstring trimStart(std::wstring source, const std::wstring &trimChars = L\" \\t\\n\\r\\v\\f\")" + "\r" +
				"	{" + "\r" +
				"		return source.erase(0, source.find_first_not_of(trimChars));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::wstring trimEnd(std::wstring source, const std::wstring &trimChars = L\" \\t\\n\\r\\v\\f\")" + "\r" +
				"	{" + "\r" +
				"		return source.erase(source.find_last_not_of(trimChars) + 1);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::wstring trim(std::wstring source, const std::wstring &trimChars = L\" \\t\\n\\r\\v\\f\")" + "\r" +
				"	{" + "\r" +
				"		return trimStart(trimEnd(source, trimChars), trimChars);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::wstring replace(std::wstring source, const std::wstring &find, const std::wstring &replace)" + "\r" +
				"	{" + "\r" +
				"		std::size_t pos = 0;" + "\r" +
				"		while ((pos = source.find(find, pos)) != std::wstring::npos)" + "\r" +
				"		{" + "\r" +
				"			source.replace(pos, find.length(), replace);" + "\r" +
				"			pos += replace.length();" + "\r" +
				"		}" + "\r" +
				"		return source;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool startsWith(const std::wstring &source, const std::wstring &value)" + "\r" +
				"	{" + "\r" +
				"		if (source.length() < value.length())" + "\r" +
				"			return false;" + "\r" +
				"		else" + "\r" +
				"			return source.compare(0, value.length(), value) == 0;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool endsWith(const std::wstring &source, const std::wstring &value)" + "\r" +
				"	{" + "\r" +
				"		if (source.length() < value.length())" + "\r" +
				"			return false;" + "\r" +
				"		else" + "\r" +
				"			return source.compare(source.length() - value.length(), value.length(), value) == 0;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::vector<std::wstring> split(const std::wstring &source, wchar_t delimiter)" + "\r" +
				"	{" + "\r" +
				"		std::vector<std::wstring> output;" + "\r" +
				"		std::wistringstream ss(source);" + "\r" +
				"		std::wstring nextItem;" + "\r" +
				 "\r" +
				"		while (std::getline(ss, nextItem, delimiter))" + "\r" +
				"		{" + "\r" +
				"			output.push_back(nextItem);" + "\r" +
				"		}" + "\r" +
				 "\r" +
				"		return output;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	static std::wstring toString(const T &subject)" + "\r" +
				"	{" + "\r" +
				"		std::wostringstream ss;" + "\r" +
				"		ss << subject;" + "\r" +
				"		return ss.str();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	static T fromString(const std::wstring &subject)" + "\r" +
				"	{" + "\r" +
				"		std::wistringstream ss(subject);" + "\r" +
				"		T target;" + "\r" +
				"		ss >> target;" + "\r" +
				"		return target;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool isEmptyOrWhiteSpace(const std::wstring &source)" + "\r" +
				"	{" + "\r" +
				"		if (source.length() == 0)" + "\r" +
				"			return true;" + "\r" +
				"		else" + "\r" +
				"		{" + "\r" +
				"			for (std::size_t index = 0; index < source.length(); index++)" + "\r" +
				"			{" + "\r" +
				"				if (!std::isspace(source[index]))" + "\r" +
				"					return false;" + "\r" +
				"			}" + "\r" +
				 "\r" +
				"			return true;" + "\r" +
				"		}" + "\r" +
				"	}" + "\r" +
				"};";
		}
	}

	/// <summary>
	/// Builds the std::string version. It matches the wide version line for line except for the
	/// character type, the literal prefixes and the stream classes. toLower and toUpper pass each
	/// char through a lambda that takes unsigned char before calling std::tolower or std::toupper,
	/// so bytes above 127 reach those functions as non-negative values. Which letters change
	/// follows the current C locale; in the default C locale only A to Z and a to z change. The
	/// lambda returns int, and std::transform stores it back into the char.
	/// </summary>
	public static string StringHelperClassTextForNarrowStringOption
	{
		// toString writes any value that has an operator<< into a std::ostringstream and returns
		// the text: toString(42) gives "42" and toString(2.5) gives "2.5". fromString declares a T
		// and reads into it with operator>>, which stops at whitespace. So fromString<int>("12
		// 34") yields 12 and fromString<std::string>("a b") yields "a". For an arithmetic T, a
		// failed read stores 0, so fromString<int>("x") returns 0 and gives no other sign that the
		// read failed.
		get
		{
			// isEmptyOrWhiteSpace returns true at once when the length is 0. Otherwise it walks
			// every character and returns false at the first one std::isspace rejects. A string of
			// spaces and tabs therefore gives true, and " a" gives false. The other four variants
			// use this same loop with std::isspace.
			return "// ----------------------------------------------------------------------------------------" + "\r" +
				"// Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Devworks LLC." + "\r" +
				"// This class can be used by anyone provided that the copyright notice remains intact." + "\r" +
				"//" + "\r" +
				"// This class is used to replace some string methods, including" + "\r" +
				"// conversions to or from strings." + "\r" +
				"// ----------------------------------------------------------------------------------------" + "\r" +
				"#include <string>" + "\r" +
				"#include <sstream>" + "\r" +
				"#include <vector>" + "\r" +
				"#include <algorithm>" + "\r" +
				 "\r" +
				"class " + StringHelperClassName + "\r" +
				"{" + "\r" +
				"public:" + "\r" +
				"	static std::string toLower(std::string source)" + "\r" +
				"	{" + "\r" +
				"		std::transform(source.begin(), source.end(), source.begin(), [](unsigned char c){ return std::tolower(c); });" + "\r" +
				"		return source;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::string toUpper(std::string source)" + "\r" +
				"	{" + "\r" +
				"		std::transform(source.begin(), source.end(), source.begin(), [](unsigned char c){ return std::toupper(c); });" + "\r" +
				"		return source;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::string trimStart(std::string source, const std::string &trimChars = \" \\t\\n\\r\\v\\f\")" + "\r" +
				"	{" + "\r" +
				"		return source.erase(0, source.find_first_not_of(trimChars));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::string trimEnd(std::string source, const std::string &trimChars = \" \\t\\n\\r\\v\\f\")" + "\r" +
				"	{" + "\r" +
				"		return source.erase(source.find_last_not_of(trimChars) + 1);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::string trim(std::string source, const std::string &trimChars = \" \\t\\n\\r\\v\\f\")" + "\r" +
				"	{" + "\r" +
				"		return trimStart(trimEnd(source, trimChars), trimChars);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::string replace(std::string source, const std::string &find, const std::string &replace)" + "\r" +
				"	{" + "\r" +
				"		std::size_t pos = 0;" + "\r" +
				"		while ((pos = source.find(find, pos)) != std::string::npos)" + "\r" +
				"		{" + "\r" +
				"			source.replace(pos, find.length(), replace);" + "\r" +
				"			pos += replace.length();" + "\r" +
				"		}" + "\r" +
				"		return source;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool startsWith(const std::string &source, const std::string &value)" + "\r" +
				"	{" + "\r" +
				"		if (source.length() < value.length())" + "\r" +
				"			return false;" + "\r" +
				"		else" + "\r" +
				"			return source.compare(0, value.length(), value) == 0;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool endsWith(const std::string &source, const std::string &value)" + "\r" +
				"	{" + "\r" +
				"		if (source.length() < value.length())" + "\r" +
				"			return false;" + "\r" +
				"		else" + "\r" +
				"			return source.compare(source.length() - value.length(), value.length(), value) == 0;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::vector<std::string> split(const std::string &source, char delimiter)" + "\r" +
				"	{" + "\r" +
				"		std::vector<std::string> output;" + "\r" +
				"		std::istringstream ss(source);" + "\r" +
				"		std::string nextItem;" + "\r" +
				 "\r" +
				"		while (std::getline(ss, nextItem, delimiter))" + "\r" +
				"		{" + "\r" +
				"			output.push_back(nextItem);" + "\r" +
				"		}" + "\r" +
				 "\r" +
				"		return output;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	static std::string toString(const T &subject)" + "\r" +
				"	{" + "\r" +
				"		std::ostringstream ss;" + "\r" +
				"		ss << subject;" + "\r" +
				"		return ss.str();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	static T fromString(const std::string &subject)" + "\r" +
				"	{" + "\r" +
				"		std::istringstream ss(subject);" + "\r" +
				"		T target;" + "\r" +
				"		ss >> target;" + "\r" +
				"		return target;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool isEmptyOrWhiteSpace(const std::string &source)" + "\r" +
				"	{" + "\r" +
				"		if (source.length() == 0)" + "\r" +
				"			return true;" + "\r" +
				"		else" + "\r" +
				"		{" + "\r" +
				"			for (std::size_t index = 0; index < source.length(); index++)" + "\r" +
				"			{" + "\r" +
				"				if (!std::isspace(source[index]))" + "\r" +
				"					return false;" + "\r" +
				"			}" + "\r" +
				 "\r" +
				"			return true;" + "\r" +
				"		}" + "\r" +
				"	}" + "\r" +
				"};";
		}
	}

	/// <summary>
	/// Builds the std::u16string version. Case mapping widens each char16_t to std::wint_t, applies
	/// std::towlower or std::towupper, and narrows the result back to char16_t. trim, replace,
	/// startsWith and endsWith work like the wide version, with u-prefixed literals. split,
	/// toString and fromString go through UTF-8 instead. They use std::wstring_convert with
	/// std::codecvt_utf8_utf16&lt;char16_t&gt;, which turns UTF-16 into UTF-8 bytes with to_bytes
	/// and back with from_bytes.
	/// </summary>
	public static string StringHelperClassTextForU16StringOption
	{
		// split converts the whole source to UTF-8, splits the bytes with std::getline on the
		// delimiter narrowed to one char, and converts each piece back to UTF-16. For a delimiter
		// below 0x80, such as ',', that byte never appears inside a multi-byte UTF-8 sequence, so
		// a piece never cuts a character in half: u"é,b" splits into u"é" and u"b". Empty pieces,
		// and the rule that nothing follows a trailing delimiter, work as in the wide version.
		get
		{
			// toString writes the value into a narrow std::ostringstream and converts the
			// resulting bytes from UTF-8, so T only needs a narrow operator<<. fromString converts
			// the subject to UTF-8 and reads it with a narrow std::istringstream, with the same
			// whitespace and zero-on-failure rules as the narrow variant. The converters are built
			// without error strings, so to_bytes or from_bytes throws std::range_error on text it
			// cannot convert. isEmptyOrWhiteSpace tests one char16_t code unit at a time with
			// std::isspace.
			return "// ----------------------------------------------------------------------------------------" + "\r" +
				"// Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Devworks LLC." + "\r" +
				"// This class can be used by anyone provided that the copyright notice remains intact." + "\r" +
				"//" + "\r" +
				"// This class is used to replace some string methods, including" + "\r" +
				"// conversions to or from strings." + "\r" +
				"// ----------------------------------------------------------------------------------------" + "\r" +
				"#include <string>" + "\r" +
				"#include <sstream>" + "\r" +
				"#include <vector>" + "\r" +
				"#include <stdexcept>" + "\r" +
				"#include <cctype>" + "\r" +
				"#include <algorithm>" + "\r" +
				"#include <codecvt>" + "\r" +
				"#include <locale>" + "\r" +
				"#include <cwctype>" + "\r" +
				 "\r" +
				"class " + StringHelperClassName + "\r" +
				"{" + "\r" +
				"public:" + "\r" +
				"	static std::u16string toLower(std::u16string source)" + "\r" +
				"	{" + "\r" +
				"		std::transform(source.begin(), source.end(), source.begin(), [](char16_t c){ return static_cast<char16_t>(std::towlower(static_cast<std::wint_t>(c))); });" + "\r" +
				"		return source;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u16string toUpper(std::u16string source)" + "\r" +
				"	{" + "\r" +
				"		std::transform(source.begin(), source.end(), source.begin(), [](char16_t c){ return static_cast<char16_t>(std::towupper(static_cast<std::wint_t>(c))); });" + "\r" +
				"		return source;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u16string trimStart(std::u16string source, const std::u16string &trimChars = u\" \\t\\n\\r\\v\\f\")" + "\r" +
				"	{" + "\r" +
				"		return source.erase(0, source.find_first_not_of(trimChars));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u16string trimEnd(std::u16string source, const std::u16string &trimChars = u\" \\t\\n\\r\\v\\f\")" + "\r" +
				"	{" + "\r" +
				"		return source.erase(source.find_last_not_of(trimChars) + 1);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u16string trim(std::u16string source, const std::u16string &trimChars = u\" \\t\\n\\r\\v\\f\")" + "\r" +
				"	{" + "\r" +
				"		return trimStart(trimEnd(source, trimChars), trimChars);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u16string replace(std::u16string source, const std::u16string &find, const std::u16string &replace)" + "\r" +
				"	{" + "\r" +
				"		std::size_t pos = 0;" + "\r" +
				"		while ((pos = source.find(find, pos)) != std::u16string::npos)" + "\r" +
				"		{" + "\r" +
				"			source.replace(pos, find.length(), replace);" + "\r" +
				"			pos += replace.length();" + "\r" +
				"		}" + "\r" +
				"		return source;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool startsWith(const std::u16string &source, const std::u16string &value)" + "\r" +
				"	{" + "\r" +
				"		if (source.length() < value.length())" + "\r" +
				"			return false;" + "\r" +
				"		else" + "\r" +
				"			return source.compare(0, value.length(), value) == 0;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool endsWith(const std::u16string &source, const std::u16string &value)" + "\r" +
				"	{" + "\r" +
				"		if (source.length() < value.length())" + "\r" +
				"			return false;" + "\r" +
				"		else" + "\r" +
				"			return source.compare(source.length() - value.length(), value.length(), value) == 0;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::vector<std::u16string> split(const std::u16string &source, char16_t delimiter)" + "\r" +
				"	{" + "\r" +
				"		std::wstring_convert<std::codecvt_utf8_utf16<char16_t>, char16_t> convert;" + "\r" +
				"		std::string stdstring = convert.to_bytes(source);" + "\r" +
				"		std::vector<std::u16string> output;" + "\r" +
				"		std::istringstream ss(stdstring);" + "\r" +
				"		std::string nextItem;" + "\r" +
				"		char charDelimiter(delimiter);" + "\r" +
				 "\r" +
				"		while (std::getline(ss, nextItem, charDelimiter))" + "\r" +
				"		{" + "\r" +
				"			std::u16string convertedString = convert.from_bytes(nextItem);" + "\r" +
				"			output.push_back(convertedString);" + "\r" +
				"		}" + "\r" +
				 "\r" +
				"		return output;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	static std::u16string toString(const T& subject)" + "\r" +
				"	{" + "\r" +
				"		std::ostringstream ss;" + "\r" +
				"		ss << subject;" + "\r" +
				"		std::wstring_convert<std::codecvt_utf8_utf16<char16_t>, char16_t> convert;" + "\r" +
				"		return convert.from_bytes(ss.str());" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	static T fromString(const std::u16string &subject)" + "\r" +
				"	{" + "\r" +
				"		std::wstring_convert<std::codecvt_utf8_utf16<char16_t>, char16_t> convert;" + "\r" +
				"		std::istringstream ss(convert.to_bytes(subject));" + "\r" +
				"		T target;" + "\r" +
				"		ss >> target;" + "\r" +
				"		return target;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool isEmptyOrWhiteSpace(const std::u16string &source)" + "\r" +
				"	{" + "\r" +
				"		if (source.length() == 0)" + "\r" +
				"			return true;" + "\r" +
				"		else" + "\r" +
				"		{" + "\r" +
				"			for (std::size_t index = 0; index < source.length(); index++)" + "\r" +
				"			{" + "\r" +
				"				if (!std::isspace(source[index]))" + "\r" +
				"					return false;" + "\r" +
				"			}" + "\r" +
				 "\r" +
				"			return true;" + "\r" +
				"		}" + "\r" +
				"	}" + "\r" +
				"};";
		}
	}

	/// <summary>
	/// Builds the std::u32string version. Its case mapping first checks that each code point
	/// survives a round trip through wchar_t. Where wchar_t is 32 bits, every value survives. Where
	/// it is 16 bits, a code point above 0xFFFF does not survive and is returned unchanged, so
	/// towlower and towupper only ever receive values that wchar_t can hold. The other members
	/// follow the UTF-16 version, with std::codecvt_utf8&lt;char32_t&gt; converting between UTF-32
	/// and UTF-8 in split, toString and fromString.
	/// </summary>
	public static string StringHelperClassTextForU32StringOption
	{
		// A trace for U+1F600 with 16-bit wchar_t: the cast to wchar_t keeps 0xF600, the cast back
		// gives 0xF600, and since that differs from 0x1F600 the character is kept as is. Capital
		// A, 0x41, survives the round trip, so in the C locale toLower maps it to 0x61.
		get
		{
			// split converts the source to UTF-8, splits on the delimiter narrowed to char, and
			// converts each piece back to UTF-32. For a delimiter such as U',', each piece is the
			// text between commas, as in the other variants. As with UTF-16, the converters have
			// no error strings, so to_bytes and from_bytes throw std::range_error on input they
			// cannot convert. fromString reads from the UTF-8 form and toString converts from it,
			// so T needs only narrow stream operators.
			return "// ----------------------------------------------------------------------------------------" + "\r" +
				"// Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Devworks LLC." + "\r" +
				"// This class can be used by anyone provided that the copyright notice remains intact." + "\r" +
				"//" + "\r" +
				"// This class is used to replace some string methods, including" + "\r" +
				"// conversions to or from strings." + "\r" +
				"// ----------------------------------------------------------------------------------------" + "\r" +
				"#include <string>" + "\r" +
				"#include <sstream>" + "\r" +
				"#include <vector>" + "\r" +
				"#include <stdexcept>" + "\r" +
				"#include <cctype>" + "\r" +
				"#include <algorithm>" + "\r" +
				"#include <codecvt>" + "\r" +
				"#include <locale>" + "\r" +
				"#include <cwctype>" + "\r" +
				 "\r" +
				"class " + StringHelperClassName + "\r" +
				"{" + "\r" +
				"public:" + "\r" +
				"	static std::u32string toLower(std::u32string source)" + "\r" +
				"	{" + "\r" +
				"		std::transform(source.begin(), source.end(), source.begin(), [](char32_t c){ return static_cast<char32_t>(static_cast<wchar_t>(c)) == c ? static_cast<char32_t>(std::towlower(static_cast<std::wint_t>(c))) : c; });" + "\r" +
				"		return source;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u32string toUpper(std::u32string source)" + "\r" +
				"	{" + "\r" +
				"		std::transform(source.begin(), source.end(), source.begin(), [](char32_t c){ return static_cast<char32_t>(static_cast<wchar_t>(c)) == c ? static_cast<char32_t>(std::towupper(static_cast<std::wint_t>(c))) : c; });" + "\r" +
				"		return source;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u32string trimStart(std::u32string source, const std::u32string &trimChars = U\" \\t\\n\\r\\v\\f\")" + "\r" +
				"	{" + "\r" +
				"		return source.erase(0, source.find_first_not_of(trimChars));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u32string trimEnd(std::u32string source, const std::u32string &trimChars = U\" \\t\\n\\r\\v\\f\")" + "\r" +
				"	{" + "\r" +
				"		return source.erase(source.find_last_not_of(trimChars) + 1);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u32string trim(std::u32string source, const std::u32string &trimChars = U\" \\t\\n\\r\\v\\f\")" + "\r" +
				"	{" + "\r" +
				"		return trimStart(trimEnd(source, trimChars), trimChars);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u32string replace(std::u32string source, const std::u32string &find, const std::u32string &replace)" + "\r" +
				"	{" + "\r" +
				"		std::size_t pos = 0;" + "\r" +
				"		while ((pos = source.find(find, pos)) != std::u32string::npos)" + "\r" +
				"		{" + "\r" +
				"			source.replace(pos, find.length(), replace);" + "\r" +
				"			pos += replace.length();" + "\r" +
				"		}" + "\r" +
				"		return source;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool startsWith(const std::u32string &source, const std::u32string &value)" + "\r" +
				"	{" + "\r" +
				"		if (source.length() < value.length())" + "\r" +
				"			return false;" + "\r" +
				"		else" + "\r" +
				"			return source.compare(0, value.length(), value) == 0;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool endsWith(const std::u32string &source, const std::u32string &value)" + "\r" +
				"	{" + "\r" +
				"		if (source.length() < value.length())" + "\r" +
				"			return false;" + "\r" +
				"		else" + "\r" +
				"			return source.compare(source.length() - value.length(), value.length(), value) == 0;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::vector<std::u32string> split(const std::u32string &source, char32_t delimiter)" + "\r" +
				"	{" + "\r" +
				"		std::wstring_convert<std::codecvt_utf8<char32_t>, char32_t> convert;" + "\r" +
				"		std::string stdstring = convert.to_bytes(source);" + "\r" +
				"		std::vector<std::u32string> output;" + "\r" +
				"		std::istringstream ss(stdstring);" + "\r" +
				"		std::string nextItem;" + "\r" +
				"		char charDelimiter(delimiter);" + "\r" +
				 "\r" +
				"		while (std::getline(ss, nextItem, charDelimiter))" + "\r" +
				"		{" + "\r" +
				"			std::u32string convertedString = convert.from_bytes(nextItem);" + "\r" +
				"			output.push_back(convertedString);" + "\r" +
				"		}" + "\r" +
				 "\r" +
				"		return output;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	static std::u32string toString(const T& subject)" + "\r" +
				"	{" + "\r" +
				"		std::ostringstream ss;" + "\r" +
				"		ss << subject;" + "\r" +
				"		std::wstring_convert<std::codecvt_utf8<char32_t>, char32_t> convert;" + "\r" +
				"		return convert.from_bytes(ss.str());" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	static T fromString(const std::u32string &subject)" + "\r" +
				"	{" + "\r" +
				"		std::wstring_convert<std::codecvt_utf8<char32_t>, char32_t> convert;" + "\r" +
				"		std::istringstream ss(convert.to_bytes(subject));" + "\r" +
				"		T target;" + "\r" +
				"		ss >> target;" + "\r" +
				"		return target;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool isEmptyOrWhiteSpace(const std::u32string &source)" + "\r" +
				"	{" + "\r" +
				"		if (source.length() == 0)" + "\r" +
				"			return true;" + "\r" +
				"		else" + "\r" +
				"		{" + "\r" +
				"			for (std::size_t index = 0; index < source.length(); index++)" + "\r" +
				"			{" + "\r" +
				"				if (!std::isspace(source[index]))" + "\r" +
				"					return false;" + "\r" +
				"			}" + "\r" +
				 "\r" +
				"			return true;" + "\r" +
				"		}" + "\r" +
				"	}" + "\r" +
				"};";
		}
	}

	/// <summary>
	/// Builds the std::u8string version for char8_t strings. Case mapping passes each code unit
	/// through std::tolower or std::toupper as an unsigned char, so the bytes of a multi-byte UTF-8
	/// sequence are handled one at a time. In the default C locale those bytes stay unchanged and
	/// only ASCII letters change. No encoding conversion happens anywhere in this variant. split,
	/// toString and fromString copy code units to or from std::string by iterator range, because
	/// std::istringstream and std::ostringstream work on char.
	/// </summary>
	public static string StringHelperClassTextForU8StringOption
	{
		// split copies the source into a std::string byte for byte, splits it with std::getline on
		// the delimiter as a char, and copies each piece back into a std::u8string. UTF-8 bytes
		// below 0x80 stand only for themselves, so an ASCII delimiter never splits inside a
		// multi-byte character: u8"x;é;y" split on ';' gives three pieces.
		get
		{
			// toString writes the value into a narrow std::ostringstream and copies the resulting
			// chars into a std::u8string, taking the bytes as UTF-8 without checking them.
			// fromString copies the subject into a std::string, builds a std::istringstream from
			// it and reads a T with operator>>. The same whitespace and zero-on-failure rules
			// apply as in the narrow variant.
			return "// ----------------------------------------------------------------------------------------" + "\r" +
				"// Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Devworks LLC." + "\r" +
				"// This class can be used by anyone provided that the copyright notice remains intact." + "\r" +
				"//" + "\r" +
				"// This class is used to replace some string methods, including" + "\r" +
				"// conversions to or from strings." + "\r" +
				"// ----------------------------------------------------------------------------------------" + "\r" +
				"#include <string>" + "\r" +
				"#include <sstream>" + "\r" +
				"#include <vector>" + "\r" +
				"#include <stdexcept>" + "\r" +
				"#include <cctype>" + "\r" +
				"#include <algorithm>" + "\r" +
				"#include <codecvt>" + "\r" +
				"#include <locale>" + "\r" +
				 "\r" +
				"class " + StringHelperClassName + "\r" +
				"{" + "\r" +
				"public:" + "\r" +
				"	static std::u8string toLower(std::u8string source)" + "\r" +
				"	{" + "\r" +
				"		std::transform(source.begin(), source.end(), source.begin(), [](unsigned char c){ return std::tolower(c); });" + "\r" +
				"		return source;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u8string toUpper(std::u8string source)" + "\r" +
				"	{" + "\r" +
				"		std::transform(source.begin(), source.end(), source.begin(), [](unsigned char c){ return std::toupper(c); });" + "\r" +
				"		return source;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u8string trimStart(std::u8string source, const std::u8string &trimChars = u8\" \\t\\n\\r\\v\\f\")" + "\r" +
				"	{" + "\r" +
				"		return source.erase(0, source.find_first_not_of(trimChars));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u8string trimEnd(std::u8string source, const std::u8string &trimChars = u8\" \\t\\n\\r\\v\\f\")" + "\r" +
				"	{" + "\r" +
				"		return source.erase(source.find_last_not_of(trimChars) + 1);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u8string trim(std::u8string source, const std::u8string &trimChars = u8\" \\t\\n\\r\\v\\f\")" + "\r" +
				"	{" + "\r" +
				"		return trimStart(trimEnd(source, trimChars), trimChars);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u8string replace(std::u8string source, const std::u8string &find, const std::u8string &replace)" + "\r" +
				"	{" + "\r" +
				"		std::size_t pos = 0;" + "\r" +
				"		while ((pos = source.find(find, pos)) != std::u8string::npos)" + "\r" +
				"		{" + "\r" +
				"			source.replace(pos, find.length(), replace);" + "\r" +
				"			pos += replace.length();" + "\r" +
				"		}" + "\r" +
				"		return source;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool startsWith(const std::u8string &source, const std::u8string &value)" + "\r" +
				"	{" + "\r" +
				"		if (source.length() < value.length())" + "\r" +
				"			return false;" + "\r" +
				"		else" + "\r" +
				"			return source.compare(0, value.length(), value) == 0;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool endsWith(const std::u8string &source, const std::u8string &value)" + "\r" +
				"	{" + "\r" +
				"		if (source.length() < value.length())" + "\r" +
				"			return false;" + "\r" +
				"		else" + "\r" +
				"			return source.compare(source.length() - value.length(), value.length(), value) == 0;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::vector<std::u8string> split(const std::u8string &source, char8_t delimiter)" + "\r" +
				"	{" + "\r" +
				"		std::string stdstring(source.begin(), source.end());" + "\r" +
				"		std::vector<std::u8string> output;" + "\r" +
				"		std::istringstream ss(stdstring);" + "\r" +
				"		std::string nextItem;" + "\r" +
				"		char charDelimiter(delimiter);" + "\r" +
				 "\r" +
				"		while (std::getline(ss, nextItem, charDelimiter))" + "\r" +
				"		{" + "\r" +
				"			std::u8string convertedString(nextItem.begin(), nextItem.end());" + "\r" +
				"			output.push_back(convertedString);" + "\r" +
				"		}" + "\r" +
				 "\r" +
				"		return output;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	static std::u8string toString(const T& subject)" + "\r" +
				"	{" + "\r" +
				"		std::ostringstream ss;" + "\r" +
				"		ss << subject;" + "\r" +
				"		std::string stdstring = ss.str();" + "\r" +
				"		return std::u8string(stdstring.begin(), stdstring.end());" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	static T fromString(const std::u8string &subject)" + "\r" +
				"	{" + "\r" +
				"		std::istringstream ss(std::string(subject.begin(), subject.end()));" + "\r" +
				"		T target;" + "\r" +
				"		ss >> target;" + "\r" +
				"		return target;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool isEmptyOrWhiteSpace(const std::u8string &source)" + "\r" +
				"	{" + "\r" +
				"		if (source.length() == 0)" + "\r" +
				"			return true;" + "\r" +
				"		else" + "\r" +
				"		{" + "\r" +
				"			for (std::size_t index = 0; index < source.length(); index++)" + "\r" +
				"			{" + "\r" +
				"				if (!std::isspace(source[index]))" + "\r" +
				"					return false;" + "\r" +
				"			}" + "\r" +
				 "\r" +
				"			return true;" + "\r" +
				"		}" + "\r" +
				"	}" + "\r" +
				"};";
		}
	}

	/// <summary>
	/// All five file system helper texts splice in this class name and share
	/// FileSystemHelperClassFileName. As a result, converted calls such as FileSystem::fileExists
	/// read the same whichever string option is chosen.
	/// </summary>
	public static string FileSystemHelperClassName
	{
		get
		{
			return "FileSystem";
		}
	}

	/// <summary>
	/// All five file system helper variants share this header name, so only the variant chosen for
	/// a string option should be written under it.
	/// </summary>
	public static string FileSystemHelperClassFileName
	{
		get
		{
			return "tangible_filesystem.h";
		}
	}

	/// <summary>
	/// Builds the std::wstring version of the file system helper. Each public method that takes a
	/// path first turns it into a std::filesystem::path through the private pathFromString, then
	/// makes a single std::filesystem call. Results that are paths come back through
	/// generic_wstring, so they use forward slashes even where the native separator is a backslash.
	/// For example, combine(L"dir", L"file.txt") gives L"dir/file.txt" on every platform.
	/// </summary>
	public static string FileSystemHelperClassTextForWideStringOption
	{
		// combine follows the std::filesystem::path operator/ rules. When the second path is
		// absolute it replaces the first, so combine(L"/a", L"/b") gives L"/b". An empty second
		// path leaves a trailing separator: combine(L"a", L"") gives L"a/". getFileName returns
		// the last component and getDirectoryName returns the parent path. For L"dir/sub/f.txt"
		// they give L"f.txt" and L"dir/sub". For a path that ends in a separator, the file name is
		// empty.
		get
		{
			// createDirectory creates only the last component. Like copyFile and renamePath, it
			// uses the std::filesystem overload without an error_code, so a failure throws
			// std::filesystem::filesystem_error. copyFile with default options also fails when the
			// destination already exists. fileExists and directoryExists return false for a
			// missing path. isPathRooted is has_root_path, which is true for L"/x". getFullPath
			// resolves a relative path against the current directory with
			// std::filesystem::absolute, and getCurrentDirectory reads
			// std::filesystem::current_path.
			return "// ----------------------------------------------------------------------------------------" + "\r" +
				"// Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Devworks LLC." + "\r" +
				"// This class can be used by anyone provided that the copyright notice remains intact." + "\r" +
				"//" + "\r" +
				"// This class is used to replace some static .NET file and folder method calls" + "\r" +
				"// with std::filesystem method calls." + "\r" +
				"// ----------------------------------------------------------------------------------------" + "\r" +
				"#include <string>" + "\r" +
				"#include <filesystem>" + "\r" +
				 "\r" +
				"class " + FileSystemHelperClassName + "\r" +
				"{" + "\r" +
				"public:" + "\r" +
				"	static void createDirectory(const std::wstring &path)" + "\r" +
				"	{" + "\r" +
				"		std::filesystem::create_directory(pathFromString(path));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool fileExists(const std::wstring &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::is_regular_file(pathFromString(path));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool directoryExists(const std::wstring &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::is_directory(pathFromString(path));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::wstring combine(const std::wstring &path1, const std::wstring &path2)" + "\r" +
				"	{" + "\r" +
				"		return (pathFromString(path1) / pathFromString(path2)).generic_wstring();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool isPathRooted(const std::wstring &path)" + "\r" +
				"	{" + "\r" +
				"		return pathFromString(path).has_root_path();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::wstring getFullPath(const std::wstring &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::absolute(pathFromString(path)).generic_wstring();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::wstring getFileName(const std::wstring &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::path(pathFromString(path)).filename().generic_wstring();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::wstring getDirectoryName(const std::wstring &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::path(pathFromString(path)).parent_path().generic_wstring();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::wstring getCurrentDirectory()" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::current_path().generic_wstring();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static void copyFile(const std::wstring &path1, const std::wstring &path2)" + "\r" +
				"	{" + "\r" +
				"		std::filesystem::copy_file(pathFromString(path1), pathFromString(path2));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static void renamePath(const std::wstring &path1, const std::wstring &path2)" + "\r" +
				"	{" + "\r" +
				"		std::filesystem::rename(pathFromString(path1), pathFromString(path2));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static wchar_t preferredSeparator()" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::path::preferred_separator;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"private:" + "\r" +
				"	static std::filesystem::path pathFromString(const std::wstring &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::path(&path[0]);" + "\r" +
				"	}" + "\r" +
				"};";
		}
	}

	/// <summary>
	/// Builds the std::string version. It is the same as the wide version apart from the char types
	/// and its use of generic_string. preferredSeparator returns path::preferred_separator as a
	/// char: a slash on POSIX systems and a backslash on Windows. Every path returned by the other
	/// methods uses forward slashes.
	/// </summary>
	public static string FileSystemHelperClassTextForNarrowStringOption
	{
		// pathFromString builds the path from a pointer to the string's first character, so
		// std::filesystem::path reads it as a null-terminated sequence. An embedded null therefore
		// ends the path early. For an empty string the pointer refers to the terminating null,
		// which gives an empty path; fileExists("") is then false and combine("", "b") gives "b".
		get
		{
			// getFileName and getDirectoryName wrap the converted path in a second
			// std::filesystem::path before calling filename or parent_path; that copy does not
			// change the result. For a bare name such as "f.txt", getDirectoryName returns an
			// empty string and getFileName returns "f.txt".
			return "// ----------------------------------------------------------------------------------------" + "\r" +
				"// Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Devworks LLC." + "\r" +
				"// This class can be used by anyone provided that the copyright notice remains intact." + "\r" +
				"//" + "\r" +
				"// This class is used to replace some static .NET file and folder method calls" + "\r" +
				"// with std::filesystem method calls." + "\r" +
				"// ----------------------------------------------------------------------------------------" + "\r" +
				"#include <string>" + "\r" +
				"#include <filesystem>" + "\r" +
				 "\r" +
				"class " + FileSystemHelperClassName + "\r" +
				"{" + "\r" +
				"public:" + "\r" +
				"	static void createDirectory(const std::string &path)" + "\r" +
				"	{" + "\r" +
				"		std::filesystem::create_directory(pathFromString(path));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool fileExists(const std::string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::is_regular_file(pathFromString(path));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool directoryExists(const std::string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::is_directory(pathFromString(path));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::string combine(const std::string &path1, const std::string &path2)" + "\r" +
				"	{" + "\r" +
				"		return (pathFromString(path1) / pathFromString(path2)).generic_string();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool isPathRooted(const std::string &path)" + "\r" +
				"	{" + "\r" +
				"		return pathFromString(path).has_root_path();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::string getFullPath(const std::string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::absolute(pathFromString(path)).generic_string();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::string getFileName(const std::string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::path(pathFromString(path)).filename().generic_string();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::string getDirectoryName(const std::string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::path(pathFromString(path)).parent_path().generic_string();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::string getCurrentDirectory()" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::current_path().generic_string();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static void copyFile(const std::string &path1, const std::string &path2)" + "\r" +
				"	{" + "\r" +
				"		std::filesystem::copy_file(pathFromString(path1), pathFromString(path2));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static void renamePath(const std::string &path1, const std::string &path2)" + "\r" +
				"	{" + "\r" +
				"		std::filesystem::rename(pathFromString(path1), pathFromString(path2));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static char preferredSeparator()" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::path::preferred_separator;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"private:" + "\r" +
				"	static std::filesystem::path pathFromString(const std::string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::path(&path[0]);" + "\r" +
				"	}" + "\r" +
				"};";
		}
	}

	/// <summary>
	/// Builds the std::u16string version. std::filesystem::path accepts char16_t text as UTF-16,
	/// and results come back through generic_u16string. Paths therefore stay in UTF-16 in both
	/// directions, without the wstring_convert step the UTF-16 string helper uses.
	/// </summary>
	public static string FileSystemHelperClassTextForU16StringOption
	{
		// Every method and rule matches the wide version. Only the character type and the
		// generic_u16string accessor differ, so combine, getFileName and the other path results
		// still use forward slashes.
		get
		{
			// A trace for getFileName(u"dir/b.txt"): pathFromString makes path(u"dir/b.txt"),
			// filename() yields b.txt, and generic_u16string returns u"b.txt". For u"dir/" the
			// filename() is empty, and so is the result. preferredSeparator converts the native
			// separator to char16_t, and both possible values are ASCII.
			return "// ----------------------------------------------------------------------------------------" + "\r" +
				"// Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Devworks LLC." + "\r" +
				"// This class can be used by anyone provided that the copyright notice remains intact." + "\r" +
				"//" + "\r" +
				"// This class is used to replace some static .NET file and folder method calls" + "\r" +
				"// with std::filesystem method calls." + "\r" +
				"// ----------------------------------------------------------------------------------------" + "\r" +
				"#include <string>" + "\r" +
				"#include <filesystem>" + "\r" +
				 "\r" +
				"class " + FileSystemHelperClassName + "\r" +
				"{" + "\r" +
				"public:" + "\r" +
				"	static void createDirectory(const std::u16string &path)" + "\r" +
				"	{" + "\r" +
				"		std::filesystem::create_directory(pathFromString(path));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool fileExists(const std::u16string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::is_regular_file(pathFromString(path));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool directoryExists(const std::u16string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::is_directory(pathFromString(path));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u16string combine(const std::u16string &path1, const std::u16string &path2)" + "\r" +
				"	{" + "\r" +
				"		return (pathFromString(path1) / pathFromString(path2)).generic_u16string();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool isPathRooted(const std::u16string &path)" + "\r" +
				"	{" + "\r" +
				"		return pathFromString(path).has_root_path();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u16string getFullPath(const std::u16string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::absolute(pathFromString(path)).generic_u16string();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u16string getFileName(const std::u16string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::path(pathFromString(path)).filename().generic_u16string();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u16string getDirectoryName(const std::u16string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::path(pathFromString(path)).parent_path().generic_u16string();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u16string getCurrentDirectory()" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::current_path().generic_u16string();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static void copyFile(const std::u16string &path1, const std::u16string &path2)" + "\r" +
				"	{" + "\r" +
				"		std::filesystem::copy_file(pathFromString(path1), pathFromString(path2));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static void renamePath(const std::u16string &path1, const std::u16string &path2)" + "\r" +
				"	{" + "\r" +
				"		std::filesystem::rename(pathFromString(path1), pathFromString(path2));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static char16_t preferredSeparator()" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::path::preferred_separator;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"private:" + "\r" +
				"	static std::filesystem::path pathFromString(const std::u16string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::path(&path[0]);" + "\r" +
				"	}" + "\r" +
				"};";
		}
	}

	/// <summary>
	/// Builds the std::u32string version. std::filesystem::path takes char32_t input as UTF-32, and
	/// generic_u32string returns results in UTF-32. Apart from these types it matches the UTF-16
	/// version, including the forward-slash results and the null-terminated reading in
	/// pathFromString.
	/// </summary>
	public static string FileSystemHelperClassTextForU32StringOption
	{
		get
		{
			// isPathRooted reports has_root_path. U"/tmp" has a root directory and so counts as
			// rooted, while U"tmp/x" does not. getFullPath of a relative path places it under the
			// directory that getCurrentDirectory returns.
			return "// ----------------------------------------------------------------------------------------" + "\r" +
				"// Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Devworks LLC." + "\r" +
				"// This class can be used by anyone provided that the copyright notice remains intact." + "\r" +
				"//" + "\r" +
				"// This class is used to replace some static .NET file and folder method calls" + "\r" +
				"// with std::filesystem method calls." + "\r" +
				"// ----------------------------------------------------------------------------------------" + "\r" +
				"#include <string>" + "\r" +
				"#include <filesystem>" + "\r" +
				 "\r" +
				"class " + FileSystemHelperClassName + "\r" +
				"{" + "\r" +
				"public:" + "\r" +
				"	static void createDirectory(const std::u32string &path)" + "\r" +
				"	{" + "\r" +
				"		std::filesystem::create_directory(pathFromString(path));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool fileExists(const std::u32string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::is_regular_file(pathFromString(path));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool directoryExists(const std::u32string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::is_directory(pathFromString(path));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u32string combine(const std::u32string &path1, const std::u32string &path2)" + "\r" +
				"	{" + "\r" +
				"		return (pathFromString(path1) / pathFromString(path2)).generic_u32string();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool isPathRooted(const std::u32string &path)" + "\r" +
				"	{" + "\r" +
				"		return pathFromString(path).has_root_path();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u32string getFullPath(const std::u32string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::absolute(pathFromString(path)).generic_u32string();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u32string getFileName(const std::u32string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::path(pathFromString(path)).filename().generic_u32string();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u32string getDirectoryName(const std::u32string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::path(pathFromString(path)).parent_path().generic_u32string();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u32string getCurrentDirectory()" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::current_path().generic_u32string();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static void copyFile(const std::u32string &path1, const std::u32string &path2)" + "\r" +
				"	{" + "\r" +
				"		std::filesystem::copy_file(pathFromString(path1), pathFromString(path2));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static void renamePath(const std::u32string &path1, const std::u32string &path2)" + "\r" +
				"	{" + "\r" +
				"		std::filesystem::rename(pathFromString(path1), pathFromString(path2));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static char32_t preferredSeparator()" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::path::preferred_separator;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"private:" + "\r" +
				"	static std::filesystem::path pathFromString(const std::u32string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::path(&path[0]);" + "\r" +
				"	}" + "\r" +
				"};";
		}
	}

	/// <summary>
	/// Builds the std::u8string version. std::filesystem::path takes char8_t text as UTF-8, and
	/// generic_u8string returns UTF-8, so paths are exchanged as UTF-8 in both directions.
	/// </summary>
	public static string FileSystemHelperClassTextForU8StringOption
	{
		// preferredSeparator narrows path::preferred_separator to char8_t. Both possible values,
		// slash and backslash, are ASCII, so the narrowing keeps the value.
		get
		{
			// Every method follows the wide version, including the filesystem_error thrown by
			// createDirectory, copyFile and renamePath when they fail, and copy_file's refusal to
			// overwrite an existing destination.
			return "// ----------------------------------------------------------------------------------------" + "\r" +
				"// Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Devworks LLC." + "\r" +
				"// This class can be used by anyone provided that the copyright notice remains intact." + "\r" +
				"//" + "\r" +
				"// This class is used to replace some static .NET file and folder method calls" + "\r" +
				"// with std::filesystem method calls." + "\r" +
				"// ----------------------------------------------------------------------------------------" + "\r" +
				"#include <string>" + "\r" +
				"#include <filesystem>" + "\r" +
				 "\r" +
				"class " + FileSystemHelperClassName + "\r" +
				"{" + "\r" +
				"public:" + "\r" +
				"	static void createDirectory(const std::u8string &path)" + "\r" +
				"	{" + "\r" +
				"		std::filesystem::create_directory(pathFromString(path));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool fileExists(const std::u8string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::is_regular_file(pathFromString(path));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool directoryExists(const std::u8string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::is_directory(pathFromString(path));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u8string combine(const std::u8string &path1, const std::u8string &path2)" + "\r" +
				"	{" + "\r" +
				"		return (pathFromString(path1) / pathFromString(path2)).generic_u8string();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static bool isPathRooted(const std::u8string &path)" + "\r" +
				"	{" + "\r" +
				"		return pathFromString(path).has_root_path();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u8string getFullPath(const std::u8string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::absolute(pathFromString(path)).generic_u8string();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u8string getFileName(const std::u8string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::path(pathFromString(path)).filename().generic_u8string();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u8string getDirectoryName(const std::u8string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::path(pathFromString(path)).parent_path().generic_u8string();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static std::u8string getCurrentDirectory()" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::current_path().generic_u8string();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static void copyFile(const std::u8string &path1, const std::u8string &path2)" + "\r" +
				"	{" + "\r" +
				"		std::filesystem::copy_file(pathFromString(path1), pathFromString(path2));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static void renamePath(const std::u8string &path1, const std::u8string &path2)" + "\r" +
				"	{" + "\r" +
				"		std::filesystem::rename(pathFromString(path1), pathFromString(path2));" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	static char8_t preferredSeparator()" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::path::preferred_separator;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"private:" + "\r" +
				"	static std::filesystem::path pathFromString(const std::u8string &path)" + "\r" +
				"	{" + "\r" +
				"		return std::filesystem::path(&path[0]);" + "\r" +
				"	}" + "\r" +
				"};";
		}
	}

	/// <summary>
	/// This is the C++ class name for the vector helper. VectorHelperClassText splices it in, so
	/// calls such as VectorHelper::indexOf depend on it.
	/// </summary>
	public static string VectorHelperClassName
	{
		get
		{
			return "VectorHelper";
		}
	}

	/// <summary>
	/// This is the header name under which VectorHelperClassText is written and included.
	/// </summary>
	public static string VectorHelperClassFileName
	{
		get
		{
			return "tangible_vector_helper.h";
		}
	}

	/// <summary>
	/// Builds a header of four static function templates. Each searches a std::vector for an item
	/// with operator== through std::find, and returns an int position or -1 when the item is
	/// absent. The vector is taken by non-const reference, so callers must pass a named vector, not
	/// a temporary. The item is taken by value, so it is copied for each call. The overloads with
	/// an index start the search at that position: indexOf searches forward and lastIndexOf
	/// searches backward.
	/// </summary>
	public static string VectorHelperClassText
	{
		// indexOf(list, item) returns the std::distance from begin to the first match. For a
		// vector holding 5, 7, 5, searching for 5 gives 0 and searching for 9 gives -1. The index
		// overload starts std::find at begin() + index, so searching that vector for 5 from index
		// 1 skips the first 5 and returns 2. An index equal to the size is accepted and searches
		// an empty range, giving -1; a larger index throws std::runtime_error.
		get
		{
			// lastIndexOf searches with reverse iterators and turns the hit back into an index
			// with std::distance(it, rend()) - 1. For 5, 7, 5, the first reverse hit for 5 is the
			// last element, at distance 3, which gives index 2. The index overload starts at
			// rbegin() + (size - index - 1), the element at index itself, and searches toward the
			// front. From index 1 it starts at 7, finds the first 5 at distance 1, and returns 0.
			// Here the index must be less than the size, or std::runtime_error is thrown.
			return "// ----------------------------------------------------------------------------------------" + "\r" +
				"// Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Devworks LLC." + "\r" +
				"// This class can be used by anyone provided that the copyright notice remains intact." + "\r" +
				"//" + "\r" +
				"// This class is used to assist conversion of lists to vectors." + "\r" +
				"// ----------------------------------------------------------------------------------------" + "\r" +
				"#include <vector>" + "\r" +
				"#include <algorithm>" + "\r" +
				"#include <stdexcept>" + "\r" +
				 "\r" +
				"class " + VectorHelperClassName + "\r" +
				"{" + "\r" +
				"public:" + "\r" +
				"	template<typename T>" + "\r" +
				"	static int indexOf(std::vector<T> &list, T item)" + "\r" +
				"	{" + "\r" +
				"		typename std::vector<T>::iterator it = std::find(list.begin(), list.end(), item);" + "\r" +
				"		if (it != list.end())" + "\r" +
				"			return std::distance(list.begin(), it);" + "\r" +
				"		else" + "\r" +
				"			return -1;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	static int indexOf(std::vector<T> &list, T item, int index)" + "\r" +
				"	{" + "\r" +
				"		if (index <= list.size())" + "\r" +
				"		{" + "\r" +
				"			typename std::vector<T>::iterator it = std::find(list.begin() + index, list.end(), item);" + "\r" +
				"			if (it != list.end())" + "\r" +
				"				return std::distance(list.begin(), it);" + "\r" +
				"			else" + "\r" +
				"				return -1;" + "\r" +
				"		}" + "\r" +
				"		else" + "\r" +
				"			throw std::runtime_error(\"The 'index' parameter is greater than the vector size.\");" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	static int lastIndexOf(std::vector<T> &list, T item)" + "\r" +
				"	{" + "\r" +
				"		typename std::vector<T>::reverse_iterator it = std::find(list.rbegin(), list.rend(), item);" + "\r" +
				"		if (it != list.rend())" + "\r" +
				"			return std::distance(it, list.rend()) - 1;" + "\r" +
				"		else" + "\r" +
				"			return -1;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	static int lastIndexOf(std::vector<T> &list, T item, int index)" + "\r" +
				"	{" + "\r" +
				"		if (index < list.size())" + "\r" +
				"		{" + "\r" +
				"			typename std::vector<T>::reverse_iterator it = std::find(list.rbegin() + (list.size() - index - 1), list.rend(), item);" + "\r" +
				"			if (it != list.rend())" + "\r" +
				"				return std::distance(it, list.rend()) - 1;" + "\r" +
				"			else" + "\r" +
				"				return -1;" + "\r" +
				"		}" + "\r" +
				"		else" + "\r" +
				"			throw std::runtime_error(\"The 'index' parameter should be less than the vector size.\");" + "\r" +
				"	}" + "\r" +
				"};";
		}
	}

	/// <summary>
	/// This returns the string-builder class name. The StringBuilder texts below write "class
	/// StringBuilder" literally instead of reading this property, so changing this value alone does
	/// not rename the generated class.
	/// </summary>
	public static string StringBuilderHelperClassName
	{
		get
		{
			return "StringBuilder";
		}
	}

	/// <summary>
	/// This is the header name under which one of the StringBuilder texts is written, chosen to
	/// match the string option.
	/// </summary>
	public static string StringBuilderHelperClassFileName
	{
		get
		{
			return "tangible_stringbuilder.h";
		}
	}

	/// <summary>
	/// Builds a std::wstring-backed StringBuilder that derives from std::enable_shared_from_this.
	/// That lets append, appendLine, insert, remove and replace return a std::shared_ptr to the
	/// same object, so calls can be chained. This works only when the object is already owned by a
	/// std::shared_ptr, for example one made with std::make_shared&lt;StringBuilder&gt;(). On an
	/// object created on the stack or with plain new, those calls throw std::bad_weak_ptr under
	/// current C++ rules. The other members return plain values, not the builder.
	/// </summary>
	public static string StringBuilderHelperClassTextForWideStringOptionSmartPointerVersion
	{
		// The constructors copy an initial string, reserve capacity, or do both. Reserving sets
		// only the capacity and leaves the length at 0, so StringBuilder(100) starts empty. The
		// template append and insert turn any streamable value into text through the private
		// static toString, which writes it to a std::wostringstream: append(42) adds L"42", and
		// insert(0, 1.5) puts L"1.5" at the front. That one-argument template is separate from the
		// public toString overloads, which return the whole buffer or a substring from start with
		// the given length.
		get
		{
			// appendLine adds a carriage return and a line feed, with or without text before them.
			// replace walks left to right and resumes after each inserted newString, so replacing
			// L"x" with L"xx" in L"x-x" gives L"xx-xx". setLength uses resize: growing pads with
			// null characters and shrinking drops the tail. toString(start, length) and
			// remove(start, length) throw std::out_of_range when start exceeds the length, and cut
			// length off at the end. operator[] returns the character by value, so it reads but
			// cannot assign.
			return "// ----------------------------------------------------------------------------------------" + "\r" +
				"// Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Devworks LLC." + "\r" +
				"// This class can be used by anyone provided that the copyright notice remains intact." + "\r" +
				"//" + "\r" +
				"// This class is used to replace the .NET StringBuilder in C++." + "\r" +
				"// ----------------------------------------------------------------------------------------" + "\r" +
				"#include <string>" + "\r" +
				"#include <sstream>" + "\r" +
				"#include <memory>" + "\r" +
				 "\r" +
				"class StringBuilder : public std::enable_shared_from_this<StringBuilder>" + "\r" +
				"{" + "\r" +
				"private:" + "\r" +
				"	std::wstring privateString;" + "\r" +
				 "\r" +
				"public:" + "\r" +
				"	StringBuilder()" + "\r" +
				"	{" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	StringBuilder(const std::wstring &initialString)" + "\r" +
				"	{" + "\r" +
				"		privateString = initialString;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	StringBuilder(std::size_t capacity)" + "\r" +
				"	{" + "\r" +
				"		ensureCapacity(capacity);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	StringBuilder(const std::wstring &initialString, std::size_t capacity)" + "\r" +
				"	{" + "\r" +
				"		privateString = initialString;" + "\r" +
				"		ensureCapacity(capacity);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	wchar_t operator [](std::size_t index)" + "\r" +
				"	{" + "\r" +
				"		return privateString[index];" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> append(const std::wstring &toAppend)" + "\r" +
				"	{" + "\r" +
				"		privateString += toAppend;" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	std::shared_ptr<StringBuilder> append(const T &toAppend)" + "\r" +
				"	{" + "\r" +
				"		privateString += toString(toAppend);" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> appendLine()" + "\r" +
				"	{" + "\r" +
				"		privateString += L\"\\r\\n\";" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> appendLine(const std::wstring &toAppend)" + "\r" +
				"	{" + "\r" +
				"		privateString += toAppend + L\"\\r\\n\";" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> insert(std::size_t position, const std::wstring &toInsert)" + "\r" +
				"	{" + "\r" +
				"		privateString.insert(position, toInsert);" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	std::shared_ptr<StringBuilder> insert(std::size_t position, const T &toInsert)" + "\r" +
				"	{" + "\r" +
				"		privateString.insert(position, toString(toInsert));" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::wstring toString()" + "\r" +
				"	{" + "\r" +
				"		return privateString;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::wstring toString(std::size_t start, std::size_t length)" + "\r" +
				"	{" + "\r" +
				"		return privateString.substr(start, length);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::size_t length()" + "\r" +
				"	{" + "\r" +
				"		return privateString.length();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	void setLength(std::size_t newLength)" + "\r" +
				"	{" + "\r" +
				"		privateString.resize(newLength);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::size_t capacity()" + "\r" +
				"	{" + "\r" +
				"		return privateString.capacity();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	void ensureCapacity(std::size_t minimumCapacity)" + "\r" +
				"	{" + "\r" +
				"		privateString.reserve(minimumCapacity);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::size_t maxCapacity()" + "\r" +
				"	{" + "\r" +
				"		return privateString.max_size();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	void clear()" + "\r" +
				"	{" + "\r" +
				"		privateString.clear();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> remove(std::size_t start, std::size_t length)" + "\r" +
				"	{" + "\r" +
				"		privateString.erase(start, length);" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> replace(const std::wstring &oldString, const std::wstring &newString)" + "\r" +
				"	{" + "\r" +
				"		std::size_t pos = 0;" + "\r" +
				"		while ((pos = privateString.find(oldString, pos)) != std::wstring::npos)" + "\r" +
				"		{" + "\r" +
				"			privateString.replace(pos, oldString.length(), newString);" + "\r" +
				"			pos += newString.length();" + "\r" +
				"		}" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"private:" + "\r" +
				"	template<typename T>" + "\r" +
				"	static std::wstring toString(const T &subject)" + "\r" +
				"	{" + "\r" +
				"		std::wostringstream ss;" + "\r" +
				"		ss << subject;" + "\r" +
				"		return ss.str();" + "\r" +
				"	}" + "\r" +
				"};";
		}
	}

	/// <summary>
	/// Builds the std::string version. Apart from char, plain literals and the std::ostringstream
	/// in the private toString, it matches the wide version. Every chaining method needs the same
	/// std::shared_ptr ownership before it is called.
	/// </summary>
	public static string StringBuilderHelperClassTextForNarrowStringOptionSmartPointerVersion
	{
		// capacity returns privateString.capacity(), which is at least length(). maxCapacity
		// returns max_size(), the library's limit on string length rather than a configured
		// maximum.
		get
		{
			// clear empties the text but keeps the same object, so shared pointers returned by
			// earlier chained calls still refer to it.
			return "// ----------------------------------------------------------------------------------------" + "\r" +
				"// Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Devworks LLC." + "\r" +
				"// This class can be used by anyone provided that the copyright notice remains intact." + "\r" +
				"//" + "\r" +
				"// This class is used to replace the .NET StringBuilder in C++." + "\r" +
				"// ----------------------------------------------------------------------------------------" + "\r" +
				"#include <string>" + "\r" +
				"#include <sstream>" + "\r" +
				"#include <memory>" + "\r" +
				 "\r" +
				"class StringBuilder : public std::enable_shared_from_this<StringBuilder>" + "\r" +
				"{" + "\r" +
				"private:" + "\r" +
				"	std::string privateString;" + "\r" +
				 "\r" +
				"public:" + "\r" +
				"	StringBuilder()" + "\r" +
				"	{" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	StringBuilder(const std::string &initialString)" + "\r" +
				"	{" + "\r" +
				"		privateString = initialString;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	StringBuilder(std::size_t capacity)" + "\r" +
				"	{" + "\r" +
				"		ensureCapacity(capacity);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	StringBuilder(const std::string &initialString, std::size_t capacity)" + "\r" +
				"	{" + "\r" +
				"		privateString = initialString;" + "\r" +
				"		ensureCapacity(capacity);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	char operator [](std::size_t index)" + "\r" +
				"	{" + "\r" +
				"		return privateString[index];" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> append(const std::string &toAppend)" + "\r" +
				"	{" + "\r" +
				"		privateString += toAppend;" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	std::shared_ptr<StringBuilder> append(const T &toAppend)" + "\r" +
				"	{" + "\r" +
				"		privateString += toString(toAppend);" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> appendLine()" + "\r" +
				"	{" + "\r" +
				"		privateString += \"\\r\\n\";" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> appendLine(const std::string &toAppend)" + "\r" +
				"	{" + "\r" +
				"		privateString += toAppend + \"\\r\\n\";" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> insert(std::size_t position, const std::string &toInsert)" + "\r" +
				"	{" + "\r" +
				"		privateString.insert(position, toInsert);" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	std::shared_ptr<StringBuilder> insert(std::size_t position, const T &toInsert)" + "\r" +
				"	{" + "\r" +
				"		privateString.insert(position, toString(toInsert));" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::string toString()" + "\r" +
				"	{" + "\r" +
				"		return privateString;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::string toString(std::size_t start, std::size_t length)" + "\r" +
				"	{" + "\r" +
				"		return privateString.substr(start, length);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::size_t length()" + "\r" +
				"	{" + "\r" +
				"		return privateString.length();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	void setLength(std::size_t newLength)" + "\r" +
				"	{" + "\r" +
				"		privateString.resize(newLength);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::size_t capacity()" + "\r" +
				"	{" + "\r" +
				"		return privateString.capacity();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	void ensureCapacity(std::size_t minimumCapacity)" + "\r" +
				"	{" + "\r" +
				"		privateString.reserve(minimumCapacity);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::size_t maxCapacity()" + "\r" +
				"	{" + "\r" +
				"		return privateString.max_size();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	void clear()" + "\r" +
				"	{" + "\r" +
				"		privateString.clear();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> remove(std::size_t start, std::size_t length)" + "\r" +
				"	{" + "\r" +
				"		privateString.erase(start, length);" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> replace(const std::string &oldString, const std::string &newString)" + "\r" +
				"	{" + "\r" +
				"		std::size_t pos = 0;" + "\r" +
				"		while ((pos = privateString.find(oldString, pos)) != std::string::npos)" + "\r" +
				"		{" + "\r" +
				"			privateString.replace(pos, oldString.length(), newString);" + "\r" +
				"			pos += newString.length();" + "\r" +
				"		}" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"private:" + "\r" +
				"	template<typename T>" + "\r" +
				"	static std::string toString(const T &subject)" + "\r" +
				"	{" + "\r" +
				"		std::ostringstream ss;" + "\r" +
				"		ss << subject;" + "\r" +
				"		return ss.str();" + "\r" +
				"	}" + "\r" +
				"};";
		}
	}

	/// <summary>
	/// Builds the std::u16string version. Text passed as std::u16string is stored unchanged. Values
	/// given to the template append or insert are first written to a narrow std::ostringstream,
	/// then converted from UTF-8 to UTF-16 by std::wstring_convert with
	/// std::codecvt_utf8_utf16&lt;char16_t&gt;, so they need only a narrow operator&lt;&lt;.
	/// </summary>
	public static string StringBuilderHelperClassTextForU16StringOptionSmartPointerVersion
	{
		// A trace for append(3.25): "3.25" is written into the ostringstream, from_bytes turns
		// those four bytes into u"3.25", and that text is appended. The converter has no error
		// string, so from_bytes throws std::range_error when the streamed bytes are not valid
		// UTF-8.
		get
		{
			// length, setLength and the position arguments count char16_t code units. A character
			// outside the Basic Multilingual Plane therefore takes two positions, one for each
			// surrogate.
			return "// ----------------------------------------------------------------------------------------" + "\r" +
				"// Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Devworks LLC." + "\r" +
				"// This class can be used by anyone provided that the copyright notice remains intact." + "\r" +
				"//" + "\r" +
				"// This class is used to replace the .NET StringBuilder in C++." + "\r" +
				"// ----------------------------------------------------------------------------------------" + "\r" +
				"#include <string>" + "\r" +
				"#include <sstream>" + "\r" +
				"#include <codecvt>" + "\r" +
				"#include <locale>" + "\r" +
				"#include <memory>" + "\r" +
				 "\r" +
				"class StringBuilder : public std::enable_shared_from_this<StringBuilder>" + "\r" +
				"{" + "\r" +
				"private:" + "\r" +
				"	std::u16string privateString;" + "\r" +
				 "\r" +
				"public:" + "\r" +
				"	StringBuilder()" + "\r" +
				"	{" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	StringBuilder(const std::u16string &initialString)" + "\r" +
				"	{" + "\r" +
				"		privateString = initialString;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	StringBuilder(std::size_t capacity)" + "\r" +
				"	{" + "\r" +
				"		ensureCapacity(capacity);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	StringBuilder(const std::u16string &initialString, std::size_t capacity)" + "\r" +
				"	{" + "\r" +
				"		privateString = initialString;" + "\r" +
				"		ensureCapacity(capacity);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	char16_t operator [](std::size_t index)" + "\r" +
				"	{" + "\r" +
				"		return privateString[index];" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> append(const std::u16string &toAppend)" + "\r" +
				"	{" + "\r" +
				"		privateString += toAppend;" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	std::shared_ptr<StringBuilder> append(const T &toAppend)" + "\r" +
				"	{" + "\r" +
				"		privateString += toString(toAppend);" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> appendLine()" + "\r" +
				"	{" + "\r" +
				"		privateString += u\"\\r\\n\";" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> appendLine(const std::u16string &toAppend)" + "\r" +
				"	{" + "\r" +
				"		privateString += toAppend + u\"\\r\\n\";" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> insert(std::size_t position, const std::u16string &toInsert)" + "\r" +
				"	{" + "\r" +
				"		privateString.insert(position, toInsert);" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	std::shared_ptr<StringBuilder> insert(std::size_t position, const T &toInsert)" + "\r" +
				"	{" + "\r" +
				"		privateString.insert(position, toString(toInsert));" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::u16string toString()" + "\r" +
				"	{" + "\r" +
				"		return privateString;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::u16string toString(std::size_t start, std::size_t length)" + "\r" +
				"	{" + "\r" +
				"		return privateString.substr(start, length);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::size_t length()" + "\r" +
				"	{" + "\r" +
				"		return privateString.length();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	void setLength(std::size_t newLength)" + "\r" +
				"	{" + "\r" +
				"		privateString.resize(newLength);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::size_t capacity()" + "\r" +
				"	{" + "\r" +
				"		return privateString.capacity();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	void ensureCapacity(std::size_t minimumCapacity)" + "\r" +
				"	{" + "\r" +
				"		privateString.reserve(minimumCapacity);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::size_t maxCapacity()" + "\r" +
				"	{" + "\r" +
				"		return privateString.max_size();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	void clear()" + "\r" +
				"	{" + "\r" +
				"		privateString.clear();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> remove(std::size_t start, std::size_t length)" + "\r" +
				"	{" + "\r" +
				"		privateString.erase(start, length);" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> replace(const std::u16string &oldString, const std::u16string &newString)" + "\r" +
				"	{" + "\r" +
				"		std::size_t pos = 0;" + "\r" +
				"		while ((pos = privateString.find(oldString, pos)) != std::u16string::npos)" + "\r" +
				"		{" + "\r" +
				"			privateString.replace(pos, oldString.length(), newString);" + "\r" +
				"			pos += newString.length();" + "\r" +
				"		}" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"private:" + "\r" +
				"	template<typename T>" + "\r" +
				"	static std::u16string toString(const T &subject)" + "\r" +
				"	{" + "\r" +
				"		std::ostringstream ss;" + "\r" +
				"		ss << subject;" + "\r" +
				"		std::wstring_convert<std::codecvt_utf8_utf16<char16_t>, char16_t> convert;" + "\r" +
				"		return convert.from_bytes(ss.str());" + "\r" +
				"	}" + "\r" +
				"};";
		}
	}

	/// <summary>
	/// Builds the std::u32string version. Streamed values are converted from UTF-8 with
	/// std::codecvt_utf8&lt;char32_t&gt;, so each buffer position holds one whole code point, and
	/// length counts characters rather than code units.
	/// </summary>
	public static string StringBuilderHelperClassTextForU32StringOptionSmartPointerVersion
	{
		// appendLine adds U+000D then U+000A, two positions. Traced: appendLine(U"ab") on an empty
		// builder leaves length 4.
		get
		{
			return "// ----------------------------------------------------------------------------------------" + "\r" +
				"// Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Devworks LLC." + "\r" +
				"// This class can be used by anyone provided that the copyright notice remains intact." + "\r" +
				"//" + "\r" +
				"// This class is used to replace the .NET StringBuilder in C++." + "\r" +
				"// ----------------------------------------------------------------------------------------" + "\r" +
				"#include <string>" + "\r" +
				"#include <sstream>" + "\r" +
				"#include <codecvt>" + "\r" +
				"#include <locale>" + "\r" +
				"#include <memory>" + "\r" +
				 "\r" +
				"class StringBuilder : public std::enable_shared_from_this<StringBuilder>" + "\r" +
				"{" + "\r" +
				"private:" + "\r" +
				"	std::u32string privateString;" + "\r" +
				 "\r" +
				"public:" + "\r" +
				"	StringBuilder()" + "\r" +
				"	{" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	StringBuilder(const std::u32string &initialString)" + "\r" +
				"	{" + "\r" +
				"		privateString = initialString;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	StringBuilder(std::size_t capacity)" + "\r" +
				"	{" + "\r" +
				"		ensureCapacity(capacity);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	StringBuilder(const std::u32string &initialString, std::size_t capacity)" + "\r" +
				"	{" + "\r" +
				"		privateString = initialString;" + "\r" +
				"		ensureCapacity(capacity);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	char32_t operator [](std::size_t index)" + "\r" +
				"	{" + "\r" +
				"		return privateString[index];" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> append(const std::u32string &toAppend)" + "\r" +
				"	{" + "\r" +
				"		privateString += toAppend;" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	std::shared_ptr<StringBuilder> append(const T &toAppend)" + "\r" +
				"	{" + "\r" +
				"		privateString += toString(toAppend);" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> appendLine()" + "\r" +
				"	{" + "\r" +
				"		privateString += U\"\\r\\n\";" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> appendLine(const std::u32string &toAppend)" + "\r" +
				"	{" + "\r" +
				"		privateString += toAppend + U\"\\r\\n\";" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> insert(std::size_t position, const std::u32string &toInsert)" + "\r" +
				"	{" + "\r" +
				"		privateString.insert(position, toInsert);" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	std::shared_ptr<StringBuilder> insert(std::size_t position, const T &toInsert)" + "\r" +
				"	{" + "\r" +
				"		privateString.insert(position, toString(toInsert));" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::u32string toString()" + "\r" +
				"	{" + "\r" +
				"		return privateString;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::u32string toString(std::size_t start, std::size_t length)" + "\r" +
				"	{" + "\r" +
				"		return privateString.substr(start, length);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::size_t length()" + "\r" +
				"	{" + "\r" +
				"		return privateString.length();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	void setLength(std::size_t newLength)" + "\r" +
				"	{" + "\r" +
				"		privateString.resize(newLength);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::size_t capacity()" + "\r" +
				"	{" + "\r" +
				"		return privateString.capacity();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	void ensureCapacity(std::size_t minimumCapacity)" + "\r" +
				"	{" + "\r" +
				"		privateString.reserve(minimumCapacity);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::size_t maxCapacity()" + "\r" +
				"	{" + "\r" +
				"		return privateString.max_size();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	void clear()" + "\r" +
				"	{" + "\r" +
				"		privateString.clear();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> remove(std::size_t start, std::size_t length)" + "\r" +
				"	{" + "\r" +
				"		privateString.erase(start, length);" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> replace(const std::u32string &oldString, const std::u32string &newString)" + "\r" +
				"	{" + "\r" +
				"		std::size_t pos = 0;" + "\r" +
				"		while ((pos = privateString.find(oldString, pos)) != std::u32string::npos)" + "\r" +
				"		{" + "\r" +
				"			privateString.replace(pos, oldString.length(), newString);" + "\r" +
				"			pos += newString.length();" + "\r" +
				"		}" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"private:" + "\r" +
				"	template<typename T>" + "\r" +
				"	static std::u32string toString(const T &subject)" + "\r" +
				"	{" + "\r" +
				"		std::ostringstream ss;" + "\r" +
				"		ss << subject;" + "\r" +
				"		std::wstring_convert<std::codecvt_utf8<char32_t>, char32_t> convert;" + "\r" +
				"		return convert.from_bytes(ss.str());" + "\r" +
				"	}" + "\r" +
				"};";
		}
	}

	/// <summary>
	/// Builds the std::u8string version. The private toString copies bytes from the
	/// std::ostringstream into a std::u8string one for one, with no conversion, so ASCII or UTF-8
	/// output is kept as it is. Positions and lengths count char8_t bytes, so a two-byte UTF-8
	/// character such as é takes two positions.
	/// </summary>
	public static string StringBuilderHelperClassTextForU8StringOptionSmartPointerVersion
	{
		// operator[] returns a single char8_t byte. Indexing into a multi-byte character therefore
		// gives one of its bytes, not the whole character. toString(start, length) and remove also
		// work on bytes.
		get
		{
			return "// ----------------------------------------------------------------------------------------" + "\r" +
				"// Copyright © " + CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum) + " Example Devworks LLC." + "\r" +
				"// This class can be used by anyone provided that the copyright notice remains intact." + "\r" +
				"//" + "\r" +
				"// This class is used to replace the .NET StringBuilder in C++." + "\r" +
				"// ----------------------------------------------------------------------------------------" + "\r" +
				"#include <string>" + "\r" +
				"#include <sstream>" + "\r" +
				"#include <codecvt>" + "\r" +
				"#include <locale>" + "\r" +
				"#include <memory>" + "\r" +
				 "\r" +
				"class StringBuilder : public std::enable_shared_from_this<StringBuilder>" + "\r" +
				"{" + "\r" +
				"private:" + "\r" +
				"	std::u8string privateString;" + "\r" +
				 "\r" +
				"public:" + "\r" +
				"	StringBuilder()" + "\r" +
				"	{" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	StringBuilder(const std::u8string &initialString)" + "\r" +
				"	{" + "\r" +
				"		privateString = initialString;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	StringBuilder(std::size_t capacity)" + "\r" +
				"	{" + "\r" +
				"		ensureCapacity(capacity);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	StringBuilder(const std::u8string &initialString, std::size_t capacity)" + "\r" +
				"	{" + "\r" +
				"		privateString = initialString;" + "\r" +
				"		ensureCapacity(capacity);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	char8_t operator [](std::size_t index)" + "\r" +
				"	{" + "\r" +
				"		return privateString[index];" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> append(const std::u8string &toAppend)" + "\r" +
				"	{" + "\r" +
				"		privateString += toAppend;" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	std::shared_ptr<StringBuilder> append(const T &toAppend)" + "\r" +
				"	{" + "\r" +
				"		privateString += toString(toAppend);" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> appendLine()" + "\r" +
				"	{" + "\r" +
				"		privateString += u8\"\\r\\n\";" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> appendLine(const std::u8string &toAppend)" + "\r" +
				"	{" + "\r" +
				"		privateString += toAppend + u8\"\\r\\n\";" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> insert(std::size_t position, const std::u8string &toInsert)" + "\r" +
				"	{" + "\r" +
				"		privateString.insert(position, toInsert);" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	template<typename T>" + "\r" +
				"	std::shared_ptr<StringBuilder> insert(std::size_t position, const T &toInsert)" + "\r" +
				"	{" + "\r" +
				"		privateString.insert(position, toString(toInsert));" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::u8string toString()" + "\r" +
				"	{" + "\r" +
				"		return privateString;" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::u8string toString(std::size_t start, std::size_t length)" + "\r" +
				"	{" + "\r" +
				"		return privateString.substr(start, length);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::size_t length()" + "\r" +
				"	{" + "\r" +
				"		return privateString.length();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	void setLength(std::size_t newLength)" + "\r" +
				"	{" + "\r" +
				"		privateString.resize(newLength);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::size_t capacity()" + "\r" +
				"	{" + "\r" +
				"		return privateString.capacity();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	void ensureCapacity(std::size_t minimumCapacity)" + "\r" +
				"	{" + "\r" +
				"		privateString.reserve(minimumCapacity);" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::size_t maxCapacity()" + "\r" +
				"	{" + "\r" +
				"		return privateString.max_size();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	void clear()" + "\r" +
				"	{" + "\r" +
				"		privateString.clear();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> remove(std::size_t start, std::size_t length)" + "\r" +
				"	{" + "\r" +
				"		privateString.erase(start, length);" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"	std::shared_ptr<StringBuilder> replace(const std::u8string &oldString, const std::u8string &newString)" + "\r" +
				"	{" + "\r" +
				"		std::size_t pos = 0;" + "\r" +
				"		while ((pos = privateString.find(oldString, pos)) != std::u8string::npos)" + "\r" +
				"		{" + "\r" +
				"			privateString.replace(pos, oldString.length(), newString);" + "\r" +
				"			pos += newString.length();" + "\r" +
				"		}" + "\r" +
				"		return shared_from_this();" + "\r" +
				"	}" + "\r" +
				 "\r" +
				"private:" + "\r" +
				"	template<typename T>" + "\r" +
				"	static std::u8string toString(const T &subject)" + "\r" +
				"	{" + "\r" +
				"		std::ostringstream ss;" + "\r" +
				"		ss << subject;" + "\r" +
				"		std::string stdstring = ss.str();" + "\r" +
				"		return std::u8string(stdstring.begin(), stdstring.end());" + "\r" +
				"	}" + "\r" +
				"};";
		}
	}
}
