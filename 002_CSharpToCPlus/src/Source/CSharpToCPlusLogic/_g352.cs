// A type split into its name, generic arguments and array dimensions (ReflectionHelper's cache).
internal sealed record _g352(string _g353, string _g354, string _g355);
