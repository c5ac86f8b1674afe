/*
 * Models one declared C# variable, field, parameter or property for conversion to C++, and
 * rewrites each textual use of it inside a line. The constructor builds a ConvertedType from the
 * type text. When that type yields a delegate signature, it also builds a companion
 * MethodDeclaration that converts calls made through the variable. The public Convert*References
 * entry points narrow the search by scope and then funnel into ConvertUsages, which finds
 * candidate occurrences and passes each match to ConvertUsage. ConvertUsage rewrites the
 * type-dependent text, applies any rename and adds a this-> or Class:: qualifier. Matching and
 * prefix decisions read shared singletons such as ConversionState and ScopeTracker, so they assume
 * that state describes the line being converted.
 */
using System;
using System.Collections.Generic;

namespace LorriVik_Conversion_Logic;

sealed class VariableDeclaration
{
    public string Name { get; }
    public bool IsMember { get; }
    /// <summary>
    /// Set only when the variable's type yields a delegate signature, and null otherwise; every
    /// delegate path checks it before use.
    /// </summary>
    MethodDeclaration _delegateMethod;

    public ConvertedType VariableType { get; private set; }
    /// <summary>
    /// Starts empty. Copy swaps in a list produced by ListUtils.Copy before CreateCopy appends to
    /// it.
    /// </summary>
    public List<string> EnclosingScopes { get; private set; } = new List<string>();
    public string OwnerClassName { get; private set; }
    public string ScopeName { get; private set; }
    /// <summary>
    /// Seeded from ConversionState at construction, so the object must be built while the
    /// conversion state sits at the declaration's own depth.
    /// </summary>
    public int ScopeDepth { get; set; }
    public bool IsStatic { get; }
    public bool IsConstant { get; }
    public int DeclarationIndex { get; }
    public bool IsReadOnly { get; }
    public bool IsFixedBuffer { get; }
    /// <summary>
    /// Null for anything that fails the constructor's tracking test; ConvertUsage records only when
    /// this is set.
    /// </summary>
    public UsageTracker Usages { get; }
    public bool IsParameter { get; }
    public RenameReason RenameKind { get; private set; }
    public string NewName { get; private set; }
    public bool IsPublic { get; }
    public bool IsInternal { get; }

    public VariableDeclaration(string name, string ownerClassName, string scopeName, string mappedTypeName, int declarationIndex, bool isConstant, bool isStatic, bool isReadOnly, string leadingText, string trailingText, bool isPointer, bool isReference, bool isArray, bool isConstType, bool isPublic, bool isInternal, bool useSmartPointers, string typeName, bool isFixedBuffer, RenameReason renameKind, string newName, bool isParameter, bool isMember, bool isNullable)
    {
        Name = name;
        IsStatic = isStatic;
        IsConstant = isConstant;
        DeclarationIndex = declarationIndex;
        this.IsMember = isMember;
        IsPublic = isPublic;
        IsInternal = isInternal;

        ScopeDepth = ConversionState.Instance.ScopeDepth;
        OwnerClassName = ownerClassName;
        ScopeName = scopeName;
        IsReadOnly = isReadOnly;
        IsParameter = isParameter;
        IsFixedBuffer = isFixedBuffer;
        RenameKind = renameKind;
        NewName = newName;

        // Keeps both the raw typeName and the mapped name, with the leading and trailing type
        // text, so later matches can rebuild the C++ reference.
        VariableType = new ConvertedType(typeName, mappedTypeName, leadingText, trailingText, isConstType, isPointer, isReference, isArray, new TypeDetails(mappedTypeName, leadingText), useSmartPointers, isNullable);
        bool hasDelegateSignature;
        DelegateSignature delegateSignature;
        if (VariableType.TryGetDelegateSignature(out delegateSignature))
        {
            hasDelegateSignature = true;
            // The companion method reuses this variable's Name, so both Name(...) and
            // Name.Invoke(...) calls can be matched against it. It is marked generic when the
            // signature has any generic parameters.
            _delegateMethod = new MethodDeclaration(Name, ownerClassName, scopeName, isPublic, isInternal, mappedTypeName, leadingText, trailingText, delegateSignature.Parameters, false, false, false, false, false, delegateSignature.ReturnType, delegateSignature.MappedReturnType, delegateSignature.Modifiers, false, useSmartPointers, typeName, RenameReason.None, NewName, false, false, false, false, delegateSignature.GenericParameterCount > 0);
        }
        else
            hasDelegateSignature = false;

        // A tracker is created only for a non-member, non-parameter, non-delegate variable with
        // declarationIndex above zero. Tracking must be on and not suppressed, and the type must
        // be a class type not already a smart pointer. For example, a local Foo declared at index
        // 3 with tracking on gets a tracker, while the same type declared as a field gets null.
        if (!this.IsMember && declarationIndex > 0 && !IsParameter && !hasDelegateSignature && Options.Conversion.TrackVariableUsage && (!Options.Conversion.SuppressUsageTracking && (VariableType.IsSmartPointer == false && VariableType.IsClassType == true)))
        {
            Usages = new UsageTracker();
        }
        else
            Usages = null;
    }

    /// <summary>
    /// MemberwiseClone is shallow, so VariableType and Usages stay shared with the original. Only
    /// the delegate method and EnclosingScopes are replaced on the copy.
    /// </summary>
    public VariableDeclaration Copy
    {
        get
        {
            VariableDeclaration copy = (VariableDeclaration)this.MemberwiseClone();
            if (_delegateMethod is not null)
                copy._delegateMethod = _delegateMethod.Copy;
            copy.EnclosingScopes = ListUtils.Copy<string>(EnclosingScopes, null);
            return copy;
        }
    }

    /// <summary>
    /// Relocates a declaration into another scope. It takes a Copy, then appends enclosingScope and
    /// overwrites the owner class, scope name and depth on the copy.
    /// </summary>
    public static VariableDeclaration CreateCopy(VariableDeclaration source, string ownerClassName, int scopeDepth, string scopeName, string enclosingScope)
    {
        VariableDeclaration copy = source.Copy;
        copy.EnclosingScopes.Add(enclosingScope);
        copy.OwnerClassName = ownerClassName;
        copy.ScopeName = scopeName;
        copy.ScopeDepth = scopeDepth;
        return copy;
    }

    /// <summary>
    /// Treats a property as a member variable. Index 0 means no usage tracker is created. An extern
    /// type turns smart pointers off, the scope name comes from the current ConversionState, and
    /// EnclosingScopes starts with the property's own scope.
    /// </summary>
    public static VariableDeclaration FromProperty(PropertyDeclaration property, string ownerClassName, bool useSmartPointers)
    {
        property.SplitType(out string value, out string standardAttribute, out string semicolonAttribute, out bool extern_);

        if (extern_)
            useSmartPointers = false;

        string mappedValue = TypeConversion.GetPrimitiveTypeEquivalent(value);

        return new VariableDeclaration(property.Name, ownerClassName, ConversionState.Instance.ScopeName, mappedValue, 0, 
            false, property.IsStatic, false, standardAttribute, semicolonAttribute, false, false, false, false, property.IsPublic, property.IsInternal, useSmartPointers, value, false, 
            RenameReason.None, "", false, true, false) { EnclosingScopes = { property.ScopeName } };
    }

    /// <summary>
    /// An empty NewName is what ConvertUsage tests to skip renaming, so clearing the name disables
    /// the rename.
    /// </summary>
    public void ClearRename()
    {
        RenameKind = RenameReason.None;
        NewName = "";
    }

    /// <summary>
    /// NewName is derived from Name through the naming options. ConvertUsage then substitutes it at
    /// every matched occurrence.
    /// </summary>
    public void Rename(RenameReason renameKind, bool isMemberName)
    {
        RenameKind = renameKind;
        NewName = Options.Naming.GetConvertedName(Name, isMemberName, NamingFlags.None);
    }

    /// <summary>
    /// Works only for variables that have an owner class. It tries one match at the caller's index,
    /// first as a plain variable reference and then as a delegate call. It returns true after the
    /// first conversion, with index moved through the ref parameters.
    /// </summary>
    public bool ConvertGlobalReference(ref string line, ref int index, string className, bool isStaticContext, List<string> pendingLines, int lineNumber, ref int insertIndex, LineContext context)
    {
        if (OwnerClassName.Length > 0)
        {
            if (IdentifierMatcher.MatchVariable(line, Name, index, ReferenceScope.Global, IsStatic, ScopeName, ScopeDepth, EnclosingScopes, out string typeArgs, out int startIndex, out int endIndex, true, className, isStaticContext, CodeOrigin.UserCode, false))
            {
                ConvertUsage(ref line, typeArgs, context, pendingLines, lineNumber, ref insertIndex, ref startIndex, ref index, ref endIndex, isStaticContext);
                return true;
            }

            if (_delegateMethod is not null)
            {
                if (ConvertDelegateInvocation(ref line, context, ReferenceScope.Global, className, isStaticContext, ref index))
                    return true;
            }
        }
        return false;
    }

    public void ConvertClassLevelReferences(ref string line, string className, bool isStaticContext, List<string> pendingLines, int lineNumber, ref int insertIndex, LineContext context)
    {
        // The cheap token test skips the full scan when the name cannot occur in the line.
        if (TextUtils.FindToken(line, Name, 0) > -1)
            ConvertUsages(ref line, ReferenceScope.ClassLevel, className, isStaticContext, pendingLines, lineNumber, ref insertIndex, context);
    }

    /// <summary>
    /// Static members are scanned at class level under className, and public or internal instance
    /// members at global scope under globalClassName. Private instance members pass through
    /// unchanged.
    /// </summary>
    public void ConvertMemberReferences(ref string line, string className, string globalClassName, bool isStaticContext, List<string> pendingLines, int lineNumber, ref int insertIndex, LineContext context)
    {
        if (IsStatic)
        {
            if (TextUtils.FindToken(line, Name, 0) > -1)
                ConvertUsages(ref line, ReferenceScope.ClassLevel, className, isStaticContext, pendingLines, lineNumber, ref insertIndex, context);
        }
        else if (IsPublic || IsInternal)
        {
            if (TextUtils.FindToken(line, Name, 0) > -1)
                ConvertUsages(ref line, ReferenceScope.Global, globalClassName, isStaticContext, pendingLines, lineNumber, ref insertIndex, context);
        }
    }

    public void ConvertLocalReferences(ref string line, string className, bool isStaticContext, string methodName, List<string> pendingLines, int lineNumber, ref int insertIndex, LineContext context)
    {
        // Locals are located by whole word rather than by token, matching the word search used in
        // ConvertUsages' local branch.
        if (TextUtils.FindWord(line, Name, 0) == -1)
            return;

        ConvertUsages(ref line, ReferenceScope.Local, className, isStaticContext, pendingLines, lineNumber, ref insertIndex, context);
    }

    /// <summary>
    /// Tries the Name.Invoke form first, but only when that exact text starts at index. Otherwise
    /// it tries a bare Name call. It returns true only when the delegate's ConvertUsage reports a
    /// conversion.
    /// </summary>
    bool ConvertDelegateInvocation(ref string line, LineContext context, ReferenceScope scope, string className, bool isStaticContext, ref int index)
    {
        if (_delegateMethod is not null)
        {
            string typeArgs;
            int startIndex;
            int endIndex;
            string arrayOrPointerText;

            if (TextUtils.IsMatchAt(line, index, Name + ".Invoke", false, true) && IdentifierMatcher.MatchDelegateInvocation(line, Name + ".Invoke", index, scope, ScopeName, ScopeDepth, EnclosingScopes, out typeArgs, out startIndex, out endIndex, out arrayOrPointerText, true, className, _delegateMethod.ParameterTypes, isStaticContext, CodeOrigin.UserCode, null, false, false, false, false))
            {
                int ptrIndex = -1;
                if (_delegateMethod.ConvertUsage(ref line, Name + ".Invoke", typeArgs, arrayOrPointerText, context, null, -1, ref ptrIndex, ref startIndex, ref index, ref endIndex))
                    return true;
            }
            else if (IdentifierMatcher.MatchDelegateInvocation(line, Name, index, scope, ScopeName, ScopeDepth, EnclosingScopes, out typeArgs, out startIndex, out endIndex, out arrayOrPointerText, true, className, _delegateMethod.ParameterTypes, isStaticContext, CodeOrigin.UserCode, null, false, false, false, false))
            {
                int ptrIndex = -1;
                if (_delegateMethod.ConvertUsage(ref line, Name, typeArgs, arrayOrPointerText, context, null, -1, ref ptrIndex, ref startIndex, ref index, ref endIndex))
                    return true;
            }
        }
        return false;
    }

    void ConvertUsages(ref string line, ReferenceScope scope, string className, bool isStaticContext, List<string> pendingLines, int lineNumber, ref int insertIndex, LineContext context)
    {
        // Starting at -1 makes the first search begin at position 0. Each later search starts just
        // past index, which ConvertUsage may have moved beyond text it inserted.
        int index = -1;

        if (scope == ReferenceScope.Local)
        {
            while ((index = TextUtils.FindWord(line, Name, index + 1)) > -1)
            {
                // Cancellation is checked once per occurrence, so a long line can stop partway
                // through conversion.
                if (AppCore.IsCancelled)
                    return;

                int startIndex = index;
                int endIndex = index + Name.Length;

                if (IdentifierMatcher.IsLocalReference(line, Name, index, isStaticContext, false))
                    ConvertUsage(ref line, "", context, pendingLines, lineNumber, ref insertIndex, ref startIndex, ref index, ref endIndex, isStaticContext);
            }
        }
        else
        {
            while ((index = TextUtils.FindToken(line, Name, index + 1)) > -1)
            {
                if (AppCore.IsCancelled)
                    return;

                if (IdentifierMatcher.MatchVariable(line, Name, index, scope, IsStatic, ScopeName, ScopeDepth, EnclosingScopes, out string typeArgs, out int startIndex, out int endIndex, false, className, isStaticContext, CodeOrigin.UserCode, false))
                {
                    ConvertUsage(ref line, typeArgs, context, pendingLines, lineNumber, ref insertIndex, ref startIndex, ref index, ref endIndex, isStaticContext);

                    // For a plain class-level member that is not one of the implicit value or this
                    // names, and is still at index after conversion, ScopeTracker converts the
                    // member access that starts there.
                    if (typeArgs.Length == 0 && scope == ReferenceScope.ClassLevel && Name != SpecialNames.ImplicitValue && Name != SpecialNames.ImplicitThis)
                    {
                        if (index < line.Length && TextUtils.IsMatchAt(line, index, Name, false, true))
                            ScopeTracker.Instance.ConvertMemberAccess(ref line, index, className, pendingLines, lineNumber, ref insertIndex, isStaticContext, context);
                    }
                }
            }
        }

        // Delegate calls are converted after the variable pass, with the .Invoke form handled
        // before the bare name.
        if (_delegateMethod is not null)
        {
            int ptrIndex = -1;
            _delegateMethod.ConvertUsages(ref line, Name + ".Invoke", scope, className, isStaticContext, null, -1, ref ptrIndex, context);
            _delegateMethod.ConvertUsages(ref line, Name, scope, className, isStaticContext, null, -1, ref ptrIndex, context);
        }
    }

    void ConvertUsage(ref string line, string typeArgs, LineContext context, List<string> pendingLines, int lineNumber, ref int insertIndex, ref int startIndex, ref int index, ref int endIndex, bool isStaticContext)
    {
        // The usage is recorded with the positions found before the line is rewritten.
        if (Usages is not null)
            Usages.RecordUsage(line, Name, startIndex, endIndex, DeclarationIndex, isStaticContext);

        // These locals start as the type's name, leading text and trailing text. If
        // SubstituteTypeArguments succeeds with the match's typeArgs, they hold the substituted
        // parts and a fresh ConvertedType is built from them; otherwise the declared VariableType
        // is used.
        string standardAttribute = VariableType.TypeName;
        string semicolonAttribute = VariableType.LeadingText;
        string value = VariableType.TrailingText;
        ConvertedType typeInfo;

        if (GenericsHelper.SubstituteTypeArguments("", VariableType.GenericParameter, typeArgs, ref standardAttribute, ref semicolonAttribute, ref value))
        {
            string mappedValue = TypeConversion.GetPrimitiveTypeEquivalent(standardAttribute);
            typeInfo = new ConvertedType(standardAttribute, mappedValue, semicolonAttribute, value, false, false, false, false, new TypeDetails(), false, false);
        }
        else
        {
            typeInfo = VariableType;
        }

        // ConvertReference can add or remove text before the name and shift startIndex. index
        // moves by the same amount so it still points at the name: if startIndex goes from 10 to
        // 11, index also moves from 10 to 11.
        int startPos = startIndex;
        ConvertedType.ConvertReference(typeInfo, ref line, ref startIndex, ref endIndex, pendingLines, lineNumber, ref insertIndex, context);
        index += startIndex - startPos;

        // Renaming and prefixing happen only if the name is still found at index after the type
        // conversion.
        if (index < line.Length && TextUtils.IsMatchAt(line, index, Name, false, true))
        {
            string correctPrefix = "";
            if (NewName.Length > 0)
            {
                // A member used without type arguments needs a qualifier when its new name is
                // already in use or conflicts with the old one.
                if (IsMember && typeArgs.Length == 0)
                {
                    if (ScopeTracker.Instance.IsNameInUse(NewName) || ScopeTracker.Instance.IsNameConflict(Name, NewName))
                    {
                        if (IsStatic)
                            correctPrefix = OwnerClassName;
                        else
                            correctPrefix = Keywords.This;
                    }
                }

                // Exactly Name.Length characters at index are replaced, so the text that follows
                // keeps its place relative to the new name.
                line = StringEditor.ReplaceAt(line, index, Name.Length, NewName);
            }
            else if (IsMember && typeArgs.Length == 0 && ScopeTracker.Instance.IsShadowedByLocal(Name))
            {
                if (IsStatic)
                    correctPrefix = OwnerClassName;
                else
                    correctPrefix = Keywords.This;
            }

            if (correctPrefix.Length > 0)
            {
                // Static members get Owner:: and instance members get this->. index then moves
                // past the prefix, so "count" becomes "this->count" with index advanced by 6.
                if (IsStatic)
                {
                    line = line.Insert(index, correctPrefix + "::");
                    index += (correctPrefix + "::").Length;
                }
                else
                {
                    line = line.Insert(index, correctPrefix + "->");
                    index += (correctPrefix + "->").Length;
                }
            }
        }
    }

    /// <summary>
    /// When the type is a generic parameter and ConversionState has a non-empty argument at its
    /// index, VariableType is replaced by that concrete type. The new type drops the pointer,
    /// reference, array and smart-pointer flags.
    /// </summary>
    public void ResolveGenericType()
    {
        if (VariableType.GenericParameter.Index > -1)
        {
            string result = ConversionState.Instance.GetTypeArgument(VariableType.GenericParameter.Index);

            if (result.Length > 0)
            {
                TypeParser.SplitTypeDeclaration(result, out string standardAttribute, out string semicolonAttribute, out string value);
                string mappedValue = TypeConversion.GetPrimitiveTypeEquivalent(standardAttribute);
                VariableType = new ConvertedType(standardAttribute, mappedValue, semicolonAttribute, value, false, false, false, false, new TypeDetails(), false, false);
            }
        }
    }

    // MemberRegistry's names (VariableSymbol)
    public string _name => Name;
    /// <summary>
    /// Returns a new empty tracker when Usages is null, so callers always get an object, though
    /// anything recorded on it is not kept here.
    /// </summary>
    public UsageTracker Usage => Usages ?? new UsageTracker();
    public bool IsCaptured { get; set; }
    public string InitialValue { get; init; } = "";
    public string _g263 => VariableType.TypeName;
    public int _g264 => VariableType.LeadingText.Length > 0 ? _g1512.Copyright_LorriVik_g1521(VariableType.LeadingText) : 0;

    /// <summary>
    /// The three members below forward unchanged to the class-level, member and global conversion
    /// methods.
    /// </summary>
    public void ConvertReferences(ref string line, string className, bool isStaticContext, List<string> pendingLines, int lineNumber, ref int insertIndex, LineContext context)
        => ConvertClassLevelReferences(ref line, className, isStaticContext, pendingLines, lineNumber, ref insertIndex, context);

    public void ConvertOuterReferences(ref string line, string className, string globalClassName, bool isStaticContext, List<string> pendingLines, int lineNumber, ref int insertIndex, LineContext context)
        => ConvertMemberReferences(ref line, className, globalClassName, isStaticContext, pendingLines, lineNumber, ref insertIndex, context);

    public bool ConvertQualifiedReference(ref string line, ref int index, string className, bool isStaticContext, List<string> pendingLines, int lineNumber, ref int insertIndex, LineContext context)
        => ConvertGlobalReference(ref line, ref index, className, isStaticContext, pendingLines, lineNumber, ref insertIndex, context);

    /// <summary>
    /// Builds a member variable with an empty owner class, scoped to the ScopeStack's current type.
    /// Generic arguments become the leading text, and an array return type sets the array flag and
    /// the trailing text "[]".
    /// </summary>
    public static VariableDeclaration FromParsed(CSharpToCPlusLogic.Handlers.Symbols.ParsedMember member, string typeName, bool isInherited)
    {
        return new VariableDeclaration(member.Name, "", ScopeStack.Instance.CurrentTypeFullName, member.ReturnType.TypeName, 0, false, member.IsStatic, false,
            member.ReturnType.GenericArguments, member.ReturnType.IsArray ? "[]" : "", false, false, member.ReturnType.IsArray, false, member.IsPublic, false, false,
            member.ReturnType.TypeName, false, RenameReason.None, "", false, true, false);
    }
}
