// the kind of collection an initializer list fills (CSharpToCPlusHelpers.ConvertInitializerElements)
internal enum _g345
{
	ArrayType,
	ListType,
	DictionaryType,
	ObjectType
}
