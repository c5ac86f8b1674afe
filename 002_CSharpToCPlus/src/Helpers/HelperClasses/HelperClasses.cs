using System.Text;

internal static class HelperClasses
{
	/// <summary>
	/// Also inserted into the generated source, so changing it renames the emitted class.
	/// </summary>
	public static string EventSimulationClassName {get {
		return "TangibleEvent";
	}}

	public static string EventSimulationClassFileName {get {
		return "tangible_event.h";
	}}

	/// <summary>
	/// The text is rebuilt on every read, and its lines are separated by "\r" alone.
	/// </summary>
	public static string EventSimulationClassText {get {
		// In the emitted class, named listeners are keyed by method name, and adding a name that
		// already exists is ignored. Anonymous listeners are always appended and have no removal.
		// listeners() returns the named listeners in unordered_map order, followed by the
		// anonymous ones in insertion order.
		return new StringBuilder().Append("// ----------------------------------------------------------------------------------------").Append("\r").Append("// Copyright © ").Append(CopyrightInfo.CopyrightYearRange(AppCore._currentProductEnum)).Append(" Example Corp.").Append("\r").Append("// This class can be used by anyone provided that the copyright notice remains intact.").Append("\r").Append("//").Append("\r").Append("// This class is used to convert C# events to C++.").Append("\r").Append("// ----------------------------------------------------------------------------------------").Append("\r").Append("#include <string>").Append("\r").Append("#include <unordered_map>").Append("\r").Append("#include <vector>").Append("\r").Append("#include <functional>").Append("\r").Append("\r").Append("template<typename T>").Append("\r").Append("class ").Append(EventSimulationClassName + " final").Append("\r").Append("{").Append("\r").Append("private:").Append("\r").Append("\tstd::unordered_map<std::wstring, T> namedListeners;").Append("\r").Append("\tstd::vector<T> anonymousListeners;").Append("\r").Append("\r").Append("public:").Append("\r").Append("\tvoid addListener(const std::wstring &methodName, T namedEventHandlerMethod)").Append("\r").Append("\t{").Append("\r").Append("\t\tif (namedListeners.find(methodName) == namedListeners.end())").Append("\r").Append("\t\t\tnamedListeners[methodName] = namedEventHandlerMethod;").Append("\r").Append("\t}").Append("\r").Append("\r").Append("\tvoid addListener(T unnamedEventHandlerMethod)").Append("\r").Append("\t{").Append("\r").Append("\t\tanonymousListeners.push_back(unnamedEventHandlerMethod);").Append("\r").Append("\t}").Append("\r").Append("\r").Append("\tvoid removeListener(const std::wstring &methodName)").Append("\r").Append("\t{").Append("\r").Append("\t\tif (namedListeners.find(methodName) != namedListeners.end())").Append("\r").Append("\t\t\tnamedListeners.erase(methodName);").Append("\r").Append("\t}").Append("\r").Append("\r").Append("\tstd::vector<T> listeners()").Append("\r").Append("\t{").Append("\r").Append("\t\tstd::vector<T> allListeners;").Append("\r").Append("\t\tfor (auto listener : namedListeners)").Append("\r").Append("\t\t{").Append("\r").Append("\t\t\tallListeners.push_back(listener.second);").Append("\r").Append("\t\t}").Append("\r").Append("\t\tallListeners.insert(allListeners.end(), anonymousListeners.begin(), anonymousListeners.end());").Append("\r").Append("\t\treturn allListeners;").Append("\r").Append("\t}").Append("\r").Append("};").ToString();
	}}

}
