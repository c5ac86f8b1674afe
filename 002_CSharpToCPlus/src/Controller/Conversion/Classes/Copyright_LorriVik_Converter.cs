/*
 * Converts C#-style source into C++ one line at a time, keeping the state of the file being
 * converted between calls. _g2692 takes the current line, the full line list and its index, and
 * two output builders. It handles comments, preprocessor lines, attributes and brace or accessor
 * keywords (ProcessBlockKeywords). It classifies the line with StatementSupport.GetLineType and
 * routes it to a header, type, field, using or namespace converter or to a long chain of
 * expression rewrites, then writes the result at WriteLine. Open blocks are kept on the _g2678
 * stack: headers push entries, and closing braces pop them through PopBlock, which triggers
 * ResetMemberState and switches _g2679 between the header and source builders. Several converters
 * insert generated lines after the current index through insertIndex, and those lines are
 * converted on their own later turns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

sealed partial class ConverterData
{
    /// <summary>
    /// Counter passed by reference to CSharpToCPlusHelpers.ConvertGotoCase for each switch header.
    /// Method, constructor and operator headers reset it to zero, so it counts switches within the
    /// current member only.
    /// </summary>
    private int switchCounter;
    /// <summary>
    /// Numbers catch clauses that name a type but no variable. ConvertCatchHeader increments it and
    /// names the variable e plus the count, so the first such clause in a member gets e1 and the
    /// second gets e2. Member headers reset it to zero.
    /// </summary>
    private int catchVariableCounter;
    /// <summary>
    /// Prefix that ExpandAutoProperty joins to a property name to form the backing-field name when
    /// _g1543 offers no replacement. The getter and setter bodies it generates read and write that
    /// prefixed name.
    /// </summary>
    public const string _g2662 = "tempTangiblePrivatePrefix";
    /// <summary>
    /// Names of the classes, structs, interfaces, enums and delegates declared so far, passed to
    /// IncludeManager with converted lines. Enum and delegate names are prefixed with ScopeStack's
    /// _g1917 and a dot when that is not empty. The copy property gives each copy its own list.
    /// </summary>
    private List<string> declaredTypeNames = new List<string>();
    /// <summary>
    /// Text after the namespace keyword on the latest namespace line. When a namespace block
    /// closes, it is reloaded from ScopeStack if a namespace is still open, and otherwise cleared.
    /// </summary>
    private String currentNamespace = "";
    /// <summary>
    /// True when the current member header contains the _g517._g364 keyword; operator headers force
    /// it true. IsVirtualAccessor returns false while it holds, and WriteMethodDefinitionHeader
    /// uses it to put static in front of property accessor definitions.
    /// </summary>
    private bool isStaticMember = false;
    /// <summary>
    /// Converter for the return type of the current method or operator, built from the NodeInfo
    /// that ConvertDeclarationLine reports. Return lines in the body pass their expression through
    /// it. It is null for constructors and after ResetMemberState, and then return lines are left
    /// as they are.
    /// </summary>
    private TypeExpressionConverter currentReturnType = null;
    /// <summary>
    /// True from a constructor header until the member ends. Method and operator headers clear it,
    /// and method-logic and field lines on a first pass hand it to a _g954 call near the end of
    /// processing.
    /// </summary>
    private bool inConstructor = false;
    /// <summary>
    /// Set by an enum header and cleared when PopBlock reports the enum's end. While it is set,
    /// ProcessBlockKeywords does not look for get, set, add or remove, and non-brace lines are
    /// written by ConvertEnumMembers.
    /// </summary>
    private bool inEnum = false;
    /// <summary>
    /// Set when a method header ends with InitializeComponent() and also contains the keyword that
    /// generated setter signatures put before their name. It is passed to
    /// StatementSupport.IsEventSubscription for each body line.
    /// </summary>
    private bool inInitializeComponent = false;
    /// <summary>
    /// Operator parameter name reported by ConvertDeclarationLine for the current operator. While
    /// inOperator holds, each method-logic line has this name replaced by _g517._g562.
    /// </summary>
    private String operatorInstanceName = "";
    /// <summary>
    /// Access specifier last emitted for the current type, passed by reference to the _g954 writers
    /// so they can update it. Class, struct and interface headers and their ends clear it, and
    /// accessor signatures without their own modifier reuse it.
    /// </summary>
    private string currentAccessSpecifier = "";
    /// <summary>
    /// Set by ConvertOperatorHeader and cleared by ResetMemberState. It gates the replacement of
    /// operatorInstanceName in body lines.
    /// </summary>
    private bool inOperator;
    /// <summary>
    /// Set when a method header yields a property block. While set, comment lines outside accessors
    /// are re-indented, and WriteMethodDefinitionHeader qualifies accessor definitions with the
    /// property name or Indexer.
    /// </summary>
    private bool inProperty;
    /// <summary>
    /// True inside a setter block. It is cleared by a getter, by the setter's closing brace and by
    /// ResetMemberState, and comment re-indentation inside properties only happens while it is
    /// false.
    /// </summary>
    private bool inSetter;
    /// <summary>
    /// Property description taken from the latest method header's ConvertDeclarationLine call. The
    /// getter and setter handlers build their signatures from its type, index parameters and flags.
    /// Constructor and operator headers and ResetMemberState clear it.
    /// </summary>
    private ConvertedProperty currentProperty;

    /// <summary>
    /// Stack of open blocks. Each entry holds the block kind and the _g1963._g1974 value of the
    /// line that opened it. Headers push entries and closing braces pop them through PopBlock, and
    /// the stack depth doubles as the scope depth for registered local variables.
    /// </summary>
    public Stack<SwitchConversionState> _g2678 { get; private set; } = new Stack<SwitchConversionState>();
    /// <summary>
    /// Builder that receives converted output. It is either the header builder or the source
    /// builder. A method definition switches it to source, the end of the member body switches it
    /// back, and comparing it with sourceOutput tells which file is being written.
    /// </summary>
    public StringBuilder _g2679 { get; private set; }
    /// <summary>
    /// First of three alias maps that _g2727._g2729 fills from using directives. Every line has all
    /// three applied in order before it is converted, and this map is restored last near the end of
    /// processing.
    /// </summary>
    public Dictionary<string, string> _g2680 { get; private set; } = new Dictionary<string, string>();
    /// <summary>
    /// Second alias map. It is applied after the first and restored before it at the end of
    /// processing.
    /// </summary>
    public Dictionary<string, string> Copyright_LorriVik_g2681 { get; private set; } = new Dictionary<string, string>();
    /// <summary>
    /// Third alias map. It is applied after the other two and also handed to _g2727._g2729.
    /// </summary>
    public Dictionary<string, string> _g2682 { get; private set; } = new Dictionary<string, string>();

    /// <summary>
    /// Flag that member headers and block statements set and ResetMemberState clears. While it is
    /// true, lines are treated as method logic without classification, lone semicolons are kept,
    /// local declarations are recognised, and the interface-member path is skipped.
    /// </summary>
    public bool _g2683 { get; private set; }
    /// <summary>
    /// Name of the current method, constructor or operator. It is set again after any renaming, so
    /// later steps see the final name.
    /// </summary>
    public string _g2684 { get; private set; } = "";
    /// <summary>
    /// Name of the enum being converted. It is taken from the enum header and cleared when the enum
    /// block closes.
    /// </summary>
    public string _g2685 { get; private set; } = "";
    /// <summary>
    /// True inside a getter block. A get accessor sets it; a set accessor, the getter's closing
    /// brace and ResetMemberState clear it. Comment lines in a property are re-indented only while
    /// it is false.
    /// </summary>
    public bool Copyright_LorriVik_g2686 { get; private set; } = false;
    /// <summary>
    /// Include requirements gathered from converted lines, type headers and templates.
    /// MemberwiseClone copies only the reference, so copies made by the copy property add to the
    /// same tracker.
    /// </summary>
    public ConversionType IncludeTracker { get; private set; } = new ConversionType();
    /// <summary>
    /// The _g1963._g1974 value of the latest method-definition header line. Lines written while the
    /// source builder is the target are passed to _g954._g1012 together with it.
    /// </summary>
    public string _g2688 { get; private set; } = "";
    /// <summary>
    /// List handed to CppConversionHelpers.TryConvertAssemblyAttribute when an attribute line is
    /// seen.
    /// </summary>
    public List<string> ClassInfo { get; private set; } = new List<string>();

    /// <summary>
    /// Lets code outside the class set _g2683, whose own setter is private.
    /// </summary>
    public void _g2690(bool value)
    {
        _g2683 = value;
    }

    /// <summary>
    /// Chooses the builder that receives output. Many steps append to _g2679 without a null check;
    /// ConvertObjectInitializers and ConvertNullCoalescing test it for null and skip the parts that
    /// need it.
    /// </summary>
    public void Copyright_LorriVik_g2691(StringBuilder output)
    {
        _g2679 = output;
    }

    /// <summary>
    /// Makes a copy of the converter state. MemberwiseClone copies every field, and then the block
    /// stack, the three alias maps, ClassInfo, declaredTypeNames and currentProperty are replaced.
    /// The stack goes through _g852._g742 with each entry's Clone, the other collections go through
    /// _g852._g742, and the property uses its own copy property. Fields that are not replaced, such
    /// as _g2679, IncludeTracker and currentReturnType, still refer to the original's objects.
    /// </summary>
    public ConverterData _g742
    {
        get
        {
            var copy = (ConverterData)this.MemberwiseClone();
            copy._g2678 = _g852._g742<SwitchConversionState>(_g2678, (block) => { return block.Clone; });
            copy._g2680 = _g852._g742<string, string>(_g2680);
            copy.Copyright_LorriVik_g2681 = _g852._g742<string, string>(Copyright_LorriVik_g2681);
            copy.ClassInfo = _g852._g742<string>(ClassInfo);
            copy.declaredTypeNames = _g852._g742<string>(declaredTypeNames);
            // currentProperty is null between members, so it is replaced only when present.
            if (currentProperty != null)
            {
                copy.currentProperty = currentProperty._g742;
            }
            copy._g2682 = _g852._g742<string, string>(_g2682);
            return copy;
        }
    }

    /// <summary>
    /// Converts one line in place. The whole line list and index are passed because many steps read
    /// later lines or insert new ones after index. writeToSourceFile decides whether method
    /// definitions also go to sourceOutput, and isReprocessing marks a repeat pass whose comment
    /// flushing and include tracking already ran. Returning before WriteLine means the line was
    /// consumed or replaced by inserted lines.
    /// </summary>
    public void _g2692(ref string line, List<string> lines, ref int index, bool isReprocessing, bool resetIndent, StringBuilder sourceOutput, StringBuilder headerOutput, ref bool writeToSourceFile, bool defaultWriteToSourceFile, string fileName, _g1929 preprocessorState, ref string pendingDirectives, ref bool requiresHelper)
    {
        // Position after which converters insert generated lines. Each insert first increments it,
        // so several inserted lines keep their order: two object-initializer assignments land at
        // index + 1 and index + 2.
        int insertIndex = index;

        // On a first pass the comment writer is reset and the raw line is saved twice. _g468 can
        // be overwritten by later steps and read back for attributes and switch headers, while
        // _g469 keeps the text as received for extension blocks.
        if (isReprocessing == false)
        {
            ConversionCommentWriter._g1734();

            ConversionSettings._g468 = line;
            ConversionSettings._g469 = line;
        }

        // _g1963._g1977 is recomputed on first passes or when resetIndent asks for it.
        // ConvertObjectInitializers prefixes the assignment lines it inserts with this value.
        if (!isReprocessing || resetIndent)
        {
            _g1963._g1977 = _g1963._g1974(line);
        }

        // Per-line results that the branches below fill in. They are read at WriteLine and after
        // the try block.
        string trailingComment = "";
        bool hasAttribute = false;
        string attributeText = "";
        bool isPureVirtual = false;
        bool methodBodyEnded = false;
        bool isMethodDefinitionStart = false;
        string constructorInitializer = "";
        bool isDeclaration = false;
        bool needsOpeningBrace = false;
        string templateHeader = "";
        bool isLocalFunction = false;
        bool doWhileEnded = false;
        bool isGetter = false;
        bool isSetter = false;
        bool isInline = false;
        // Default kind for lines that never reach classification, such as comment and preprocessor
        // lines.
        var lineType = LineType.MethodLogic;

        // An exception anywhere in the conversion is reported into _g2679 by the catch below, and
        // the write-target handling after the catch still runs.
        try
        {
            if (line.Length > 0)
            {
                // Before anything else, lines bound for the source builder get _g954._g1012
                // together with _g2688.
                if (writeToSourceFile == true && _g2679 == sourceOutput)
                {
                    _g954._g1012(ref line, _g2688);
                }
            }

            // Lines starting with the marker that WriteLine also puts before trailing comments.
            // Inside a property without _g2762 and outside both accessor kinds, a comment indented
            // by more than four characters loses four: twelve leading spaces become eight. The new
            // indent is built from spaces.
            if (_g1963._g1979(line, 0, _g330._g332, true, true))
            {
                if (inProperty == true && currentProperty != null && currentProperty._g2762 == false)
                {
                    if (Copyright_LorriVik_g2686 == false && inSetter == false)
                    {
                        var trimmedComment = line.Trim();
                        var indentLength = line.Length - trimmedComment.Length;
                        if (indentLength > 4)
                        {
                            var reducedIndent = indentLength - 4;
                            line = new String(' ', reducedIndent) + trimmedComment;
                        }
                    }
                }
            }
            else if (_g1963._g1979(line, 0, '#', true))
            {
                preprocessorState._g1940(line);
                _g2727._g2733(ref line);
            }
            else if (string.IsNullOrWhiteSpace(line) == false)
            {
                // A fixed statement opens a FixedBlock and sets _g2683 so its body is treated as
                // method logic. The header is wrapped by the same _g330 call used for every line
                // left unconverted, and ProcessBlockKeywords and PopBlock later drop the block's
                // braces.
                if (_g815._g822(_g815._g819(line), "fixed(") == true)
                {
                    _g2683 = true;

                    _g2678.Push(new SwitchConversionState(_g2610.FixedBlock, _g1963._g1974(line)));

                    line = _g330.Copyright_LorriVik_g341(line);

                    ConversionCommentWriter._g1742(ConversionNote.NoFixedBlockEquivalent);
                }
                else if (_g1963._g1979(line, 0, "extern alias", true, true))
                {
                    ConversionCommentWriter._g1742(ConversionNote.NoExternAlias);
                }
                else
                {
                    Copyright_LorriVik_g851._g103();

                    // Moves the trailing comment into trailingComment. WriteLine appends it back
                    // after the converted code, preceded by the marker.
                    _g330._g339(ref line, out trailingComment);

                    // CollapseAccessorBlock gets the line list and index so it can read the lines
                    // that follow, and it may update trailingComment.
                    CSharpToCPlusHelpers.CollapseAccessorBlock(ref line, lines, index, ref trailingComment);

                    // Alias maps built from earlier using directives are applied before any other
                    // rewriting: first, then second, then third.
                    CSharpToCPlusHelpers.ApplyTypeAliases(ref line, _g2680);
                    CSharpToCPlusHelpers.ApplyTypeAliases(ref line, Copyright_LorriVik_g2681);
                    CSharpToCPlusHelpers.ApplyTypeAliases(ref line, _g2682);

                    // Using directives have no parenthesis and skip these three rewrites. A using
                    // line with a parenthesis is a statement and goes through them.
                    if (_g1963._g1979(line, 0, "using ", true, true) == false || line.IndexOf('(') != -1)
                    {
                        _g1704._g1714(ref line, lines, index);
                        _g1704._g1713(ref line);
                        _g834._g843(ref line);
                    }

                    Copyright_LorriVik_g1426._g1454(ref line);
                    // The second call is told whether System.Collections has been imported.
                    Copyright_LorriVik_g1426._g1444(ref line, ImportTracker.IsImported("System.Collections"));

                    // This rewrite runs only while _g2683 is false.
                    if (_g2683 == false)
                    {
                        Copyright_LorriVik_g1311.Copyright_LorriVik_g1331(ref line, out bool conditionRewritten);
                    }

                    // Attribute lines. Their text is saved in _g468 so a local function can write
                    // it back later. An assembly attribute that CppConversionHelpers converts ends
                    // the line here, and nothing is written for it.
                    if (_g1963._g1979(line, 0, '[', true))
                    {
                        ConversionSettings._g468 = line;

                        if (CppConversionHelpers.TryConvertAssemblyAttribute(line, fileName, ClassInfo) == true)
                        {
                            return;
                        }

                        // Moves the attribute text into attributeText. Whatever remains is code
                        // that followed the attribute on the same line, if any.
                        AttributeSimplifier.Simplify(ref line, out attributeText);

                        // The attribute stood alone. Assembly and module attributes get a note.
                        // Other attributes get one only when the next line found by _g2121._g2174
                        // is a preprocessor directive other than #region. attributeText is then
                        // cleared, so WriteLine does not add a second note.
                        if (string.IsNullOrWhiteSpace(line))
                        {
                            var compactAttribute = _g815._g819(attributeText);
                            if (_g1963._g1979(compactAttribute, 0, "[assembly:", false, false) || _g1963._g1979(compactAttribute, 0, "[module:", false, false))
                            {
                                ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToAttributes);
                            }
                            else
                            {
                                var nextLineIndex = Copyright_LorriVik_g2121._g2174(lines, index + 1);
                                if (nextLineIndex > -1 && _g1963._g1979(lines[nextLineIndex], 0, "#", true, true) && _g1963._g1979(lines[nextLineIndex], 0, "#region", true, true) == false)
                                {
                                    ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToAttributes);
                                }
                            }
                            attributeText = "";
                            goto WriteLine;
                        }

                        // Code follows the attribute on the same line. WriteLine later adds a note
                        // for the attribute, or writes it back wrapped if the line turns out to be
                        // a local function.
                        hasAttribute = true;

                        // AggressiveInlining turns into the inline flag that the header converters
                        // honour, and the attribute itself is dropped.
                        if (attributeText.Contains("MethodImplOptions::AggressiveInlining"))
                        {
                            isInline = true;
                            attributeText = "";
                            hasAttribute = false;
                        }
                    }
                    else if (isReprocessing == false)
                    {
                        // Non-attribute lines are saved to _g468 on first passes, so later notes
                        // can quote the text as it stands after alias replacement.
                        ConversionSettings._g468 = line;
                    }

                    CSharpToCPlusHelpers.ConvertNullableReferenceTypes(ref line);

                    // Handles braces, accessors and bare block keywords. When stopProcessing is
                    // set the line has been written or swallowed there. When only isBlockKeyword
                    // is set, the statement conversions below are skipped but the line still goes
                    // to WriteLine.
                    ProcessBlockKeywords(ref line, out bool isBlockKeyword, out bool stopProcessing, isReprocessing, headerOutput, sourceOutput, lines, index, ref insertIndex, ref trailingComment, ref writeToSourceFile, defaultWriteToSourceFile, ref isGetter, ref isSetter, ref isMethodDefinitionStart, ref methodBodyEnded, ref pendingDirectives, preprocessorState);
                    if (stopProcessing == true)
                    {
                        return;
                    }

                    if (isBlockKeyword == false)
                    {
                        // A lone semicolon is blanked outside member bodies. Inside a body it is
                        // kept as an empty statement.
                        if (line.EndsWith(';') && line.Trim() == ";")
                        {
                            if (_g2683 == false)
                            {
                                line = "";
                            }
                        }
                        else
                        {
                            CSharpToCPlusHelpers.RemoveLambdaAttributes(ref line);
                            CSharpToCPlusHelpers.RemoveAsyncModifier(ref line);

                            _g954._g967(ref line, lines, index);

                            // CSToJavaDelegates.Execute receives this object and insertIndex, so
                            // it can read state and add lines after the current one.
                            CSToJavaDelegates.Execute(ref line, lines, index, ref insertIndex, this);

                            var headerType = LineType.None;
                            // Enum member lines are written straight to _g2679 by
                            // ConvertEnumMembers. When it reports the line handled, nothing more
                            // happens, and blank or brace lines continue normally.
                            if (inEnum == true)
                            {
                                ConvertEnumMembers(line, ref trailingComment, ref hasAttribute, ref attributeText, out bool enumHandled);
                                if (enumHandled == true)
                                {
                                    return;
                                }
                            }
                            else if (ScopeStack.Instance.CurrentTypeKind == TypeKind.InterfaceType && _g2683 == false)
                            {
                                line = line.TrimEnd();
                                headerType = StatementSupport.GetLineType(line, BlockFinder.Copyright_LorriVik_g506(line, lines, index), "", true, out bool isTupleField);
                                // Interface fields become static readonly before the usual field
                                // conversion, and tuple fields only get a note.
                                if (headerType == LineType.FieldDeclaration)
                                {
                                    if (isTupleField)
                                    {
                                        ConversionCommentWriter._g1742(ConversionNote.TupleField);
                                        goto WriteLine;
                                    }
                                    CSharpToCPlusHelpers.ConvertToStaticReadonly(ref line);
                                    ProjectVariableOrFieldDeclarationConverter.ConvertFieldDeclaration(ref line, false);
                                }
                                else
                                {
                                    // Interface methods, and properties that are not auto
                                    // properties, that are not abstract have a body and are
                                    // converted like class methods. A missing access modifier is
                                    // first supplied as _g517._g554, and the first occurrence of
                                    // that keyword is removed again after ConvertMethodHeader.
                                    if (headerType == LineType.StandardMethodHeader || (headerType == LineType.PropertyMethodHeader && !StatementSupport.IsAutoProperty(line)))
                                    {
                                        if (!StatementSupport.IsAbstractMember(line))
                                        {
                                            if (StatementSupport.ContainsUnsafeCode(line))
                                            {
                                                BlockFinder._g504(ref line, lines, index);
                                                goto WriteLine;
                                            }

                                            if (StatementSupport.GetAccessModifier(line).Length == 0)
                                            {
                                                line = _g1963._g1974(line) + _g517._g554 + " " + line.TrimStart();
                                            }

                                            ConvertMethodHeader(ref line, lines, index, isInline, out templateHeader, out isPureVirtual, ref writeToSourceFile, defaultWriteToSourceFile, ref isMethodDefinitionStart);

                                            line = _g1963._g1998(line, _g517._g554 + " ", "", false, true);

                                            // A reprocessed line skips the include scan, which
                                            // already ran on its first pass.
                                            if (isReprocessing == true)
                                            {
                                                goto ClassifyLine;
                                            }
                                            IncludeManager.Copyright_LorriVik_g1136(line, writeToSourceFile, _g2679 == sourceOutput, declaredTypeNames, true);
                                            goto ClassifyLine;
                                        }
                                    }

                                    // Members with unsafe code are wrapped unconverted, and
                                    // interface events get a note as well.
                                    if (StatementSupport.ContainsUnsafeCode(line))
                                    {
                                        line = _g330.Copyright_LorriVik_g341(line);
                                        goto WriteLine;
                                    }
                                    if (StatementSupport.IsEventLine(line))
                                    {
                                        ConversionCommentWriter._g1742(ConversionNote.EventCannotBeConvertedToCPlus);
                                        line = _g330.Copyright_LorriVik_g341(line);
                                        goto WriteLine;
                                    }
                                    // Plain declarations, including property headers, become
                                    // bodiless members. Tuple returns and ref returns only get
                                    // notes and are wrapped unconverted.
                                    if (StatementSupport.IsMethodHeaderType(headerType) == false || headerType == LineType.PropertyMethodHeader)
                                    {
                                        if (StatementSupport.HasSecondParameterList(line))
                                        {
                                            ConversionCommentWriter._g1742(ConversionNote.TupleReturningMethod);
                                            line = _g330.Copyright_LorriVik_g341(line);
                                            goto WriteLine;
                                        }
                                        else if (StatementSupport.HasRefModifier(line))
                                        {
                                            ConversionCommentWriter._g1742(ConversionNote._g1262);
                                            line = _g330.Copyright_LorriVik_g341(line);
                                            goto WriteLine;
                                        }
                                        else
                                        {
                                            // The member is pushed onto ScopeStack for
                                            // ConvertDeclarationLine and popped straight after,
                                            // since a declaration has no body to stay in.
                                            ScopeStack.Instance.Copyright_LorriVik_g1921(line);

                                            // ConvertInterfaceMemberModifiers may produce the
                                            // final text itself, in which case it is written as it
                                            // is.
                                            CSharpToCPlusHelpers.ConvertInterfaceMemberModifiers(ref line, out bool isHandledDeclaration);
                                            if (isHandledDeclaration == true)
                                            {
                                                goto WriteLine;
                                            }

                                            _g2610 interfaceBlockType;
                                            string interfaceInitializer;
                                            NodeInfo interfaceReturnType;
                                            bool interfaceIsConst;
                                            ConvertedProperty interfaceProperty;
                                            string interfaceOperatorParameter;
                                            DeclarationLineConversion.ConvertDeclarationLine(ref line, lines, index, this, out interfaceBlockType, "", false, false, false, true, false, out templateHeader, false, out isPureVirtual, false, false, out interfaceInitializer, false, out interfaceReturnType, out interfaceIsConst, out interfaceProperty, out interfaceOperatorParameter);
                                            ScopeStack.Instance._g1885();

                                            // Rebuilds the declaration with the access modifier in
                                            // front, or _g517._g554 when none was found.
                                            // _g517._g570 follows only when templateHeader is
                                            // empty, and trailing semicolons are stripped so
                                            // exactly one can be added back.
                                            var interfaceMethodName = StatementSupport.GetMethodName(line);
                                            var interfaceAccess = StatementSupport.GetAccessModifier(line);
                                            if (interfaceAccess.Length > 0)
                                            {
                                                line = _g1963._g1998(line, interfaceAccess + " ", "", false, true);
                                                if (templateHeader.Length == 0)
                                                {
                                                    line = _g1963._g1974(line) + interfaceAccess + " " + _g517._g570 + " " + line.TrimStart().TrimEnd(';');
                                                }
                                                else
                                                {
                                                    line = _g1963._g1974(line) + interfaceAccess + " " + line.TrimStart().TrimEnd(';');
                                                }
                                            }
                                            else if (templateHeader.Length == 0)
                                            {
                                                line = _g1963._g1974(line) + _g517._g554 + " " + _g517._g570 + " " + line.TrimStart().TrimEnd(';');
                                            }
                                            else
                                            {
                                                line = _g1963._g1974(line) + _g517._g554 + " " + line.TrimStart().TrimEnd(';');
                                            }

                                            // Members that are not properties end with " = 0;". A
                                            // declaration ending in Count(); loses its semicolon
                                            // above and ends as Count() = 0; here. A replacement
                                            // name from MemberRegistry is applied where the old
                                            // name is followed by '('.
                                            if (interfaceBlockType != _g2610.PropertyBlock)
                                            {
                                                line = line + " = 0;";

                                                if (MemberRegistry.Instance.Copyright_LorriVik_g2081(out string replacementMethodName))
                                                {
                                                    line = _g1963._g1998(line, interfaceMethodName + "(", replacementMethodName + "(", false, true);
                                                }
                                            }

                                            if (isReprocessing == false)
                                            {
                                                IncludeManager.Copyright_LorriVik_g1136(line, writeToSourceFile, _g2679 == sourceOutput, declaredTypeNames, true);
                                            }

                                            // Setting headerType lets ClassifyLine take the kind
                                            // directly instead of classifying the rewritten text.
                                            if (headerType != LineType.PropertyMethodHeader)
                                            {
                                                headerType = LineType.StandardMethodHeader;
                                            }
                                        }
                                    }
                                }
                            }

                        // Interface-path results arrive here with headerType already set. All
                        // other lines have headerType None and are classified below.
                        ClassifyLine:
                            if (headerType == LineType.FieldDeclaration)
                            {
                                lineType = LineType.FieldDeclaration;
                            }
                            else if (headerType == LineType.StandardMethodHeader)
                            {
                                lineType = LineType.StandardMethodHeader;
                            }
                            else if (headerType == LineType.PropertyMethodHeader)
                            {
                                lineType = LineType.PropertyMethodHeader;
                            }
                            else
                            {
                                line = line.TrimEnd();

                                // Inside a body (_g2683) and for blank lines, everything counts as
                                // method logic; only lines outside bodies are classified.
                                if (_g2683 == true || string.IsNullOrWhiteSpace(line))
                                {
                                    lineType = LineType.MethodLogic;
                                }
                                else
                                {
                                    // Whether BlockFinder finds a block for this line. GetLineType
                                    // uses it, and several branches use it to choose between
                                    // converting a whole block and a single line.
                                    var spansBlock = BlockFinder.Copyright_LorriVik_g506(line, lines, index);

                                    lineType = StatementSupport.GetLineType(line, spansBlock, ScopeStack.Instance._g1908(), false, out bool isTupleDeclaration);
                                    // Method and property headers that StatementSupport considers
                                    // abstract have no body and are only declared.
                                    var isBodilessMember = (lineType == LineType.StandardMethodHeader || lineType == LineType.PropertyMethodHeader) && StatementSupport.IsAbstractMember(line);
                                    // Auto properties are looked for only outside interfaces and
                                    // only on headers that are not abstract.
                                    var isAutoProperty = lineType == LineType.PropertyMethodHeader && isBodilessMember == false && ScopeStack.Instance.CurrentTypeKind != TypeKind.InterfaceType && StatementSupport.IsAutoProperty(line);
                                    // With ConvertSimpleProperties, an auto property whose
                                    // accessors are not private may become a plain field. When
                                    // VariableConversions succeeds the property is no longer
                                    // expanded, and lineType may have been changed by reference.
                                    if (isAutoProperty == true && Options.Current.ConvertSimpleProperties == true && _g815.Copyright_LorriVik_g826(line, "private set") == -1 && _g815.Copyright_LorriVik_g826(line, "private get") == -1)
                                    {
                                        if (VariableConversions.ConvertAutoPropertyToField(ref line, ref lineType, ScopeStack.Instance.CurrentBaseTypes))
                                        {
                                            isAutoProperty = false;
                                        }
                                    }

                                    switch (lineType)
                                    {
                                        // Extension blocks start again from the line as received
                                        // (_g469), hand the whole block to BlockFinder._g504 and
                                        // add a note.
                                        case LineType.ExtensionBlock:
                                            line = ConversionSettings._g469;

                                            BlockFinder._g504(ref line, lines, index);
                                            ConversionCommentWriter._g1742(ConversionNote.ExtensionBlock);
                                            goto WriteLine;
                                        // External API declarations. Unsafe ones are wrapped
                                        // unconverted; the rest get ConvertDeclarationLine, with
                                        // the _g517._g364 keyword's presence passed in.
                                        case LineType.APIDeclaration:
                                            if (StatementSupport.ContainsUnsafeCode(line))
                                            {
                                                line = _g330.Copyright_LorriVik_g341(line);
                                                goto WriteLine;
                                            }

                                            _g2610 apiBlockType;
                                            string apiInitializer;
                                            NodeInfo apiReturnType;
                                            bool apiIsConst;
                                            ConvertedProperty apiProperty;
                                            string apiOperatorParameter;
                                            DeclarationLineConversion.ConvertDeclarationLine(ref line, lines, index, this, out apiBlockType, "", false, false, false, false, false, out templateHeader, false, out isPureVirtual, (_g1963._g2005(line, _g517._g364, 0, true) > -1), false, out apiInitializer, false, out apiReturnType, out apiIsConst, out apiProperty, out apiOperatorParameter);

                                            // The pair _g517._g364 and _g517._g533, in either
                                            // order, collapses to _g517._g364 alone. Then the
                                            // semicolon and the dllimport prefix are added.
                                            line = _g1963._g1998(line, _g517._g364 + " " + _g517._g533, _g517._g364, false, true);
                                            line = _g1963._g1998(line, _g517._g533 + " " + _g517._g364, _g517._g364, false, true);

                                            line = line + ";";

                                            line = _g1963._g1974(line) + "__declspec(dllimport) " + line.TrimStart();

                                            // An attribute on the API line is written at once,
                                            // wrapped by the _g330 call and after a
                                            // DllImportConversion note. It is then cleared so
                                            // WriteLine does not add the general attribute note.
                                            if (attributeText.Length > 0)
                                            {
                                                ConversionCommentWriter._g1743(_g2679, ConversionNote.DllImportConversion);
                                                _g2679.Append("\r\n" + _g330.Copyright_LorriVik_g341(attributeText.TrimStart()));
                                                hasAttribute = false;
                                                attributeText = "";
                                            }

                                            var apiMethodName = StatementSupport.GetMethodName(line);

                                            // Private API names may be renamed by _g1543._g1590,
                                            // where the name is followed by '('.
                                            var isPrivateApi = _g1963._g2005(line, "private", 0, true) > -1;

                                            if (_g1543._g1590(apiMethodName, isPrivateApi, out string apiReplacementName))
                                            {
                                                line = _g1963._g1998(line, apiMethodName + "(", apiReplacementName + "(", false, true);
                                            }
                                            break;
                                        // Delegates become std::function aliases. The qualified
                                        // name is recorded and the delegate is converted inside a
                                        // temporary ScopeStack push. Then the name before the
                                        // parameter list is removed and the delegate keyword
                                        // replaced, so converted text reading delegate int Op(int
                                        // a) becomes using Op = std::function<int (int a)>;.
                                        case LineType.DelegateDeclaration:
                                            if (StatementSupport.ContainsUnsafeCode(line))
                                            {
                                                line = _g330.Copyright_LorriVik_g341(line);
                                                goto WriteLine;
                                            }

                                            var delegateName = StatementSupport.GetNameBeforeLastParameterList(line);
                                            declaredTypeNames.Add((ScopeStack.Instance._g1917.Length > 0 ? ScopeStack.Instance._g1917 + "." : "") + delegateName);
                                            ScopeStack.Instance.Copyright_LorriVik_g1921(line);

                                            _g2610 delegateBlockType;
                                            string delegateInitializer;
                                            NodeInfo delegateReturnType;
                                            bool delegateIsConst;
                                            ConvertedProperty delegateProperty;
                                            string delegateOperatorParameter;
                                            DeclarationLineConversion.ConvertDeclarationLine(ref line, lines, index, this, out delegateBlockType, ScopeStack.Instance._g1908(), false, false, false, false, false, out templateHeader, true, out isPureVirtual, (_g1963._g2005(line, _g517._g364, 0, true) > -1), false, out delegateInitializer, false, out delegateReturnType, out delegateIsConst, out delegateProperty, out delegateOperatorParameter);
                                            ScopeStack.Instance._g1885();

                                            var delegateParenIndex = line.IndexOf('(');
                                            if (delegateParenIndex > -1)
                                            {
                                                var delegateNameIndex = _g815.Copyright_LorriVik_g831(line, delegateName, delegateParenIndex);
                                                line = line.Remove(delegateNameIndex, delegateName.Length);
                                            }

                                            line = _g1963._g1998(line, "delegate ", "using " + delegateName + " = std::function<", false, true);
                                            line = line.TrimEnd() + ">;";
                                            break;
                                        case LineType.PartialConstructorDefinition:
                                            ConversionCommentWriter._g1742(ConversionNote.PartialConstructors);
                                            line = _g330.Copyright_LorriVik_g341(line);
                                            goto WriteLine;
                                        // "partial " counts as a modifier only when no '(' occurs
                                        // at or before it, so the word inside a parameter list is
                                        // left alone. It is removed with a note.
                                        case LineType.ConstructorMethodHeader:
                                            var constructorPartialIndex = _g1963._g2005(line, "partial ", 0, true);
                                            if (constructorPartialIndex > -1 && line.LastIndexOf('(', constructorPartialIndex) == -1)
                                            {
                                                line = line.Remove(constructorPartialIndex, "partial ".Length);
                                                ConversionCommentWriter._g1742(ConversionNote.PartialConstructors);
                                            }

                                            if (StatementSupport.ContainsUnsafeCode(line))
                                            {
                                                BlockFinder._g504(ref line, lines, index);
                                                goto WriteLine;
                                            }
                                            // A static constructor is handed off inside
                                            // ConvertConstructorHeader. When the converted line
                                            // still contains _g517._g364, the pending comments are
                                            // flushed and nothing else is written for the line.
                                            ConvertConstructorHeader(ref line, lines, index, isInline, out templateHeader, ref writeToSourceFile, defaultWriteToSourceFile, ref isMethodDefinitionStart, ref constructorInitializer);
                                            if (_g1963._g2005(line, _g517._g364, 0, true) > -1)
                                            {
                                                ConversionCommentWriter._g1735(_g2679);
                                                return;
                                            }
                                            break;
                                        // Operator forms handled as whole blocks through
                                        // BlockFinder._g504: instance compound assignment,
                                        // instance increment or decrement, and tuple or ref
                                        // returns (each with a note), and unsafe code (without
                                        // one).
                                        case LineType.OperatorMethodHeader:
                                            if (StatementSupport.IsInstanceCompoundAssignmentOperator(line))
                                            {
                                                BlockFinder._g504(ref line, lines, index);
                                                ConversionCommentWriter._g1742(ConversionNote.CompoundAssignmentOperator);
                                                goto WriteLine;
                                            }
                                            else if (StatementSupport.IsInstanceIncrementOperator(line))
                                            {
                                                BlockFinder._g504(ref line, lines, index);
                                                ConversionCommentWriter._g1742(ConversionNote.NonStaticIncrementOrDecrementOperator);
                                                goto WriteLine;
                                            }
                                            else if (StatementSupport.HasSecondParameterList(line))
                                            {
                                                BlockFinder._g504(ref line, lines, index);
                                                ConversionCommentWriter._g1742(ConversionNote.TupleReturningMethod);
                                                goto WriteLine;
                                            }
                                            else if (StatementSupport.HasRefModifier(line))
                                            {
                                                BlockFinder._g504(ref line, lines, index);
                                                ConversionCommentWriter._g1742(ConversionNote._g1262);
                                                goto WriteLine;
                                            }
                                            else if (StatementSupport.ContainsUnsafeCode(line))
                                            {
                                                BlockFinder._g504(ref line, lines, index);
                                                goto WriteLine;
                                            }

                                            // The remaining operators are converted by
                                            // ConvertOperatorHeader, which opens an OperatorBlock
                                            // and starts a method definition.
                                            ConvertOperatorHeader(ref line, lines, index, isInline, ref writeToSourceFile, defaultWriteToSourceFile, ref isMethodDefinitionStart);
                                            break;
                                        case LineType.StandardMethodHeader:
                                        case LineType.PropertyMethodHeader:
                                            // Property headers first go through
                                            // ConvertFieldKeywordProperty, which gets the line
                                            // list, _g2679 and currentAccessSpecifier.
                                            if (lineType == LineType.PropertyMethodHeader)
                                            {
                                                CSharpToCPlusHelpers.ConvertFieldKeywordProperty(line, lines, index, _g2679, currentAccessSpecifier);
                                            }

                                            // Unsafe members are handed over whole when they have
                                            // a block and wrapped as a single line when they do
                                            // not.
                                            if (StatementSupport.ContainsUnsafeCode(line))
                                            {
                                                if (spansBlock)
                                                {
                                                    BlockFinder._g504(ref line, lines, index);
                                                    goto WriteLine;
                                                }
                                                line = _g330.Copyright_LorriVik_g341(line);
                                                goto WriteLine;
                                            }
                                            else if (isAutoProperty == true)
                                            {
                                                ExpandAutoProperty(ref line, lines, ref insertIndex, out bool propertyExpanded);
                                                if (propertyExpanded == false)
                                                { break; }
                                                ConversionCommentWriter._g1735(_g2679);
                                                return;
                                            }
                                            else if (lineType == LineType.StandardMethodHeader && StatementSupport.IsPartialMember(line, spansBlock))
                                            {
                                                ConversionCommentWriter._g1742(ConversionNote.PartialMethods);
                                                line = _g330.Copyright_LorriVik_g341(line);
                                                goto WriteLine;
                                            }
                                            else if (StatementSupport.HasSecondParameterList(line))
                                            {
                                                BlockFinder._g504(ref line, lines, index);
                                                ConversionCommentWriter._g1742(ConversionNote.TupleReturningMethod);
                                                goto WriteLine;
                                            }
                                            else if (StatementSupport.HasRefModifier(line))
                                            {
                                                if (spansBlock)
                                                    BlockFinder._g504(ref line, lines, index);
                                                else
                                                    line = _g330.Copyright_LorriVik_g341(line);
                                                ConversionCommentWriter._g1742(ConversionNote._g1262);
                                                goto WriteLine;
                                            }
                                            else if (isBodilessMember == true)
                                            {
                                                ScopeStack.Instance.Copyright_LorriVik_g1921(line);

                                                _g2610 bodilessBlockType;
                                                string bodilessInitializer;
                                                NodeInfo bodilessReturnType;
                                                bool bodilessIsConst;
                                                ConvertedProperty bodilessProperty;
                                                string bodilessOperatorParameter;
                                                DeclarationLineConversion.ConvertDeclarationLine(ref line, lines, index, this, out bodilessBlockType, ScopeStack.Instance._g1908(), false, true, false, false, false, out templateHeader, false, out isPureVirtual, false, false, out bodilessInitializer, false, out bodilessReturnType, out bodilessIsConst, out bodilessProperty, out bodilessOperatorParameter);
                                                ScopeStack.Instance._g1885();

                                                if (bodilessBlockType != _g2610.PropertyBlock)
                                                {
                                                    var bodilessMethodName = StatementSupport.GetMethodName(line);
                                                    if (MemberRegistry.Instance.Copyright_LorriVik_g2081(out string bodilessReplacementName))
                                                    {
                                                        line = _g1963._g1998(line, bodilessMethodName + "(", bodilessReplacementName + "(", false, true);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // For an ordinary method header, "partial " before
                                                // any '(' is removed with a note, and the header
                                                // then goes to ConvertMethodHeader like any other
                                                // method.
                                                if (lineType == LineType.StandardMethodHeader)
                                                {
                                                    var methodPartialIndex = _g1963._g2005(line, "partial ", 0, true);
                                                    if (methodPartialIndex > -1 && line.LastIndexOf('(', methodPartialIndex) == -1)
                                                    {
                                                        ConversionCommentWriter._g1742(ConversionNote.PartialMethods);
                                                        line = line.Remove(methodPartialIndex, "partial ".Length);
                                                    }
                                                }

                                                ConvertMethodHeader(ref line, lines, index, isInline, out templateHeader, out isPureVirtual, ref writeToSourceFile, defaultWriteToSourceFile, ref isMethodDefinitionStart);
                                            }
                                            break;
                                        // Class header. It is converted, its block is pushed, and
                                        // its scope is pushed with type parameters, constraints
                                        // and implemented types. Template text and the write
                                        // target are decided, base types are registered and
                                        // converted, and with smart pointers
                                        // enable_shared_from_this may be added.
                                        case LineType.ClassHeader:
                                            {
                                                Copyright_LorriVik_g851._g102();
                                                if (StatementSupport.ContainsUnsafeCode(line))
                                                {
                                                    BlockFinder._g504(ref line, lines, index);
                                                    goto WriteLine;
                                                }
                                                var className = StatementSupport.GetClassName(line);
                                                StatementSupport.CheckPrimaryConstructor(line, className);
                                                StatementSupport.GetTypeParameters(line, out List<string> classTypeParameters, out Dictionary<string, List<string>> classConstraints);

                                                currentAccessSpecifier = "";

                                                var classImplementedTypes = new List<string>();

                                                // _g954._g987 receives the class name before any
                                                // scope change.
                                                _g954._g987(className);

                                                // Top level means no class is open yet; the
                                                // ScopeStack push for this class happens further
                                                // down.
                                                bool isTopLevelClass = (ScopeStack.Instance.ClassNestingDepth == 0);
                                                string baseClass;
                                                bool isStaticClass, isAbstractClass;
                                                string classGenericText, classBaseTypeList;
                                                TypeDeclarationConverter.ConvertClassDeclaration(ref line, className, isTopLevelClass, out baseClass, out isStaticClass, out isAbstractClass, out classGenericText, classImplementedTypes, out classBaseTypeList);

                                                // The class block is pushed right after conversion,
                                                // so the opening brace that follows starts it
                                                // waiting for its closing brace and inserts any
                                                // pending members.
                                                _g2678.Push(new SwitchConversionState(_g2610.ClassBlock, _g1963._g1974(line)));

                                                Copyright_LorriVik_g2121._g2162(baseClass, out string baseClassName, out string baseClassGenerics);
                                                var baseClassGenericCount = _g1512.Copyright_LorriVik_g1521(baseClassGenerics);

                                                string classTemplateText;
                                                if (classGenericText.Length > 0)
                                                {
                                                    classTemplateText = ConvertGenericParameters(classGenericText);
                                                }
                                                else
                                                {
                                                    classTemplateText = "";
                                                }

                                                ScopeStack.Instance.PushType(className, classTypeParameters, classConstraints, TypeKind.ClassType, isStaticClass, isAbstractClass, classImplementedTypes, false, classTemplateText);

                                                var currentClassInfo = MemberRegistry.Instance.CurrentType;
                                                // When MemberRegistry says the class uses lock, the
                                                // class brace follows directly and _g954._g979 is
                                                // empty, a lock member is prepared after the brace.
                                                // Both inserts go to brace + 1, so with the option
                                                // on, the mutex line ends up above the blank line.
                                                // The blank line is added only when more lines
                                                // follow the brace.
                                                if (currentClassInfo != null && currentClassInfo.UsesLock)
                                                {
                                                    var classBraceIndex = Copyright_LorriVik_g2121._g2174(lines, index + 1);
                                                    if (classBraceIndex > -1 && _g1963._g1979(lines[classBraceIndex], 0, '{', true) && _g954._g979.Length == 0)
                                                    {
                                                        if (Copyright_LorriVik_g2121._g2174(lines, classBraceIndex + 1) > -1)
                                                        {
                                                            lines.Insert(classBraceIndex + 1, "");
                                                        }

                                                        if (Options.Current.ConvertLockObjectsToMutex)
                                                        {
                                                            lines.Insert(classBraceIndex + 1, _g1963._g1974(line) + Formatting.Indentation + "private std::mutex lock_object;");
                                                        }
                                                    }
                                                }

                                                // A class that CppConversionHelpers reports as a
                                                // specialization gets template<> written before it;
                                                // a generic class gets the text from
                                                // ConvertGenericParameters. A where clause in that
                                                // text adds one include when UseConcepts is on and
                                                // another otherwise.
                                                CppConversionHelpers.AppendDefaultTemplateArguments(ref line, out bool isSpecialization);
                                                if (classGenericText.Length > 0 | isSpecialization)
                                                {
                                                    if (isSpecialization)
                                                    {
                                                        _g2679.Append("\r\n" + _g1963._g1974(line) + "template<>");
                                                    }
                                                    else
                                                    {
                                                        _g2679.Append("\r\n" + _g1963._g1974(line) + classTemplateText);
                                                        if (_g1963._g2005(classTemplateText, "where ", 0, true) > -1)
                                                        {
                                                            if (Options.Current.UseConcepts)
                                                            {
                                                                IncludeTracker._g434();
                                                            }
                                                            else
                                                            {
                                                                IncludeTracker._g432();
                                                            }
                                                        }
                                                    }

                                                    // With ConvertGenericsToTemplates, a generic class
                                                    // stays entirely in the header. A non-generic class
                                                    // goes back to the default target unless it sits
                                                    // inside a template.
                                                    if (Options.Current.ConvertGenericsToTemplates == true)
                                                    {
                                                        writeToSourceFile = false;
                                                    }
                                                }
                                                else if (Options.Current.ConvertGenericsToTemplates == true)
                                                {
                                                    if (ScopeStack.Instance.IsInsideTemplate == true)
                                                    {
                                                        writeToSourceFile = false;
                                                    }
                                                    else
                                                    {
                                                        writeToSourceFile = defaultWriteToSourceFile;
                                                    }
                                                }

                                                // The base class, its generic arity and the
                                                // implemented types are registered on the scope just
                                                // pushed, before the base list is converted.
                                                ScopeStack.Instance.Copyright_LorriVik_g791(baseClassName, baseClassGenerics);
                                                ScopeStack.Instance._g800(baseClassName, baseClassGenericCount);
                                                ScopeStack.Instance._g798(classImplementedTypes);

                                                // The base class's full name comes from
                                                // MemberRegistry when the type is known and is the
                                                // bare name otherwise. When it equals the ScopeStack
                                                // name it is compared with, _g954._g1019 edits the
                                                // trailing comment.
                                                var baseClassInfo = MemberRegistry.Instance.FindType(baseClassName, baseClassGenericCount);
                                                string baseClassFullName;
                                                if (baseClassInfo != null)
                                                {
                                                    baseClassFullName = baseClassInfo.Copyright_LorriVik_g286;
                                                }
                                                else
                                                {
                                                    baseClassFullName = baseClassName;
                                                }
                                                if (baseClassFullName.Length > 0 && ScopeStack.Instance.Copyright_LorriVik_g1911 == baseClassFullName)
                                                {
                                                    _g954._g1019(ref trailingComment);
                                                }
                                                // The class is recorded under ScopeStack's _g1917,
                                                // which now includes it.
                                                declaredTypeNames.Add(ScopeStack.Instance._g1917);

                                                // Base types become a public list. With smart
                                                // pointers, std::enable_shared_from_this<Class> is
                                                // added when the base is a std type or there is no
                                                // base class, and _g475 is false or the program has
                                                // top-level statements. A class with no base list
                                                // gets it under the same condition unless it is
                                                // static.
                                                if (classBaseTypeList.Length > 0)
                                                {
                                                    var convertedBaseTypes = ConvertBaseTypeList(classBaseTypeList);
                                                    line = line + " : " + convertedBaseTypes;
                                                    if (Options.Current.UseSmartPointers == true && (ScopeStack.Instance.IsStdBaseType == true || baseClassName.Length == 0) && (ConversionSettings._g475 == false || MainPass.HasTopLevelStatements == true))
                                                    {
                                                        line = line + ", public std::enable_shared_from_this<" + className + classGenericText + ">";
                                                        IncludeTracker._g433();
                                                    }
                                                }
                                                else if (Options.Current.UseSmartPointers == true && isStaticClass == false)
                                                {
                                                    if (ConversionSettings._g475 == false || MainPass.HasTopLevelStatements == true)
                                                    {
                                                        line = line + " : public std::enable_shared_from_this<" + className + classGenericText + ">";
                                                        IncludeTracker._g433();
                                                    }
                                                }

                                                // _g834._g847 records the class with its type
                                                // parameters, then the base class with its generics,
                                                // and _g834._g849 records the implemented types.
                                                _g834._g847(className, _g1512._g1513(classTypeParameters));
                                                if (baseClassName.Length > 0)
                                                {
                                                    _g834._g847(baseClassName, baseClassGenerics);
                                                }
                                                if (classImplementedTypes != null)
                                                {
                                                    _g834._g849(classImplementedTypes);
                                                }

                                                // A replacement name from _g1543._g1583 renames the
                                                // class in the converted header.
                                                if (_g1543._g1583(className, out string classReplacementName))
                                                {
                                                    line = _g1963._g1998(line, className, classReplacementName, false, true);
                                                }
                                            }
                                            break;
                                        // Structs follow the class path but push a
                                        // DotNetStructType scope and never get
                                        // enable_shared_from_this. A readonly struct is marked
                                        // finalized, which makes ConvertMethodHeader append const
                                        // to its instance methods.
                                        case LineType.StructureHeader:
                                            {
                                                Copyright_LorriVik_g851._g102();
                                                if (StatementSupport.ContainsUnsafeCode(line))
                                                {
                                                    BlockFinder._g504(ref line, lines, index);
                                                    goto WriteLine;
                                                }
                                                var structName = StatementSupport.GetStructName(line);
                                                StatementSupport.CheckPrimaryConstructor(line, structName);
                                                StatementSupport.GetTypeParameters(line, out List<string> structTypeParameters, out Dictionary<string, List<string>> structConstraints);

                                                var isReadOnlyStruct = _g1963._g2005(line, "readonly struct", 0, true) > -1;

                                                currentAccessSpecifier = "";

                                                var structImplementedTypes = new List<string>();

                                                _g954._g987(structName);

                                                bool isTopLevelStruct = (ScopeStack.Instance.ClassNestingDepth == 0);
                                                string structGenericText, structBaseTypeList;
                                                TypeDeclarationConverter.ConvertStructDeclaration(ref line, structName, isTopLevelStruct, out structGenericText, structImplementedTypes, out structBaseTypeList);

                                                var structTemplateText = "";
                                                if (structGenericText.Length > 0)
                                                {
                                                    structTemplateText = ConvertGenericParameters(structGenericText);

                                                    _g2679.Append("\r\n" + _g1963._g1974(line) + structTemplateText);
                                                    if (_g1963._g2005(structTemplateText, "where ", 0, true) > -1)
                                                    {
                                                        if (Options.Current.UseConcepts)
                                                        {
                                                            IncludeTracker._g434();
                                                        }
                                                        else
                                                        {
                                                            IncludeTracker._g432();
                                                        }
                                                    }

                                                    if (Options.Current.ConvertGenericsToTemplates == true)
                                                    {
                                                        writeToSourceFile = false;
                                                    }
                                                }
                                                else if (Options.Current.ConvertGenericsToTemplates == true)
                                                {
                                                    if (ScopeStack.Instance.IsInsideTemplate == true)
                                                    {
                                                        writeToSourceFile = false;
                                                    }
                                                    else
                                                    {
                                                        writeToSourceFile = defaultWriteToSourceFile;
                                                    }
                                                }

                                                // Unlike classes, the struct block is pushed after
                                                // the template text and the write target have been
                                                // handled.
                                                _g2678.Push(new SwitchConversionState(_g2610.StructBlock, _g1963._g1974(line)));

                                                ScopeStack.Instance.PushType(structName, structTypeParameters, structConstraints, TypeKind.DotNetStructType, false, false, structImplementedTypes, true, structTemplateText);
                                                ScopeStack.Instance._g798(structImplementedTypes);

                                                if (isReadOnlyStruct)
                                                {
                                                    ScopeStack.Instance.MarkFinalized();
                                                }

                                                declaredTypeNames.Add(ScopeStack.Instance._g1917);
                                                if (structBaseTypeList.Length > 0)
                                                {
                                                    structBaseTypeList = ConvertBaseTypeList(structBaseTypeList);
                                                    line = line + " : " + structBaseTypeList;
                                                }

                                                if (_g1543._g1583(structName, out string structReplacementName))
                                                {
                                                    line = _g1963._g1998(line, structName, structReplacementName, false, true);
                                                }
                                            }
                                            break;
                                        // Interfaces push an abstract InterfaceType scope with no
                                        // implemented types. Members read while it is current take
                                        // the interface path near the top of _g2692.
                                        case LineType.InterfaceHeader:
                                            {
                                                currentAccessSpecifier = "";

                                                StatementSupport.GetTypeParameters(line, out List<string> interfaceTypeParameters, out Dictionary<string, List<string>> interfaceConstraints);

                                                if (StatementSupport.ContainsUnsafeCode(line))
                                                {
                                                    BlockFinder._g504(ref line, lines, index);
                                                    goto WriteLine;
                                                }
                                                var interfaceName = StatementSupport.GetInterfaceName(line);
                                                _g954._g987(interfaceName);

                                                bool isTopLevelInterface = (ScopeStack.Instance.ClassNestingDepth == 0);
                                                string interfaceGenericText, interfaceBaseTypeList;
                                                TypeDeclarationConverter.ConvertInterfaceDeclaration(ref line, interfaceName, isTopLevelInterface, out interfaceGenericText, out interfaceBaseTypeList);
                                                string interfaceReplacementName;

                                                if (interfaceGenericText.Length > 0)
                                                {
                                                    var interfaceTemplateText = ConvertGenericParameters(interfaceGenericText);

                                                    _g2679.Append("\r\n" + _g1963._g1974(line) + interfaceTemplateText);
                                                    if (_g1963._g2005(interfaceTemplateText, "where ", 0, true) > -1)
                                                    {
                                                        if (Options.Current.UseConcepts)
                                                        {
                                                            IncludeTracker._g434();
                                                        }
                                                        else
                                                        {
                                                            IncludeTracker._g432();
                                                        }
                                                    }
                                                }

                                                _g2678.Push(new SwitchConversionState(_g2610.InterfaceBlock, _g1963._g1974(line)));

                                                // The interface scope is pushed with no implemented
                                                // types and an empty template text, even when
                                                // interfaceTemplateText was written above.
                                                ScopeStack.Instance.PushType(interfaceName, interfaceTypeParameters, interfaceConstraints, TypeKind.InterfaceType, false, true, new string[] { }, false, "");
                                                declaredTypeNames.Add(ScopeStack.Instance._g1917);

                                                if (interfaceBaseTypeList.Length > 0)
                                                {
                                                    interfaceBaseTypeList = ConvertBaseTypeList(interfaceBaseTypeList);
                                                    line = line + " : " + interfaceBaseTypeList;
                                                }

                                                if (_g1543._g1583(interfaceName, out interfaceReplacementName))
                                                {
                                                    line = _g1963._g1998(line, interfaceName, interfaceReplacementName, false, true);
                                                }
                                            }
                                            break;
                                        // Records get a note and are handed over whole when they
                                        // have a block, or wrapped when they fit on one line.
                                        case LineType.RecordHeader:
                                            ConversionCommentWriter._g1742(ConversionNote.RecordsNotConverted);

                                            if (spansBlock)
                                            {
                                                BlockFinder._g504(ref line, lines, index);
                                                goto WriteLine;
                                            }
                                            line = _g330.Copyright_LorriVik_g341(line);
                                            goto WriteLine;
                                        // Enum header. inEnum sends the following lines to
                                        // ConvertEnumMembers until PopBlock reports enumEnded, and
                                        // the qualified name is recorded like a delegate name.
                                        case LineType.EnumHeader:
                                            inEnum = true;
                                            _g2685 = StatementSupport.GetNameBeforeBaseList(line);
                                            TypeDeclarationConverter.ConvertEnumDeclaration(ref line, _g2685);
                                            _g2678.Push(new SwitchConversionState(_g2610.EnumBlock, _g1963._g1974(line)));

                                            declaredTypeNames.Add((ScopeStack.Instance._g1917.Length > 0 ? ScopeStack.Instance._g1917 + "." : "") + _g2685);
                                            break;
                                        // Events. "partial " is removed only when no '(' comes
                                        // before it, multiple declarations are split first, and
                                        // the event then goes to WriteLine without the expression
                                        // rewrites.
                                        case LineType.EventDeclaration:
                                            if (StatementSupport.IsPartialEvent(line, spansBlock))
                                            {
                                                ConversionCommentWriter._g1742(ConversionNote.PartialEvents);
                                                var eventPartialIndex = _g1963._g2005(line, "partial ", 0, true);
                                                if (eventPartialIndex > -1 && line.LastIndexOf('(', eventPartialIndex) == -1)
                                                {
                                                    line = line.Remove(eventPartialIndex, "partial ".Length);
                                                }
                                            }

                                            CSharpToCPlusHelpers.SplitMultipleDeclarations(ref line, lines, index);

                                            if (StatementSupport.ContainsUnsafeCode(line))
                                            {
                                                line = _g330.Copyright_LorriVik_g341(line);
                                                goto WriteLine;
                                            }
                                            ConvertEventDeclaration(ref line);
                                            goto WriteLine;
                                        // Events with custom accessors are handed over whole with
                                        // a note.
                                        case LineType.CustomEventHeader:
                                            ConversionCommentWriter._g1742(ConversionNote.EventCannotBeConvertedToCPlus);
                                            BlockFinder._g504(ref line, lines, index);
                                            goto WriteLine;
                                        // Fields. Unsafe fields are wrapped unconverted, and the
                                        // rest mark the line as a declaration for the include scan
                                        // and the reference conversions later on.
                                        case LineType.FieldDeclaration:
                                            {
                                                if (StatementSupport.ContainsUnsafeCode(line))
                                                {
                                                    line = _g330.Copyright_LorriVik_g341(line);
                                                    goto WriteLine;
                                                }

                                                isDeclaration = true;

                                                // A fixed-size buffer field ending in ']' only loses
                                                // the fixed keyword and is written as it is.
                                                if (_g1963._g2005(line, "fixed", 0, true) > -1 && line.TrimEnd(';', ' ').EndsWith(']'))
                                                {
                                                    line = _g1963._g1998(line, "fixed ", "", false, true);
                                                    goto WriteLine;
                                                }
                                                if (isTupleDeclaration)
                                                {
                                                    ConversionCommentWriter._g1742(ConversionNote.TupleField);
                                                    goto WriteLine;
                                                }
                                                CSharpToCPlusHelpers.RemoveCheckedExpressions(ref line, out bool fieldHandled);
                                                // _g954._g968 runs only for fields carrying the
                                                // _g517._g364 keyword, and it may insert lines
                                                // through insertIndex.
                                                if (_g1963._g2005(line, _g517._g364, 0, true) > -1)
                                                {
                                                    _g954._g968(ref line, ref insertIndex, lines);
                                                }

                                                _g2727._g2735(ref line);
                                                ProjectVariableOrFieldDeclarationConverter.ConvertFieldDeclaration(ref line, false);
                                            }
                                            break;
                                        case LineType.UsingDirective:
                                            {
                                                // _g2727._g2729 rewrites the directive and fills the
                                                // three alias maps from it. The out values say
                                                // whether to skip it, whether it is a type alias,
                                                // and any extra using line to emit.
                                                _g2727._g2729(ref line, _g2680, Copyright_LorriVik_g2681, _g2682, out bool skipUsing, out string usingAlias, out bool isTypeAlias, out string extraUsing);

                                                // A skipped directive leaves "ignore" in the
                                                // caller's line and writes nothing. Line-list
                                                // entries use the same text elsewhere in this class
                                                // to mark lines to skip.
                                                if (skipUsing)
                                                {
                                                    line = "ignore";
                                                    return;
                                                }
                                                // Usings that CppConversionHelpers treats as system
                                                // usings produce no output at all.
                                                if (CppConversionHelpers.IsSystemUsing(line) || CppConversionHelpers.IsSystemUsing(extraUsing))
                                                {
                                                    return;
                                                }
                                                if (isTypeAlias)
                                                {
                                                    IncludeManager.Copyright_LorriVik_g1136(line, writeToSourceFile, _g2679 == sourceOutput, declaredTypeNames, false);
                                                }

                                                // When writing source, a type alias that does not
                                                // start with the comment marker is checked against
                                                // MemberRegistry. Its name is taken after typedef,
                                                // or as the last name of a using, with :: turned
                                                // back into dots. If the name is not referenced in
                                                // this file, the alias is kept out of the current
                                                // builder.
                                                var skipAliasLine = false;
                                                if (writeToSourceFile && isTypeAlias && _g1963._g1979(line, 0, _g330._g333, true, true) == false)
                                                {
                                                    if (_g1963._g1979(line, 0, "typedef", true, true))
                                                    {
                                                        var typedefName = _g1530._g1540(line.Replace("::", ".").TrimStart().Substring("typedef".Length), 0);
                                                        if (MemberRegistry.Instance.IsNameReferenced(typedefName, fileName) == false)
                                                        {
                                                            skipAliasLine = true;
                                                        }
                                                    }
                                                    else if (_g1963._g1979(line, 0, "using", true, true))
                                                    {
                                                        var aliasName = _g1530._g1537(line.Replace("::", ".").TrimEnd(';', ' '), -1);
                                                        if (MemberRegistry.Instance.IsNameReferenced(aliasName, fileName) == false)
                                                        {
                                                            skipAliasLine = true;
                                                        }
                                                    }
                                                }
                                                // Directives also go to the source builder, inside
                                                // the current preprocessor conditions. An alias
                                                // skipped above therefore appears only there.
                                                if (writeToSourceFile && _g1963._g1979(line, 0, _g330._g332, true, true) == false)
                                                {
                                                    CppConversionHelpers.AppendConditionStart(sourceOutput, preprocessorState);
                                                    sourceOutput.Append("\r\n" + line);
                                                    if (extraUsing.Length > 0)
                                                    {
                                                        sourceOutput.Append("\r\n" + extraUsing);
                                                    }

                                                    CppConversionHelpers.AppendConditionEnd(sourceOutput, preprocessorState);
                                                }

                                                if (extraUsing.Length > 0)
                                                {
                                                    _g2679.Append("\r\n" + extraUsing);
                                                }

                                                if (skipAliasLine)
                                                {
                                                    return;
                                                }

                                                // The directive gets the same _g1543._g1600 pass
                                                // that other lines get at the end of processing
                                                // before it is written.
                                                _g1543._g1600(ref line);

                                                goto WriteLine;
                                            }
                                        // namespace A.B sets currentNamespace to A.B, pushes it on
                                        // ScopeStack and writes namespace A::B. When writing
                                        // source, the same header and an opening brace also go to
                                        // the source builder, after a blank line for an outermost
                                        // namespace and just a line break for a nested one.
                                        case LineType.NamespaceStatement:
                                            {
                                                currentNamespace = line.Trim().Substring("namespace".Length).Trim();

                                                ScopeStack.Instance._g1905(currentNamespace);

                                                _g2678.Push(new SwitchConversionState(_g2610.NamespaceBlock, _g1963._g1974(line)));

                                                line = line.Replace(".", "::");

                                                if (writeToSourceFile == true)
                                                {
                                                    string separator;
                                                    if (ScopeStack.Instance.NamespaceDepth > 1)
                                                    {
                                                        separator = "\r\n";
                                                    }
                                                    else
                                                    {
                                                        separator = "\r\n\r\n";
                                                    }

                                                    sourceOutput.Append(separator + line + "\r\n" + _g1963._g1974(line) + "{");
                                                }

                                                goto WriteLine;
                                            }
                                    }
                                }
                            }

                            // nameof is converted only in method logic and field lines.
                            if (lineType == LineType.MethodLogic || lineType == LineType.FieldDeclaration)
                            {
                                CSharpToCPlusHelpers.ConvertNameOf(ref line);
                            }

                            // Statement-level conversions for body lines start here. Object
                            // initializers come first because they may split the line and insert
                            // assignments after it.
                            if (lineType == LineType.MethodLogic)
                            {
                                ConvertObjectInitializers(ref line, lines, ref insertIndex, isReprocessing);

                                CSharpToCPlusHelpers.RemoveRefLocals(ref line);
                                // with expressions get a note and are wrapped unconverted.
                                if (_g1963._g2005(line, "with {", 0, true) > -1 || _g1963._g2005(line, "with{", 0, true) > -1)
                                {
                                    ConversionCommentWriter._g1742(ConversionNote.WithExpressions);
                                    line = _g330.Copyright_LorriVik_g341(line);
                                    goto WriteLine;
                                }

                                var isTupleVariable = false;
                                // Local declarations are looked for only inside a body, and the
                                // same check reports tuple declarations.
                                var isVariableDeclaration = _g2683 == true && Copyright_LorriVik_g2121._g2193(line, out isTupleVariable);

                                // MemberRegistry._g669 is told whether the line is a declaration
                                // before any other change is made.
                                MemberRegistry.Instance._g669(ref line, isVariableDeclaration);

                                CSharpToCPlusHelpers.RemoveCheckedExpressions(ref line, out bool variableHandled);

                                if (isVariableDeclaration)
                                {
                                    isDeclaration = true;
                                    if (isTupleVariable)
                                    {
                                        ConversionCommentWriter._g1742(ConversionNote.TupleVariable);
                                        goto WriteLine;
                                    }

                                    ProjectVariableOrFieldDeclarationConverter.ConvertLocalDeclaration(ref line, this, lines, index);
                                }
                                else if (Copyright_LorriVik_g1311.Copyright_LorriVik_g1326(line))
                                {
                                    _g2683 = true;

                                    BlockFinder.Copyright_LorriVik_g516(lines, index);

                                    _g2678.Push(new SwitchConversionState(_g2610.IfBlock, _g1963._g1974(line)));
                                }
                                else if (Copyright_LorriVik_g1311._g1327(line))
                                {
                                    _g2683 = true;

                                    _g2678.Push(new SwitchConversionState(_g2610.ElseIfBlock, _g1963._g1974(line)));
                                }
                                else if (Copyright_LorriVik_g1311._g1328(line))
                                {
                                    _g2683 = true;

                                    BlockFinder.Copyright_LorriVik_g516(lines, index);

                                    // For-loop initializer declarations are converted before the
                                    // ForBlock is pushed, which is why ConvertForLoopDeclarations
                                    // registers them at stack depth plus one.
                                    ConvertForLoopDeclarations(ref line);

                                    var forBlock = new SwitchConversionState(_g2610.ForBlock, _g1963._g1974(line));
                                    _g2678.Push(forBlock);
                                }
                                else
                                {
                                    // await foreach is converted as a plain foreach with a note,
                                    // and the await keyword is put back in front of the converted
                                    // header afterward.
                                    if (StatementSupport.IsForEachStatement(line, out bool isAwaitForEach))
                                    {
                                        _g2683 = true;

                                        if (isAwaitForEach)
                                        {
                                            line = _g1963._g1998(line, "await ", "", false, true);
                                            ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToAwait);
                                        }

                                        BlockFinder.Copyright_LorriVik_g516(lines, index);

                                        ConvertForEachHeader(ref line);

                                        var forEachBlock = new SwitchConversionState(_g2610.ForEachBlock, _g1963._g1974(line));
                                        _g2678.Push(forEachBlock);

                                        if (isAwaitForEach)
                                        {
                                            line = _g1963._g1974(line) + "await " + line.TrimStart();
                                        }
                                    }
                                    else if (Copyright_LorriVik_g1311._g1329(line, out bool isWhileLoop, out bool isDoWhileEnd))
                                    {
                                        _g2683 = true;

                                        if (isWhileLoop)
                                        {
                                            // A while loop with an empty body, such as while
                                            // (Step());, loses its semicolon, and a new line
                                            // holding just ";" is inserted after it one
                                            // indentation level deeper.
                                            if (line.EndsWith(';'))
                                            {
                                                lines.Insert(index + 1, _g1963._g1974(line) + Formatting.Indentation + ";");
                                                line = line.TrimEnd(';');
                                            }

                                            BlockFinder.Copyright_LorriVik_g516(lines, index);

                                            // The loop condition taken by _g954._g1055 is stored
                                            // in the WhileBlock entry.
                                            _g954._g1055(line, out string whileCondition);

                                            var whileBlock = new SwitchConversionState(_g2610.WhileBlock, _g1963._g1974(line), whileCondition);
                                            _g2678.Push(whileBlock);
                                        }
                                        else if (isDoWhileEnd && _g2678.Count > 0 && _g2678.Peek().BlockState == _g2610.DoWhileBlock)
                                        {
                                            doWhileEnded = true;
                                        }
                                    }
                                    else if (_g1963._g1979(line, 0, _g517._g557, true, true))
                                    {
                                        // Return statements in a member with a known return type
                                        // get the returned expression converted by
                                        // currentReturnType. On success the line is rebuilt as the
                                        // keyword, one space, the expression and a semicolon.
                                        if (currentReturnType != null)
                                        {
                                            var returnKeywordIndex = _g815.Copyright_LorriVik_g826(line, _g517._g557);
                                            if (returnKeywordIndex > -1)
                                            {
                                                var returnExpression = line.Substring(returnKeywordIndex + _g517._g557.Length).TrimStart().TrimEnd(new char[] { ';', ' ' });
                                                if (currentReturnType.TryConvert(ref returnExpression, false))
                                                {
                                                    line = _g1963._g1974(line) + _g517._g557 + " " + returnExpression + ";";
                                                }
                                            }
                                        }
                                    }
                                    else if (_g1963._g1979(line, 0, _g517._g523, true, true))
                                    {
                                        // catch headers are converted before the CatchBlock is
                                        // pushed, so a named exception variable is registered one
                                        // level deeper.
                                        ConvertCatchHeader(ref line, lines, index);

                                        _g2678.Push(new SwitchConversionState(_g2610.CatchBlock, _g1963._g1974(line)));
                                    }
                                    else if (_g1963._g1979(line, 0, _g517._g522, true, true))
                                    {
                                        // case labels. Pattern variables, positional patterns and
                                        // when clauses each add a note, and the first that matches
                                        // wins.
                                        _g2683 = true;

                                        StatementSupport.GetPatternExpressionParts(line, out bool hasPatternVariable, out bool hasPositionalPattern);

                                        if (hasPatternVariable)
                                        {
                                            ConversionCommentWriter._g1742(ConversionNote.CasePatternVariable);
                                        }
                                        else if (hasPositionalPattern)
                                        {
                                            ConversionCommentWriter._g1742(ConversionNote.CasePositionalPattern);
                                        }
                                        else if (_g1963._g2005(line, "when", 0, true) > -1)
                                        {
                                            ConversionCommentWriter._g1742(ConversionNote.CaseWhenKeyword);
                                        }

                                        // A '<' or '>' right after the case keyword, as
                                        // _g1963._g1979 checks it, marks a relational pattern.
                                        var afterCaseIndex = _g815.Copyright_LorriVik_g826(line, _g517._g522) + _g517._g522.Length;

                                        if (_g1963._g1979(line, afterCaseIndex, '<', true) || _g1963._g1979(line, afterCaseIndex, '>', true))
                                        {
                                            ConversionCommentWriter._g1742(ConversionNote.CaseStatementRelationalPattern);
                                        }

                                        // _g954._g969 may insert lines. Then the innermost block
                                        // rewrites the label and may ask for an opening brace,
                                        // which WriteLine emits with that block's stored
                                        // whitespace.
                                        _g954._g969(line, lines, index, ref insertIndex);

                                        if (_g2678.Count > 0)
                                        {
                                            _g2678.Peek().ProcessCaseLabel(ref line, this, lines, index, ref needsOpeningBrace);
                                        }
                                    }
                                    else if (_g1963._g1979(line, 0, _g517.Copyright_LorriVik_g561, true, true))
                                    {
                                        // switch headers. When the parenthesised expression splits
                                        // into more than one comma-separated part, as in switch
                                        // (a, b), the saved text is wrapped with a note and
                                        // BlockFinder._g505 handles the rest of the block.
                                        _g2683 = true;

                                        var switchParenIndex = line.IndexOf('(');
                                        var switchExpression = _g304.Copyright_LorriVik_g306(line, switchParenIndex);

                                        if (_g1963._g1999(switchExpression, ',', false).Count > 1)
                                        {
                                            ConversionCommentWriter._g1742(ConversionNote.SwitchOnTuplePattern);

                                            line = _g330.Copyright_LorriVik_g341(ConversionSettings._g468);

                                            BlockFinder._g505(lines, index);
                                            goto WriteLine;
                                        }

                                        var switchBlock = new SwitchConversionState(_g2610.SwitchBlock, _g1963._g1974(line));
                                        _g2678.Push(switchBlock);

                                        // The SwitchBlock is pushed before ProcessSwitchHeader so
                                        // the header can record its kind. Goto-case statements are
                                        // then converted with the per-member switch counter.
                                        switchBlock.ProcessSwitchHeader(ref line, switchExpression, lines, index);

                                        CSharpToCPlusHelpers.ConvertGotoCase(lines, index, ref switchCounter);
                                        // A switch on a string goes straight to WriteLine.
                                        // ProcessBlockKeywords later drops its break statements.
                                        if (switchBlock.IsSwitchOnString)
                                        {
                                            goto WriteLine;
                                        }
                                    }
                                    else if (_g815._g819(line) == _g517._g527 + ":")
                                    {
                                        _g2683 = true;

                                        if (_g2678.Count > 0)
                                        {
                                            _g2678.Peek().ProcessDefaultLabel(ref line, this, ref needsOpeningBrace, out bool defaultHandled);
                                            if (defaultHandled)
                                            {
                                                goto WriteLine;
                                            }
                                        }
                                    }
                                    else if (_g1963._g1979(line, 0, "lock", true, true))
                                    {
                                        _g2683 = true;

                                        BlockFinder.Copyright_LorriVik_g516(lines, index);

                                        var lockBlock = new SwitchConversionState(_g2610.LockBlock, _g1963._g1974(line));
                                        _g2678.Push(lockBlock);

                                        if (Options.Current.ConvertLockObjectsToMutex)
                                        {
                                            var lockBraceIndex = Copyright_LorriVik_g2121.Copyright_LorriVik_g2176(lines, index + 1, true);
                                            if (lockBraceIndex > -1 && _g1963._g1979(lines[lockBraceIndex], 0, '{', true))
                                            {
                                                var lockOpenParen = line.IndexOf('(');
                                                var lockCloseParen = _g304._g309(line, lockOpenParen);
                                                if (lockCloseParen > -1)
                                                {
                                                    var lockTarget = _g304.Copyright_LorriVik_g306(line, lockOpenParen, lockCloseParen);
                                                    string lockIndent;
                                                    // A lock on _g517._g562 locks the name in
                                                    // _g954._g979 when there is one. Otherwise it locks
                                                    // lock_object, the member that the class header
                                                    // inserts for types that use lock.
                                                    if (lockTarget == _g517._g562)
                                                    {
                                                        var lockObjectName = _g954._g979;
                                                        if (lockObjectName.Length > 0)
                                                        {
                                                            lockTarget = lockObjectName;
                                                        }
                                                        else
                                                        {
                                                            lockTarget = "lock_object";
                                                        }
                                                    }
                                                    // The scoped_lock line is indented two levels past
                                                    // the header when writing source and one level
                                                    // otherwise.
                                                    if (writeToSourceFile == true)
                                                    {
                                                        lockIndent = _g1963._g1974(line) + Formatting.Indentation + Formatting.Indentation;
                                                    }
                                                    else
                                                    {
                                                        lockIndent = _g1963._g1974(line) + Formatting.Indentation;
                                                    }

                                                    if (Options.Current.ConvertLockObjectsToMutex)
                                                    {
                                                        lines.Insert(lockBraceIndex + 1, lockIndent + "std::scoped_lock<std::mutex> lock(" + lockTarget + ");");
                                                    }
                                                    return;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            ConversionCommentWriter._g1742(ConversionNote.MultithreadLocking);
                                        }
                                    }
                                    else if (_g1963._g1979(line, 0, _g517._g567, true, true))
                                    {
                                        _g2683 = true;

                                        CSharpToCPlusHelpers.ConvertUsingDeclaration(ref line, lines, index);

                                        BlockFinder.Copyright_LorriVik_g516(lines, index);

                                        var usingHasBlock = BlockFinder.Copyright_LorriVik_g506(line, lines, index, out int usingBraceIndex);
                                        // using(nullptr), compared after _g815._g819, has nothing
                                        // to dispose. Its brace lines become "ignore" and the
                                        // header is dropped.
                                        if (_g815._g819(line) == "using(nullptr)")
                                        {
                                            if (usingHasBlock)
                                            {
                                                var usingOpenBraceIndex = Copyright_LorriVik_g2121.Copyright_LorriVik_g2176(lines, index + 1, true);
                                                var usingCloseBraceIndex = BlockFinder._g507(lines, usingOpenBraceIndex);
                                                if (usingCloseBraceIndex > -1)
                                                {
                                                    lines[usingOpenBraceIndex] = "ignore";
                                                    lines[usingCloseBraceIndex] = "ignore";
                                                }
                                            }
                                            return;
                                        }
                                        // ConvertUsingBlock marks the opening brace "ignore" and
                                        // returns declarations that start with their own brace.
                                        // The UsingBlock therefore begins waiting for the closing
                                        // brace straight away, and the header line is replaced by
                                        // the declarations.
                                        ConvertUsingBlock(line, usingBraceIndex, lines, out string usingDeclarations, out string usingDisposals);

                                        var usingBlock = new SwitchConversionState(_g2610.UsingBlock, _g1963._g1974(line), usingDisposals);
                                        _g2678.Push(usingBlock);

                                        usingBlock.BeginWaitingForClosingBrace();

                                        ConversionCommentWriter._g1735(_g2679);

                                        if (usingDeclarations.Length > 0)
                                        {
                                            _g2679.Append(usingDeclarations);
                                        }
                                        return;
                                    }
                                    else if (_g815._g824(line, "=>") == false && BlockFinder.Copyright_LorriVik_g506(line, lines, index) && StatementSupport.IsMethodHeader(line, "", out bool localFunctionFlagA, out bool localFunctionFlagB, out bool localFunctionFlagC))
                                    {
                                        ConversionCommentWriter._g1742(ConversionNote.LocalFunction);

                                        BlockFinder._g504(ref line, lines, index);

                                        isLocalFunction = true;
                                        goto WriteLine;
                                    }
                                }
                            }

                            // Static imports are resolved for body lines, fields and every kind of
                            // member header.
                            if (lineType == LineType.MethodLogic || lineType == LineType.FieldDeclaration || lineType == LineType.StandardMethodHeader || lineType == LineType.PropertyMethodHeader || lineType == LineType.OperatorMethodHeader || lineType == LineType.ConstructorMethodHeader || lineType == LineType.DelegateDeclaration)
                            {
                                ImportTracker.ProcessStaticImports(ref line, isDeclaration);
                            }

                            if (lineType == LineType.MethodLogic || lineType == LineType.FieldDeclaration)
                            {
                                ConvertUnsignedRightShift(ref line);
                            }

                            // Deconstruction. An empty result means only a note was added, and the
                            // line is written unchanged. Otherwise the converted structured
                            // binding replaces the line and carries a C++17 note.
                            if (lineType == LineType.MethodLogic)
                            {
                                if (TryConvertDeconstruction(line, out string deconstructedLine))
                                {
                                    if (deconstructedLine.Length <= 0)
                                    {
                                        goto WriteLine;
                                    }
                                    line = deconstructedLine;
                                    ConversionCommentWriter._g1742(ConversionNote.DecompositionDeclarationRequiresCPlus17);
                                }

                                // ScopeStack's _g794, when not empty, is applied to the line by
                                // _g573._g574.
                                var classAliases = ScopeStack.Instance._g794;
                                if (classAliases.Length > 0)
                                {
                                    _g573._g574(ref line, classAliases);
                                }

                                Copyright_LorriVik_g1426._g1483(ref line, isDeclaration, _g2679);
                                Copyright_LorriVik_g1426.Copyright_LorriVik_g1481(ref line, IncludeTracker, ref requiresHelper);
                                Copyright_LorriVik_g1426._g1482(ref line, IncludeTracker);
                                Copyright_LorriVik_g1426._g1447(ref line);
                                Copyright_LorriVik_g1426._g1450(ref line);
                                Copyright_LorriVik_g1426.Copyright_LorriVik_g1446(ref line);
                                Copyright_LorriVik_g1426._g1448(ref line);

                                // Inside an operator, the reported parameter name is replaced by
                                // _g517._g562 everywhere on the line.
                                if (inOperator && operatorInstanceName.Length > 0)
                                {
                                    line = _g1963._g1998(line, operatorInstanceName, _g517._g562, true, true);
                                }
                                if (ScopeStack.Instance.IsCurrentTypeValueType)
                                {
                                    _g954._g1002(ref line);
                                }

                                // When _g954._g1010 returns true, the line goes straight to
                                // WriteLine.
                                if (_g954._g1010(ref line))
                                {
                                    goto WriteLine;
                                }
                                // A plain assignment to a registered event becomes a subscription:
                                // with a target that _g1530._g1535 accepts, Clicked = OnClick;
                                // becomes Clicked += OnClick;, because "+" is inserted just before
                                // the first '='.
                                var assignIndex = line.IndexOf('=');
                                if (assignIndex > -1)
                                {
                                    var assignTarget = line.Substring(0, assignIndex).Trim();
                                    if (_g1530._g1535(assignTarget))
                                    {
                                        if (MemberRegistry.Instance.HasEvent(assignTarget))
                                        {
                                            line = line.Insert(assignIndex, "+");
                                        }
                                    }
                                }
                                // Event usages are converted next. A result of "ignore" is written
                                // as it is, and subscriptions and unsubscriptions get a note and
                                // skip the rest of the rewrites.
                                MemberRegistry.Instance.ConvertEventUsages(ref line, this);
                                if (line == "ignore")
                                {
                                    goto WriteLine;
                                }
                                if (StatementSupport.IsEventSubscription(line, AssignmentChoice.Addition, inInitializeComponent) || StatementSupport.IsEventSubscription(line, AssignmentChoice.Subtraction, inInitializeComponent))
                                {
                                    ConversionCommentWriter._g1742(ConversionNote.EventWireups);
                                    goto WriteLine;
                                }

                                // Member access on new expressions is converted, and a note is
                                // added when an await is found.
                                ConvertNewExpressionMemberAccess(ref line);

                                CheckAwait(ref line, lineType);
                            }

                            _g954._g1015(ref line);

                            // The include scan on first passes is told whether the line is a
                            // method, property, constructor or operator header.
                            if (isReprocessing == false)
                            {
                                IncludeManager.Copyright_LorriVik_g1136(line, writeToSourceFile, _g2679 == sourceOutput, declaredTypeNames, (lineType == LineType.StandardMethodHeader || lineType == LineType.PropertyMethodHeader || lineType == LineType.ConstructorMethodHeader || lineType == LineType.OperatorMethodHeader));
                            }

                            // Expression rewrites for body and field lines. Each one gets the line
                            // as left by the previous one, so their order matters.
                            if (lineType == LineType.MethodLogic || lineType == LineType.FieldDeclaration)
                            {
                                Copyright_LorriVik_g1426._g1473(ref line);
                                _g2727._g2730(ref line);
                                ConvertIsOperator(ref line, lines, index);
                                _g2727.Copyright_LorriVik_g2736(ref line);
                                ConvertTypeOf(ref line);
                                if (_g1963._g2005(line, "stackalloc", 0, true) > -1)
                                {
                                    ConversionCommentWriter._g1742(ConversionNote.StackAllocKeyword);
                                }
                                ConvertCStyleCasts(ref line);
                                ParenthesizeCastMemberAccess(ref line);
                                GeneralConverter.ConvertPointerCasts(ref line);
                                // When a ?? with a throw was expanded into inserted statements,
                                // the current line is dropped, and those lines are converted on
                                // their own turns.
                                ConvertNullCoalescing(ref line, lines, index, out bool coalesceExpanded);
                                if (coalesceExpanded == true)
                                {
                                    return;
                                }
                                // skipMemberConversion from ConvertNamedArguments blocks the two
                                // call-based member conversions but not the dotted one that
                                // follows.
                                CSharpToCPlusHelpers.ConvertNamedArguments(ref line, out bool skipMemberConversion);
                                if (line.IndexOf('(') > -1 && !skipMemberConversion)
                                {
                                    _g2569._g2570.Copyright_LorriVik_g2581(ref line, lines, index, this);

                                    if (line.IndexOf('.') > -1)
                                    {
                                        _g2569._g2570._g2580(ref line, isDeclaration, this, lines, index);
                                    }
                                }
                                if (line.IndexOf('.') > -1)
                                {
                                    _g2569._g2570._g2582(ref line, isDeclaration, lines, index, ref insertIndex, this);
                                }
                                // Each field-reference step may empty the line to show it was
                                // replaced by inserted lines; nothing is written then.
                                string currentClassName = ScopeStack.Instance._g1908();
                                MemberRegistry.Instance.ConvertFieldReferences(ref line, currentClassName, isDeclaration, lines, index, ref insertIndex, this);
                                if (line.Length == 0)
                                {
                                    return;
                                }
                                MemberRegistry.Instance.ConvertOuterFieldReferences(ref line, currentClassName, isDeclaration, lines, index, ref insertIndex, this);
                                if (line.Length == 0)
                                {
                                    return;
                                }
                                MemberRegistry.Instance.ConvertQualifiedFieldReferences(ref line, currentClassName, isDeclaration, lines, index, ref insertIndex, this);
                                if (line.Length == 0)
                                {
                                    return;
                                }
                            }
                            // Local variable references are converted only in body lines. Member
                            // headers get the qualified field-reference pass instead.
                            if (lineType == LineType.MethodLogic)
                            {
                                MemberRegistry.Instance.ConvertLocalVariableReferences(ref line, isDeclaration, lines, index, ref insertIndex, this);
                                if (line.Length == 0)
                                {
                                    return;
                                }
                            }
                            else if (lineType == LineType.StandardMethodHeader || lineType == LineType.ConstructorMethodHeader || lineType == LineType.OperatorMethodHeader)
                            {
                                MemberRegistry.Instance.ConvertQualifiedFieldReferences(ref line, ScopeStack.Instance._g1908(), isDeclaration, lines, index, ref insertIndex, this);
                            }

                            if (lineType == LineType.MethodLogic || lineType == LineType.FieldDeclaration)
                            {
                                // Throw expressions are checked, chained assignments may be split
                                // into inserted lines, and then method, outer method, constructor
                                // and qualified method calls are converted in that order.
                                StatementSupport.CheckThrowExpression(line);

                                Copyright_LorriVik_g1426.Copyright_LorriVik_g1436(ref line);
                                VariableConversions.SplitChainedAssignment(ref line, lines, index, ref insertIndex, isDeclaration);
                                var currentClassName = ScopeStack.Instance._g1908();
                                MemberRegistry.Instance.ConvertMethodCalls(ref line, currentClassName, isDeclaration, lines, index, ref insertIndex, this);
                                MemberRegistry.Instance.ConvertOuterMethodCalls(ref line, currentClassName, isDeclaration, lines, index, ref insertIndex, this);
                                MemberRegistry.Instance.ConvertConstructorCalls(ref line, isDeclaration, lines, index, this);
                                MemberRegistry.Instance.ConvertQualifiedMethodCalls(ref line, currentClassName, isDeclaration, lines, index, ref insertIndex, this);
                                AddImplicitArrayElementType(ref line);
                                Copyright_LorriVik_g1426._g1437(ref line);
                            }

                            _g954._g1004(ref line);

                            // _g2727's final type pass covers body lines, fields, every kind of
                            // member header, API, delegate and event declarations.
                            if (lineType == LineType.MethodLogic || lineType == LineType.FieldDeclaration || lineType == LineType.StandardMethodHeader || lineType == LineType.PropertyMethodHeader || lineType == LineType.OperatorMethodHeader || lineType == LineType.APIDeclaration || lineType == LineType.DelegateDeclaration || lineType == LineType.EventDeclaration || lineType == LineType.ConstructorMethodHeader)
                            {
                                _g2727.Copyright_LorriVik_g2731(ref line);
                            }

                            if (lineType == LineType.MethodLogic || lineType == LineType.FieldDeclaration)
                            {
                                // Array initializers and new expressions are converted before
                                // redundant initializer types are removed and multi-dimensional
                                // indexers are split.
                                CSharpToCPlusHelpers.ConvertArrayInitializers(ref line);

                                ConvertNewExpressions(ref line);
                                CppConversionHelpers.RemoveRedundantInitializerTypes(ref line, lines, index);
                                CppConversionHelpers.SplitMultiDimensionalIndexers(ref line);
                                Copyright_LorriVik_g1426._g1487(ref line);

                                // default(T) with a single type argument is replaced by the value
                                // _g954 gives for T, covering everything through the closing
                                // parenthesis. The search resumes one past the match, so the
                                // inserted text is scanned again.
                                var defaultIndex = -1;
                                while ((defaultIndex = _g1963._g2005(line, _g517._g527 + "(", defaultIndex + 1, true)) > -1)
                                {
                                    // A cancel request ends the method here, and the line is not
                                    // written.
                                    if (AppCore.CancelRequested)
                                    {
                                        return;
                                    }

                                    var defaultOpenParen = line.IndexOf('(', defaultIndex);
                                    var defaultCloseParen = _g304._g309(line, defaultOpenParen);

                                    var defaultType = _g304.Copyright_LorriVik_g306(line, defaultOpenParen);

                                    if (defaultType.Length > 0 && _g1963._g1999(defaultType, ',', false).Count == 1)
                                    {
                                        var defaultValue = _g954.Copyright_LorriVik_g1026(defaultType, "", false);
                                        line = _g815._g820(line, defaultIndex, 1 + defaultCloseParen - defaultIndex, defaultValue);
                                    }
                                }
                            }

                            // The second alias map is restored, then the first; the third is not
                            // restored.
                            CSharpToCPlusHelpers.RestoreTypeAliases(ref line, Copyright_LorriVik_g2681);

                            CSharpToCPlusHelpers.RestoreTypeAliases(ref line, _g2680);

                            _g1543._g1600(ref line);

                            // First passes also hand body and field lines to a _g954 call along
                            // with inConstructor, before three final _g1426 rewrites.
                            if (lineType == LineType.MethodLogic || lineType == LineType.FieldDeclaration)
                            {
                                _g954._g989(ref line);

                                if (isReprocessing == false)
                                {
                                    _g954.Copyright_LorriVik_g1036(ref line, inConstructor);
                                }
                                Copyright_LorriVik_g1426._g1484(ref line);
                                Copyright_LorriVik_g1426._g1485(ref line);
                                Copyright_LorriVik_g1426.Copyright_LorriVik_g1486(ref line);
                            }

                            // out-variable declarations and from-end indexes are converted only in
                            // body lines, and last, after all reference conversion.
                            if (lineType == LineType.MethodLogic)
                            {
                                ConvertOutDeclarations(ref line, lines, index);

                                CSharpToCPlusHelpers.ConvertIndexFromEnd(ref line);
                            }

                            Copyright_LorriVik_g1426._g1045(ref line, lines, index);

                            _g954._g990(ref line);
                        }
                    }
                }
            }

        // Common exit. Lines with more than one non-space character that do not start with the
        // comment marker get smart-pointer handling or return tracking, an include scan, and final
        // formatting by _g954, which may update currentAccessSpecifier.
        WriteLine:
            if (line.Trim().Length > 1 && _g1963._g1979(line, 0, _g330._g332, true, true) == false)
            {
                if (Options.Current.UseSmartPointers == true)
                {
                    _g954._g1034(ref line, IncludeTracker);
                }
                else
                {
                    // Without smart pointers, TrackReturnStatement writes pending local
                    // declarations before return, the _g517._g563 keyword and loop exits.
                    TrackReturnStatement(line);
                }

                IncludeTracker.Copyright_LorriVik_g436(line);

                // A where clause in the member's templateHeader adds the same concepts or
                // alternative include that class templates add.
                if (_g1963._g2005(templateHeader, "where ", 0, true) > -1)
                {
                    if (Options.Current.UseConcepts)
                    {
                        IncludeTracker._g434();
                    }
                    else
                    {
                        IncludeTracker._g432();
                    }
                }

                // Class and struct headers are flagged separately from method headers for the
                // final formatter.
                var isTypeHeader = (lineType == LineType.ClassHeader || lineType == LineType.StructureHeader);
                _g954.Copyright_LorriVik_g1011(ref line, StatementSupport.IsMethodHeaderType(lineType), isTypeHeader, lineType == LineType.DelegateDeclaration, isSetter | isGetter, false, _g2679, ref currentAccessSpecifier);
            }

            // Comments collected during conversion are flushed before the line itself, but only on
            // first passes.
            if (isReprocessing == false)
            {
                ConversionCommentWriter._g1735(_g2679);
            }

            // Attribute text still pending is written back, wrapped and with _g468's leading text,
            // for a local function; any other line gets only a note.
            if (hasAttribute == true)
            {
                if (isLocalFunction)
                {
                    _g2679.Append("\r\n" + _g330.Copyright_LorriVik_g341(_g1963._g1974(ConversionSettings._g468) + attributeText));
                }
                else
                {
                    ConversionCommentWriter._g1743(_g2679, ConversionNote.NoEquivalentToAttributes);
                }
            }

            // Template declarations gathered while converting this line go out before it and are
            // cleared.
            _g2679.Append(TemplateDeclarations);
            TemplateDeclarations.Clear();
            // When InsertLambdaBodies reports it has not written the line, the line is appended,
            // with a line break first unless the builder is empty.
            if (CSToJavaDelegates.InsertLambdaBodies(ref line, this, writeToSourceFile) == false)
            {
                if (_g2679.Length == 0)
                {
                    _g2679.Append(line);
                }
                else
                {
                    _g2679.Append("\r\n" + line);
                }
            }
            // At a method definition start while writing source, the header copy of the signature
            // is closed with ';'. After the try block, the same text becomes the qualified
            // definition in the source builder.
            if (writeToSourceFile & isMethodDefinitionStart == true && isReprocessing == false)
            {
                _g2679.Append(';');
            }
            if (trailingComment.Length > 0)
            {
                _g2679.Append(" " + _g330._g332 + trailingComment);
            }
            // A case or default label that asked for an opening brace gets one at its block's
            // stored whitespace.
            if (needsOpeningBrace == true && _g2678.Count > 0)
            {
                _g2679.Append("\r\n" + _g2678.Peek().Whitespace + "{");
            }
            // A do-while end pops its block without requiring a closing brace, because the while
            // line itself closes it. Pending declarations are then written at the depth the block
            // had.
            if (doWhileEnded == true && _g2678.Count > 0)
            {
                PopBlock(lines, index, false, out bool classEnded, out bool structEnded, out bool memberEnded, out bool getterEnded, out bool setterEnded, out bool enumEnded, out bool interfaceEnded, out bool namespaceEnded, out methodBodyEnded, out bool keepBrace);
                MemberRegistry.Instance.WriteDeclarations(_g2678.Count + 1, _g2679);
            }
        }
        catch (Exception ex)
        {
            // Exceptions are reported into _g2679 instead of being rethrown, so conversion can
            // carry on with the next line.
            ConversionCommentWriter.Copyright_LorriVik_g1751(_g2679, isReprocessing, ex);
        }

        // Write-target switching happens after output. A method definition start moves _g2679 to
        // the source builder through WriteMethodDefinitionHeader. The end of a body moves it back
        // to the header builder and restores pending preprocessor conditions there.
        if (writeToSourceFile && isReprocessing == false)
        {
            if (isMethodDefinitionStart)
            {
                // The constructor initializer is scanned for includes here because it is written
                // only into the source definition.
                IncludeTracker.Copyright_LorriVik_g436(constructorInitializer);

                WriteMethodDefinitionHeader(ref line, sourceOutput, constructorInitializer, isPureVirtual, templateHeader, ref pendingDirectives, preprocessorState);
            }
            else if (methodBodyEnded)
            {
                _g2679 = headerOutput;

                CppConversionHelpers.RestoreCondition(ref pendingDirectives, headerOutput, preprocessorState);
            }
        }
    }

    /// <summary>
    /// Clears the state that describes the current member. It is called when PopBlock reports the
    /// end of a method, constructor, operator or property. The first call receives the depth the
    /// popped block had, and the ScopeStack pop matches the push made while the header was
    /// converted.
    /// </summary>
    private void ResetMemberState()
    {
        _g2683 = false;
        _g2684 = "";
        isStaticMember = false;
        currentReturnType = null;
        inProperty = false;
        Copyright_LorriVik_g2686 = false;
        inSetter = false;
        inOperator = false;
        operatorInstanceName = "";
        inConstructor = false;
        currentProperty = null;
        inInitializeComponent = false;

        Copyright_LorriVik_g851._g209(_g2679, _g2678.Count + 1);

        ScopeStack.Instance._g1885();
    }

    /// <summary>
    /// Converts a method or property header and sets the state that body lines rely on: the body
    /// flag, static-ness, name, return-type converter and reset per-member counters. It pushes the
    /// block kind from ConvertDeclarationLine. For members that are not properties it sets
    /// isMethodDefinitionStart, so _g2692 writes a declaration to the header and a definition to
    /// source.
    /// </summary>
    private void ConvertMethodHeader(ref string line, List<string> lines, int index, bool isInline, out string templateHeader, out bool isPureVirtual, ref bool writeToSourceFile, bool defaultWriteToSourceFile, ref bool isMethodDefinitionStart)
    {
        templateHeader = "";
        isPureVirtual = false;

        // nameIndex is taken from the text before any rewriting and is used later by _g834._g850.
        StatementSupport.GetOriginalParamCounts(line, StatementSupport.ContainsIndexerAccess(line), out int nameIndex, out int nameEnd);
        // The first "_g517._g533 " is removed before anything inspects the modifiers.
        line = _g1963._g1998(line, _g517._g533 + " ", "", false, true);

        _g2683 = true;

        isStaticMember = (_g1963._g2005(line, _g517._g364, 0, true) > -1);

        inConstructor = false;
        operatorInstanceName = "";

        catchVariableCounter = 0;
        switchCounter = 0;

        bool isDispose = false;

        // Dispose is detected before conversion, so the flag can be passed to
        // ConvertDeclarationLine and the name adjusted at the end.
        if (_g815._g824(line, "void Dispose()"))
        {
            isDispose = true;

            // When both _g954 flags are set and the body brace follows, each delete statement that
            // MemberRegistry keeps for fields is inserted after the brace, unless the body already
            // calls Dispose on that name. "delete buffer;" is skipped when the body has
            // buffer.Dispose(). insertAt grows with each insert, so the statements keep their
            // order.
            if (_g954._g975 && _g954._g985)
            {
                var braceIndex = Copyright_LorriVik_g2121.Copyright_LorriVik_g2176(lines, index + 1, true);
                if (braceIndex > -1 && _g1963._g1979(lines[braceIndex], 0, '{', true))
                {
                    var bodyIndent = _g1963._g1974(line) + Formatting.Indentation;

                    int insertAt = braceIndex;

                    var deleteStatements = MemberRegistry.Instance.FieldDeclarations;
                    if (deleteStatements != null)
                    {
                        var disposeCalls = new List<string>();

                        BlockFinder._g509(lines, ".Dispose()", braceIndex + 1, false, false, disposeCalls);

                        for (int k = 0; k < disposeCalls.Count; k++)
                        {
                            disposeCalls[k] = disposeCalls[k].Trim().TrimEnd(';');
                        }

                        foreach (var deleteStatement in deleteStatements)
                        {
                            var deleteIndex = _g1963._g2005(deleteStatement, "delete", 0, true);

                            var deletedName = deleteStatement.Substring(deleteIndex + "delete".Length).Trim().TrimEnd(';');

                            if (disposeCalls.Contains(deletedName + ".Dispose()") == false)
                            {
                                insertAt = insertAt + 1;
                                lines.Insert(insertAt, bodyIndent + deleteStatement);
                            }
                        }
                    }
                }
            }
        }

        // _g954's call may write type-level text with the current builder. Whether it returns true
        // or false, the scope ends up marked processed, so the call happens once per type until
        // the flag is reset.
        if (ScopeStack.Instance.IsProcessed == false && _g954.Copyright_LorriVik_g976(_g2679, ref currentAccessSpecifier, _g1963._g1974(line)))
        {
            ScopeStack.Instance.MarkProcessed();
        }

        if (ScopeStack.Instance.IsProcessed == false)
        {
            ScopeStack.Instance.MarkProcessed();
        }

        // The member is pushed onto ScopeStack for the rest of its body, and ResetMemberState pops
        // it when the member ends.
        ScopeStack.Instance.Copyright_LorriVik_g1921(line);

        // A readonly member becomes a const method once the modifier is removed.
        var isReadonlyMember = CSharpToCPlusHelpers.RemoveReadonlyModifier(ref line);

        DeclarationLineConversion.ConvertDeclarationLine(ref line, lines, index, this, out _g2610 blockType, ScopeStack.Instance._g1908(), false, false, false, false, true, out templateHeader, false, out isPureVirtual, isStaticMember, isDispose, out string initializer, false, out NodeInfo returnType, out bool isConstMethod, out ConvertedProperty property, out string operatorParameter);
        isConstMethod |= isReadonlyMember;

        currentProperty = property;

        // With separate header files, template members, and members inside templates when generics
        // become templates, stay in the header. Every other member goes back to the default
        // target.
        if (Options.Current.SeparateHeaderFiles == true)
        {
            if (templateHeader.Length > 0)
            {
                writeToSourceFile = false;
            }
            else if (Options.Current.ConvertGenericsToTemplates == true && ScopeStack.Instance.IsInsideTemplate == true)
            {
                writeToSourceFile = false;
            }
            else
            {
                writeToSourceFile = defaultWriteToSourceFile;
            }
        }

        _g2684 = StatementSupport.GetMethodName(line);

        bool isEntryPoint = false;

        // Entry-point detection. A static Main outside an interface whose text contains "public
        // static void Main(" or "public static int Main(" counts when its parameter list is empty,
        // or when it holds one parameter that starts with _g954's array form of std::wstring.
        if (ScopeStack.Instance.CurrentTypeKind != TypeKind.InterfaceType && isStaticMember && _g2684 == "Main")
        {
            if (line.Contains("public static void Main(") || line.Contains("public static int Main("))
            {
                var openParen = line.IndexOf('(');
                var closeParen = _g304._g309(line, openParen);
                if (closeParen > -1)
                {
                    bool hasArgsParameter = false;
                    var parameters = _g304.Copyright_LorriVik_g306(line, openParen);

                    if (parameters.Length == 0)
                    {
                        isEntryPoint = true;
                    }
                    else if (parameters.Length > 0 && _g1963._g1999(parameters, ',', false).Count == 1 && _g815._g822(parameters, _g954._g1003("std::wstring", "[]", "", "")))
                    {
                        isEntryPoint = true;
                        hasArgsParameter = true;
                    }
                    // With ConvertMainArgumentsToVector, a parameter list ending in the name args
                    // is replaced by std::vector<std::wstring> &args. _g747._g752 is told whether
                    // there were arguments in both cases.
                    if (isEntryPoint && Options.Current.ConvertMainArgumentsToVector)
                    {
                        if (hasArgsParameter)
                        {
                            var argsName = _g1530._g1537(parameters, -1);
                            var vectorParameter = "std::vector<std::wstring> &" + argsName;
                            line = _g815._g820(line, openParen + 1, closeParen - openParen - 1, vectorParameter);
                        }
                        _g747._g752(hasArgsParameter);
                    }
                }
            }
        }

        // A pure virtual member gets the _g517 suffix appended after the signature.
        if (isPureVirtual)
        {
            line = line + " " + _g517.Copyright_LorriVik_g551;
        }

        // A replacement name from MemberRegistry applies to members that are neither entry points
        // nor properties. A conflict kind other than the default is reported first, and _g2684
        // follows the new name.
        if (isEntryPoint == false && blockType != _g2610.PropertyBlock && MemberRegistry.Instance.Copyright_LorriVik_g2081(out string replacementName, out NameConflictKind replacementKind))
        {
            if (replacementKind != default)
            {
                MemberRegistry.Instance.OnNameConflict(_g2684, replacementKind);
            }

            line = _g1963._g1998(line, _g2684, replacementName, false, true);
            _g2684 = replacementName;
        }

        // With UseVectorsForArrays, an array return type is passed to _g954._g1027 before the
        // converter is built, so return expressions are converted against the changed type.
        if (returnType != null)
        {
            var returnArray = returnType._g374;
            var returnTypeName = returnType._g353;
            var returnGenerics = returnType._g354;
            if (Options.Current.UseVectorsForArrays == true && returnArray.Length > 0)
            {
                _g954._g1027(ref returnArray, ref returnTypeName, ref returnGenerics);
            }
            currentReturnType = new TypeExpressionConverter(returnTypeName, returnGenerics, returnArray);
        }
        else
        {
            currentReturnType = null;
        }

        // A templated member loses the first "_g517._g570 ".
        if (templateHeader.Length > 0)
        {
            line = _g1963._g1998(line, _g517._g570 + " ", "", false, true);
        }

        // Only members that are not properties start a definition here. A property's get and set
        // lines start their own definitions in ProcessBlockKeywords.
        if (blockType != _g2610.PropertyBlock)
        {
            isMethodDefinitionStart = true;
            _g2688 = _g1963._g1974(line);
        }
        if (blockType == _g2610.PropertyBlock)
        {
            inProperty = true;
        }

        _g2678.Push(new SwitchConversionState(blockType, _g1963._g1974(line)));

        var methodName = _g2684;
        // _g834._g850 may rename the method, given nameIndex and whether the member is an instance
        // member. _g2684 takes the result.
        _g834._g850(ref line, ref methodName, nameIndex, isStaticMember == false);
        _g2684 = methodName;

        // Instance members of a finalized type, or const methods, get " const" appended unless
        // _g815._g824 already finds it. This does not apply to properties.
        if (ScopeStack.Instance.IsFinalized | isConstMethod == true)
        {
            if (isStaticMember == false && blockType != _g2610.PropertyBlock && _g815._g824(line, " const") == false)
            {
                line = line + " const";
            }
        }

        if (Options.Current.ConvertStringFormat == true)
        {
            Copyright_LorriVik_g1426.Copyright_LorriVik_g1441(ref line, lines, index);
        }

        if (isInline == true)
        {
            line = _g1963._g1974(line) + "inline " + line.TrimStart();
        }

        // Without ConvertDisposeToDelete, void Dispose() is renamed to void dispose().
        if (isDispose == true && Options.Current.ConvertDisposeToDelete == false)
        {
            line = _g1963._g1998(line, "void Dispose()", "void dispose()", false, true);
        }

        // A void-style InitializeComponent() header sets inInitializeComponent, which changes how
        // event subscriptions in its body are recognised.
        if (_g1963._g1980(line, line.Length - 1, "InitializeComponent()", true, true) && _g1963._g2005(line.Trim(), _g517.Copyright_LorriVik_g571, 0, true) > -1)
        {
            inInitializeComponent = true;
        }
    }

    /// <summary>
    /// Converts a constructor header. It gathers the constructor initializer from the base or this
    /// call and, when the constructor does not call another constructor, from member initializers
    /// that _g954._g1007 finds in the body. A static constructor is handed to _g954 and ends member
    /// state at once, without pushing a block.
    /// </summary>
    private void ConvertConstructorHeader(ref string line, List<string> lines, int index, bool isInline, out string templateHeader, ref bool writeToSourceFile, bool defaultWriteToSourceFile, ref bool isMethodDefinitionStart, ref string constructorInitializer)
    {
        templateHeader = "";

        StatementSupport.GetOriginalParamCounts(line, StatementSupport.ContainsIndexerAccess(line), out int nameIndex, out int nameEnd);
        line = _g1963._g1998(line, _g517._g533 + " ", "", false, true);

        _g2683 = true;

        isStaticMember = (_g1963._g2005(line, _g517._g364, 0, true) > -1);

        inConstructor = true;

        // The constructor name is the text before the parenthesis; a replacement from
        // _g1543._g1583 may rename it below.
        _g2684 = StatementSupport.GetNameBeforeParenthesis(line);

        currentReturnType = null;
        currentProperty = null;

        operatorInstanceName = "";

        catchVariableCounter = 0;
        switchCounter = 0;

        if (ScopeStack.Instance.IsProcessed == false && _g954.Copyright_LorriVik_g976(_g2679, ref currentAccessSpecifier, _g1963._g1974(line)))
        {
            ScopeStack.Instance.MarkProcessed();
        }
        if (ScopeStack.Instance.IsProcessed == false)
        {
            ScopeStack.Instance.MarkProcessed();
        }

        ScopeStack.Instance.Copyright_LorriVik_g1921(line);

        // A constructor that calls another through this( or this ( gets no member initializers
        // gathered from its body.
        bool callsOtherConstructor = (_g1963._g2005(line, "this(", 0, true) > -1 || _g1963._g2005(line, "this (", 0, true) > -1);

        var className = ScopeStack.Instance._g1908();

        DeclarationLineConversion.ConvertDeclarationLine(ref line, lines, index, this, out _g2610 blockType, className, false, false, false, false, true, out templateHeader, false, out bool isPureVirtual, isStaticMember, false, out string initializer, true, out NodeInfo returnType, out bool isConstMethod, out ConvertedProperty property, out string operatorParameter);

        if (Options.Current.SeparateHeaderFiles == true)
        {
            if (templateHeader.Length > 0)
            {
                writeToSourceFile = false;
            }
            else if (Options.Current.ConvertGenericsToTemplates == true && ScopeStack.Instance.IsInsideTemplate == true)
            {
                writeToSourceFile = false;
            }
            else
            {
                writeToSourceFile = defaultWriteToSourceFile;
            }
        }

        if (_g1543._g1583(_g2684, out string replacementName))
        {
            line = _g1963._g1998(line, _g2684, replacementName, false, true);
        }

        // Static constructors are handed with the line list to a _g954 call, and the member flags
        // are cleared. No block is pushed and no definition starts, which matches the early return
        // in _g2692.
        if (isStaticMember)
        {
            _g954.Copyright_LorriVik_g1031(line, lines, index);
            _g2683 = false;
            isStaticMember = false;
            inConstructor = false;
            return;
        }

        // Initializers calling the base class need ScopeStack's _g793 to be non-empty, and other
        // calls need a known class name; either case gets a note when that is missing. The
        // initializer text is converted as a fragment, and its last parenthesised argument list is
        // reused.
        if (initializer.Length > 0)
        {
            var callsBase = false;
            var callsThis = false;
            if (_g815._g822(initializer, _g517._g520))
            {
                if (ScopeStack.Instance._g793.Length == 0)
                {
                    ConversionCommentWriter._g1742(ConversionNote.NoBaseClassDetermined);
                }
                else
                {
                    callsBase = true;
                }
            }
            else if (className.Length == 0)
            {
                ConversionCommentWriter._g1742(ConversionNote.NoCurrentClassDetermined);
            }
            else
            {
                callsThis = true;
            }

            if ((callsBase || callsThis) && initializer.IndexOf('(') > -1)
            {
                var convertedInitializer = MainPass.ConvertFragment(initializer, true, this, false);
                var closeParen = convertedInitializer.LastIndexOf(')');
                var openParen = _g304._g310(convertedInitializer, closeParen);
                if (openParen > -1)
                {
                    var arguments = _g304.Copyright_LorriVik_g306(convertedInitializer, openParen);
                    // A base call with arguments x, y and base type Shape gives Shape(x, y), with
                    // the name mapped through GetPrimitiveTypeEquivalent and dots turned into ::.
                    // A this call gives ClassName(x, y). Either way constructorInitializer becomes
                    // " : " plus that text.
                    if (callsBase)
                    {
                        initializer = TypeConversion.GetPrimitiveTypeEquivalent(ScopeStack.Instance.CurrentBaseTypeName).Replace(".", "::") + "(" + arguments + ")";
                    }
                    else if (callsThis)
                    {
                        initializer = className + "(" + arguments + ")";
                    }
                }
            }

            constructorInitializer = " : " + initializer;
        }

        if (templateHeader.Length > 0)
        {
            line = _g1963._g1998(line, _g517._g570 + " ", "", false, true);
        }

        // Member initializers from the body are appended after an existing initializer with ", ",
        // or start a new " : " list. For example " : Shape(x)" with width(0) becomes " : Shape(x),
        // width(0)".
        if (ScopeStack.Instance.ClassNestingDepth > 0 && isStaticMember == false)
        {
            int closeBraceIndex = BlockFinder._g507(lines, index);
            if (closeBraceIndex > -1 && callsOtherConstructor == false)
            {
                _g954._g1007(ref line, lines, index + 1, closeBraceIndex, out string memberInitializers);
                if (memberInitializers.Length > 0)
                {
                    if (constructorInitializer.Length > 0)
                    {
                        constructorInitializer = constructorInitializer + ", " + memberInitializers;
                    }
                    else
                    {
                        constructorInitializer = " : " + memberInitializers;
                    }
                }
            }
        }

        isMethodDefinitionStart = true;
        _g2688 = _g1963._g1974(line);

        // When the definition stays in the header, the initializer is appended to the header line.
        // When writing source, WriteMethodDefinitionHeader adds it to the definition instead.
        if (constructorInitializer.Length > 0)
        {
            if (writeToSourceFile == false)
            {
                line = line + constructorInitializer;
            }
        }

        _g2678.Push(new SwitchConversionState(blockType, _g1963._g1974(line)));

        if (Options.Current.ConvertStringFormat == true)
        {
            Copyright_LorriVik_g1426.Copyright_LorriVik_g1441(ref line, lines, index);
        }

        if (isInline == true)
        {
            line = _g1963._g1974(line) + "inline " + line.TrimStart();
        }
    }

    /// <summary>
    /// Converts an operator header. Operators are always treated as static members and open an
    /// OperatorBlock, which WriteMethodDefinitionHeader recognises so that it qualifies the
    /// _g517._g549 keyword rather than the method name.
    /// </summary>
    private void ConvertOperatorHeader(ref string line, List<string> lines, int index, bool isInline, ref bool writeToSourceFile, bool defaultWriteToSourceFile, ref bool isMethodDefinitionStart)
    {
        inOperator = true;

        _g2683 = true;

        inConstructor = false;

        isStaticMember = true;

        catchVariableCounter = 0;
        switchCounter = 0;

        currentProperty = null;

        StatementSupport.GetOriginalParamCounts(line, StatementSupport.ContainsIndexerAccess(line), out int nameIndex, out int nameEnd);
        line = _g1963._g1998(line, _g517._g533 + " ", "", false, true);

        if (ScopeStack.Instance.IsProcessed == false && _g954.Copyright_LorriVik_g976(_g2679, ref currentAccessSpecifier, _g1963._g1974(line)))
        {
            ScopeStack.Instance.MarkProcessed();
        }
        if (ScopeStack.Instance.IsProcessed == false)
        {
            ScopeStack.Instance.MarkProcessed();
        }

        DeclarationLineConversion.ConvertDeclarationLine(ref line, lines, index, this, out _g2610 blockType, ScopeStack.Instance._g1908(), true, false, false, false, true, out string templateHeader, false, out bool isPureVirtual, isStaticMember, false, out string initializer, false, out NodeInfo returnType, out bool isConstMethod, out ConvertedProperty property, out string operatorParameter);

        // The operator parameter name is kept for the body, where each occurrence is replaced by
        // _g517._g562.
        operatorInstanceName = operatorParameter;

        if (Options.Current.SeparateHeaderFiles == true)
        {
            if (Options.Current.ConvertGenericsToTemplates == true && ScopeStack.Instance.IsInsideTemplate == true)
            {
                writeToSourceFile = false;
            }
            else
            {
                writeToSourceFile = defaultWriteToSourceFile;
            }
        }

        _g2684 = StatementSupport.GetMethodName(line);

        if (returnType != null)
        {
            var returnArray = returnType._g374;
            var returnTypeName = returnType._g353;
            var returnGenerics = returnType._g354;
            if (Options.Current.UseVectorsForArrays == true && returnArray.Length > 0)
            {
                _g954._g1027(ref returnArray, ref returnTypeName, ref returnGenerics);
            }
            currentReturnType = new TypeExpressionConverter(returnTypeName, returnGenerics, returnArray);
        }
        else
        {
            currentReturnType = null;
        }

        // When ConvertDeclarationLine reported an operator parameter, the first "_g517._g364 " is
        // removed from the header.
        if (operatorInstanceName.Length > 0)
        {
            line = _g1963._g1998(line, _g517._g364 + " ", "", false, true);
        }

        isMethodDefinitionStart = true;
        _g2688 = _g1963._g1974(line);

        _g2678.Push(new SwitchConversionState(_g2610.OperatorBlock, _g1963._g1974(line)));

        if (Options.Current.ConvertStringFormat == true)
        {
            Copyright_LorriVik_g1426.Copyright_LorriVik_g1441(ref line, lines, index);
        }

        if (isInline == true)
        {
            line = _g1963._g1974(line) + "inline " + line.TrimStart();
        }
    }

    /// <summary>
    /// Replaces an auto property by inserting an ordinary property after the current line: the
    /// header, a brace, a get block returning the backing field, a set block assigning value to it,
    /// and a closing brace. The caller drops the original line. For public int Count { get; private
    /// set; } the inserted lines are the header, {, get, {, return field;, }, private set, {, field
    /// = value;, }, }.
    /// </summary>
    private void ExpandAutoProperty(ref string line, List<string> lines, ref int insertIndex, out bool handled)
    {
        var openBrace = line.IndexOf('{');
        var closeBrace = _g304._g309(line, openBrace);

        StatementSupport.HasAccessorDeclarations(line.Substring(openBrace, 1 + closeBrace - openBrace), out bool hasGetter, out bool hasSetter);

        var propertyHeader = line.Substring(0, openBrace).TrimEnd();

        // "readonly " is removed from the stored text; propertyHeader was cut before the brace
        // first and keeps it.
        line = _g1963._g1998(line, "readonly ", "", false, true);

        string propertyName = _g1530._g1537(propertyHeader, -1);
        string backingFieldName;

        // A dotted name is an explicit interface implementation. It is shortened to its last part,
        // and the access modifier is switched from _g517._g553 to _g517._g554, or _g517._g554 is
        // added when there is none.
        if (propertyName.IndexOf('.') > -1)
        {
            var shortName = _g1530.Copyright_LorriVik_g1536(propertyName, -1);
            line = _g1963._g1998(line, propertyName, shortName, false, true);
            propertyHeader = _g1963._g1998(propertyHeader, propertyName, shortName, false, true);
            propertyName = shortName;
            if (StatementSupport.HasAccessModifier(line))
            {
                line = _g1963._g1998(line, _g517._g553, _g517._g554, false, true);
                propertyHeader = _g1963._g1998(propertyHeader, _g517._g553, _g517._g554, false, true);
            }
            else
            {
                line = _g1963._g1974(line) + _g517._g554 + " " + line.TrimStart();
                propertyHeader = _g1963._g1974(propertyHeader) + _g517._g554 + " " + propertyHeader.TrimStart();
            }
        }

        // Backing field name: a replacement from _g1543 when it offers one; otherwise the prefix
        // constant plus the name. An @-prefixed name drops the @ and, when the _g1601 check
        // accepts the bare name, passes through Options.Naming._g760 first.
        if (_g1543.Copyright_LorriVik_g1586(propertyName, true, out string replacementName))
        {
            backingFieldName = replacementName;
        }
        else if (propertyName.StartsWith('@'))
        {
            if (Copyright_LorriVik_g1601.Copyright_LorriVik_g1631(propertyName.TrimStart('@')))
            {
                backingFieldName = _g2662 + Options.Naming._g760(propertyName.TrimStart('@'));
            }
            else
            {
                backingFieldName = _g2662 + propertyName.TrimStart('@');
            }
        }
        else
        {
            backingFieldName = _g2662 + propertyName;
        }

        var indent = _g1963._g1974(line);

        // When ScopeStack's _g1917 is empty, a field line from MemberRegistry.ConvertAutoProperty
        // goes first. It is told whether the property only has a getter.
        if (ScopeStack.Instance._g1917.Length == 0)
        {
            insertIndex = insertIndex + 1;
            lines.Insert(insertIndex, MemberRegistry.Instance.ConvertAutoProperty(line, hasGetter && !hasSetter));
        }

        insertIndex = insertIndex + 1;
        lines.Insert(insertIndex, propertyHeader);

        insertIndex = insertIndex + 1;
        lines.Insert(insertIndex, indent + "{");

        if (hasGetter)
        {
            // Only the exact forms "private get;" and "protected get;", with the semicolon, keep
            // their modifier on the generated accessor; private is checked first.
            var isPrivateGetter = _g1963._g2002(line, "private get;", 0, true) > -1;
            var isProtectedGetter = isPrivateGetter == false && _g1963._g2002(line, "protected get;", 0, true) > -1;

            insertIndex = insertIndex + 1;
            if (isPrivateGetter)
            {
                lines.Insert(insertIndex, indent + Formatting.Indentation + "private get");
            }
            else if (isProtectedGetter)
            {
                lines.Insert(insertIndex, indent + Formatting.Indentation + "protected get");
            }
            else
            {
                lines.Insert(insertIndex, indent + Formatting.Indentation + "get");
            }

            insertIndex = insertIndex + 1;
            lines.Insert(insertIndex, indent + Formatting.Indentation + "{");

            insertIndex = insertIndex + 1;
            lines.Insert(insertIndex, indent + Formatting.Indentation + Formatting.Indentation + "return " + backingFieldName + ";");

            insertIndex = insertIndex + 1;
            lines.Insert(insertIndex, indent + Formatting.Indentation + "}");
        }

        if (hasSetter)
        {
            // The setter mirrors the getter: an exact "private set;" or "protected set;" keeps its
            // modifier, and the body assigns value to the backing field.
            var isPrivateSetter = _g1963._g2002(line, "private set;", 0, true) > -1;
            var isProtectedSetter = isPrivateSetter == false && _g1963._g2002(line, "protected set;", 0, true) > -1;

            insertIndex = insertIndex + 1;
            if (isPrivateSetter)
            {
                lines.Insert(insertIndex, indent + Formatting.Indentation + "private set");
            }
            else if (isProtectedSetter)
            {
                lines.Insert(insertIndex, indent + Formatting.Indentation + "protected set");
            }
            else
            {
                lines.Insert(insertIndex, indent + Formatting.Indentation + "set");
            }

            insertIndex = insertIndex + 1;
            lines.Insert(insertIndex, indent + Formatting.Indentation + "{");

            insertIndex = insertIndex + 1;
            lines.Insert(insertIndex, indent + Formatting.Indentation + Formatting.Indentation + backingFieldName + " = value;");

            insertIndex = insertIndex + 1;
            lines.Insert(insertIndex, indent + Formatting.Indentation + "}");
        }

        insertIndex = insertIndex + 1;
        lines.Insert(insertIndex, indent + "}");

        // handled is set only after every insert has been made.
        handled = true;
    }

    /// <summary>
    /// Turns the line into an out-of-class definition in the source builder and makes that builder
    /// the current target. Destructors, operators, property accessors and ordinary methods are
    /// qualified differently, and default parameter values and any pure-virtual tail are removed.
    /// Preprocessor conditions, template declarations and pending comments are written before the
    /// line.
    /// </summary>
    private void WriteMethodDefinitionHeader(ref string line, StringBuilder sourceOutput, string constructorInitializer, bool isPureVirtual, string templateHeader, ref string pendingDirectives, _g1929 preprocessorState)
    {
        _g2679 = sourceOutput;

        line = line.TrimStart();

        bool isStatic = _g1963._g1979(line, 0, "static ", true, true);

        // The static test is made before _g954's call rewrites the line.
        _g954.Copyright_LorriVik_g986(ref line);

        string qualifier = ScopeStack.Instance.QualifiedScopePrefix;

        // Destructors are qualified by putting the scope prefix in front of the whole line.
        if (line.StartsWith('~'))
        {
            line = qualifier + line;
        }
        else if (_g2678.Count > 0 && _g2678.Peek().BlockState == _g2610.OperatorBlock)
        {
            line = _g1963._g1998(line, _g517._g549, qualifier + _g517._g549, false, true);
        }
        else
        {
            // Lines that do not start with the class name and '(' (so not constructors) go through
            // _g954._g995 first.
            if (_g1963._g1979(line, 0, ScopeStack.Instance._g1908() + "(", true, true) == false)
            {
                _g954._g995(ref line);
            }

            // Accessor definitions of a property get an extra qualifier: Indexer:: when the
            // property has index parameters, and otherwise the property name and ::. A static
            // property accessor gets static put back in front when the line lacks it.
            if (inProperty == true && currentProperty != null)
            {
                if (currentProperty._g2763.Length > 0)
                {
                    qualifier = qualifier + "Indexer::";
                }
                else
                {
                    qualifier = qualifier + currentProperty._name + "::";
                }

                if (isStatic == false && isStaticMember == true)
                {
                    line = "static " + line;
                }
            }

            var openParen = line.IndexOf('(');
            if (openParen > -1)
            {
                // Default parameter values are removed, since C++ allows them only on the
                // declaration that already went to the header.
                CppConversionHelpers.RemoveDefaultParameterValues(ref line, openParen);

                // The name is the identifier before '('. The loop below walks backward from just
                // before it, so inserting a prefix never shifts positions it has yet to visit.
                var methodName = _g1530._g1537(line, openParen - 1);
                // the return type precedes the class scope: a type nested in the class is qualified as the name is
                for (int index = openParen - methodName.Length - 1; index > -1; index--)
                {
                    if (_g1530._g1532(line[index]) && (index == 0 || !_g1530._g1532(line[index - 1])) && !_g1530._g1538(line, index)
                        && MemberRegistry.Instance.Copyright_LorriVik_g2051(ScopeStack.Instance._g1917 + "." + _g1530._g1539(line, index), -1) != null)
                    {
                        line = line.Insert(index, ScopeStack.Instance.QualifiedScopePrefix);
                    }
                }
                // The first occurrence of the name followed by '(' gets the qualifier. With a
                // prefix of Shape::, double Area() becomes double Shape::Area().
                line = _g1963._g1998(line, methodName + "(", qualifier + methodName + "(", false, true);

                if (constructorInitializer.Length > 0)
                {
                    _g954._g1004(ref constructorInitializer);
                    line = line + constructorInitializer;
                }

                // A pure virtual signature is cut at its last '=', so a definition ending in = 0
                // keeps only the signature.
                if (isPureVirtual == true)
                {
                    var equalsIndex = line.LastIndexOf('=');
                    if (equalsIndex > -1)
                    {
                        line = line.Substring(0, equalsIndex).TrimEnd();
                    }
                }
            }
        }

        // Conditions are switched before the template lines and the definition itself are written.
        sourceOutput.Append("\r\n");
        CppConversionHelpers.SwitchCondition(ref pendingDirectives, sourceOutput, preprocessorState);

        if (ScopeStack.Instance.CurrentTemplateDeclaration.Length > 0)
        {
            sourceOutput.Append("\r\n" + ScopeStack.Instance.CurrentTemplateDeclaration);
        }

        if (templateHeader.Length > 0)
        {
            sourceOutput.Append("\r\n" + templateHeader);
        }

        ConversionCommentWriter._g1735(sourceOutput);

        // Inside a namespace, CppConversionHelpers.CurrentTypeParameterText goes before the
        // definition line.
        if (ScopeStack.Instance.NamespaceDepth > 0)
        {
            sourceOutput.Append("\r\n" + CppConversionHelpers.CurrentTypeParameterText + line);
        }
        else
        {
            sourceOutput.Append("\r\n" + line);
        }
    }

    /// <summary>
    /// Recognises lines that are only a block keyword: accessors, add, remove, braces, else, try,
    /// catch-all, finally, do, checked, unchecked, unsafe and break. It pushes or pops _g2678 for
    /// them. stopProcessing tells _g2692 that the line is finished; otherwise a block keyword still
    /// reaches WriteLine without statement conversion.
    /// </summary>
    private void ProcessBlockKeywords(ref string line, out bool isBlockKeyword, out bool stopProcessing, bool isReprocessing, StringBuilder headerOutput, StringBuilder sourceOutput, List<string> lines, int index, ref int insertIndex, ref string trailingComment, ref bool writeToSourceFile, bool defaultWriteToSourceFile, ref bool isGetter, ref bool isSetter, ref bool isMethodDefinitionStart, ref bool methodBodyEnded, ref string pendingDirectives, _g1929 preprocessorState)
    {
        isBlockKeyword = false;
        stopProcessing = false;

        bool isAddAccessor = false;
        bool isRemoveAccessor = false;
        bool isTry = false;
        bool isCatchAll = false;
        bool isFinally = false;
        bool isElse = false;
        bool isDo = false;
        bool isChecked = false;
        bool isUnchecked = false;
        bool isUnsafe = false;
        bool isOpeningBrace = false;
        bool isClosingBrace = false;
        bool isBreak = false;
        bool isOtherKeyword = false;

        // Trailing semicolons and spaces are dropped, so get; and get are treated the same.
        var trimmedLine = line.TrimEnd(';', ' ').Trim();

        // A getter is the get keyword alone, or preceded by one of five modifier combinations
        // built from _g517 keywords. A line that contains the keyword but matches none of them is
        // not passed to GetStatementParts and so is not a block keyword.
        if (inEnum == false && trimmedLine == _g517._g539)
        {
            isGetter = true;
            isBlockKeyword = true;
        }
        else if (inEnum == false && _g1963._g2005(trimmedLine, _g517._g539, 0, true) > -1)
        {
            bool isGetterKeyword = false;

            if (trimmedLine == _g517._g553 + " " + _g517._g539)
            {
                isGetterKeyword = true;
            }
            else if (trimmedLine == _g517._g554 + " " + _g517._g539)
            {
                isGetterKeyword = true;
            }
            else if (trimmedLine == _g517._g544 + " " + _g517._g539)
            {
                isGetterKeyword = true;
            }
            else if (trimmedLine == _g517._g265 + " " + _g517._g539)
            {
                isGetterKeyword = true;
            }
            else if (trimmedLine == _g517._g265 + " " + _g517._g544 + " " + _g517._g539)
            {
                isGetterKeyword = true;
            }

            if (isGetterKeyword == true)
            {
                isGetter = true;
                isBlockKeyword = true;
            }
        }
        else if (inEnum == false && trimmedLine == _g517._g405)
        {
            // The setter test mirrors the getter test, with the same five modifier combinations.
            isSetter = true;
            isBlockKeyword = true;
        }
        else if (inEnum == false && _g1963._g2005(trimmedLine, _g517._g405, 0, true) > -1)
        {
            bool isSetterKeyword = false;

            if (trimmedLine == _g517._g553 + " " + _g517._g405)
            {
                isSetterKeyword = true;
            }
            else if (trimmedLine == _g517._g554 + " " + _g517._g405)
            {
                isSetterKeyword = true;
            }
            else if (trimmedLine == _g517._g544 + " " + _g517._g405)
            {
                isSetterKeyword = true;
            }
            else if (trimmedLine == _g517._g265 + " " + _g517._g405)
            {
                isSetterKeyword = true;
            }
            else if (trimmedLine == _g517._g265 + " " + _g517._g544 + " " + _g517._g405)
            {
                isSetterKeyword = true;
            }

            if (isSetterKeyword == true)
            {
                isSetter = true;
                isBlockKeyword = true;
            }
        }
        else if (inEnum == false && trimmedLine == "add")
        {
            isAddAccessor = true;
            isBlockKeyword = true;
        }
        else if (inEnum == false && trimmedLine == "remove")
        {
            isRemoveAccessor = true;
            isBlockKeyword = true;
        }
        else
        {
            // Every other line is split by GetStatementParts, which reports the remaining
            // keywords; inEnum is passed through.
            StatementSupport.GetStatementParts(line, inEnum, out isBlockKeyword, out isTry, out isCatchAll, out isFinally, out isElse, out isDo, out isChecked, out isUnchecked, out isUnsafe, out isOpeningBrace, out isClosingBrace, out isBreak, out isOtherKeyword);
        }

        if (isBlockKeyword)
        {
            line = line.TrimEnd();

            // Accessors get their access modifier adjusted.
            if (isGetter || isSetter)
            {
                AccessModifierConverter.AdjustAccessModifier(ref line, false);
            }

            // Accessors, add and remove open method definitions, just as method headers do, so
            // their bodies go to source.
            if (isGetter || isSetter || isAddAccessor || isRemoveAccessor)
            {
                isMethodDefinitionStart = true;
                _g2688 = _g1963._g1974(line);
            }

            // An opening brace attaches to the innermost block. A brace with no block on the stack
            // is treated as belonging to an unknown block.
            if (isOpeningBrace)
            {
                SwitchConversionState currentBlock;
                if (_g2678.Count > 0)
                {
                    currentBlock = _g2678.Peek();
                }
                else
                {
                    currentBlock = new SwitchConversionState(_g2610.UnknownBlock, "");
                }
                if (_g2678.Count > 0 && currentBlock.BraceState != BraceState.WaitingForClosingBrace)
                {
                    // The braces of fixed, checked and unchecked blocks are swallowed: the block
                    // starts waiting for its closing brace, and PopBlock later drops that brace
                    // too.
                    if (currentBlock.BlockState == _g2610.FixedBlock || currentBlock.BlockState == _g2610.CheckedBlock || currentBlock.BlockState == _g2610.UncheckedBlock)
                    {
                        currentBlock.BeginWaitingForClosingBrace();

                        stopProcessing = true;
                        return;
                    }
                }

                // A using block that is not yet waiting swallows its opening brace the same way.
                if (_g2678.Count > 0 && currentBlock.BraceState != BraceState.WaitingForClosingBrace && currentBlock.BlockState == _g2610.UsingBlock)
                {
                    currentBlock.BeginWaitingForClosingBrace();

                    stopProcessing = true;
                    return;
                }

                // A brace that no header is waiting for opens an UnknownBlock that is already
                // waiting for its closing brace. Otherwise the header's block starts waiting.
                if (_g2678.Count == 0 || currentBlock.BraceState != BraceState.WaitingForOpeningBrace)
                {
                    _g2678.Push(new SwitchConversionState(_g2610.UnknownBlock, BraceState.WaitingForClosingBrace, _g1963._g1974(line)));
                }
                else
                {
                    currentBlock.BeginWaitingForClosingBrace();

                    // Opening a class or struct inserts the members that MemberRegistry has
                    // pending for the type right after the brace, followed by a blank line, and
                    // then clears the pending list through _g2953.
                    if (currentBlock.BlockState == _g2610.ClassBlock || currentBlock.BlockState == _g2610.StructBlock)
                    {
                        var classInfo = MemberRegistry.Instance.CurrentType;
                        if (classInfo != null)
                        {
                            var pendingMembers = classInfo._g2952;
                            if (pendingMembers != null && pendingMembers.Count > 0)
                            {
                                foreach (var member in pendingMembers)
                                {
                                    insertIndex = insertIndex + 1;
                                    lines.Insert(insertIndex, member);
                                }

                                insertIndex = insertIndex + 1;
                                lines.Insert(insertIndex, "");

                                classInfo._g2953();
                            }
                        }
                    }
                }
            }
            else if (isClosingBrace)
            {
                if (_g2678.Count > 0)
                {
                    // PopBlock requires the block to be waiting for its closing brace. When it is
                    // not, the entry is still removed, but null comes back and every end flag is
                    // false.
                    var poppedBlock = PopBlock(lines, index, true, out bool classEnded, out bool structEnded, out bool memberEnded, out bool getterEnded, out bool setterEnded, out bool enumEnded, out bool interfaceEnded, out bool namespaceEnded, out methodBodyEnded, out bool keepBrace);
                    // At the end of a class or struct whose scope is not yet processed, _g954's
                    // type-level writer runs with one indentation level more than the brace.
                    if ((classEnded || structEnded) && ScopeStack.Instance.IsProcessed == false && _g954.Copyright_LorriVik_g976(_g2679, ref currentAccessSpecifier, _g1963._g1974(line) + Formatting.Indentation))
                    {
                        ScopeStack.Instance.MarkProcessed();
                    }
                    // A struct that declares constructors but no default constructor gets one.
                    // Readonly instance fields are initialised with the values _g954 gives for
                    // their types, and fields whose value is _g517._g548 are left out under smart
                    // pointers. With fields x and y whose default is 0, this writes Point() :
                    // x(0), y(0) followed by empty braces; with no fields left it writes Point() =
                    // default;.
                    if (structEnded)
                    {
                        var structInfo = MemberRegistry.Instance.CurrentType;
                        if (structInfo != null)
                        {
                            if (structInfo.HasConstructor == true && structInfo.HasDefaultConstructor == false)
                            {
                                var fields = MemberRegistry.Instance.ReadOnlyInstanceFields;
                                string memberInitializers = "";
                                foreach (var field in fields)
                                {
                                    var defaultValue = _g954.Copyright_LorriVik_g1026(field.VariableType._g353, field.VariableType.Copyright_LorriVik_g691, false);
                                    if (!(defaultValue == _g517._g548 && Options.Current.UseSmartPointers == true))
                                    {
                                        if (memberInitializers.Length > 0)
                                        {
                                            memberInitializers = memberInitializers + ", ";
                                        }

                                        memberInitializers = memberInitializers + field._name + "(" + defaultValue + ")";
                                    }
                                }

                                if (memberInitializers.Length > 0)
                                {
                                    _g2679.Append("\r\n\r\n" + _g1963._g1974(line) + Formatting.Indentation + ScopeStack.Instance._g1908() + "() : " + memberInitializers + "\r\n" + _g1963._g1974(line) + "{\r\n" + _g1963._g1974(line) + "}");
                                }
                                else
                                {
                                    _g2679.Append("\r\n\r\n" + _g1963._g1974(line) + Formatting.Indentation + ScopeStack.Instance._g1908() + "() = default;");
                                }
                            }
                        }
                    }

                    // The end of a member resets member state, and with separate header files the
                    // write target goes back to the default or stays on the header inside a
                    // template.
                    if (memberEnded)
                    {
                        ResetMemberState();

                        if (Options.Current.SeparateHeaderFiles)
                        {
                            if (Options.Current.ConvertGenericsToTemplates && ScopeStack.Instance.IsInsideTemplate)
                            {
                                writeToSourceFile = false;
                            }
                            else
                            {
                                writeToSourceFile = defaultWriteToSourceFile;
                            }
                        }
                    }
                    else if (getterEnded)
                    {
                        Copyright_LorriVik_g2686 = false;
                    }
                    else if (setterEnded)
                    {
                        inSetter = false;
                    }
                    else if (classEnded || structEnded || enumEnded || interfaceEnded)
                    {
                        line = line + ";";

                        if (enumEnded == true)
                        {
                            inEnum = false;
                            _g2685 = "";
                        }
                    }

                    // With smart pointers, a class with a base type that is not a std type gets
                    // extra text written by _g954._g1037 when _g475 is false or the program has
                    // top-level statements.
                    if (classEnded == true)
                    {
                        if (Options.Current.UseSmartPointers == true && ScopeStack.Instance.CurrentBaseTypeName.Length > 0 && ScopeStack.Instance.IsStdBaseType == false)
                        {
                            if (ConversionSettings._g475 == false || MainPass.HasTopLevelStatements == true)
                            {
                                IncludeTracker._g433();

                                var baseClassName = ScopeStack.Instance.CurrentBaseTypeName;

                                _g2727.Copyright_LorriVik_g2731(ref baseClassName);
                                _g954._g1037(_g1963._g1974(line), _g2679, ScopeStack.Instance._g1908(), baseClassName, lines, index);
                            }
                        }
                    }

                    if (classEnded || structEnded || interfaceEnded)
                    {
                        currentAccessSpecifier = "";
                    }

                    if (classEnded || structEnded)
                    {
                        Copyright_LorriVik_g851._g102();
                    }
                    else if (interfaceEnded)
                    {
                        ScopeStack.Instance._g1903();
                    }
                    else if (namespaceEnded && ScopeStack.Instance.NamespaceDepth > 0)
                    {
                        if (writeToSourceFile)
                        {
                            sourceOutput.Append("\r\n" + line);
                        }

                        ScopeStack.Instance.Copyright_LorriVik_g1906();

                        if (ScopeStack.Instance.NamespaceDepth > 0)
                        {
                            currentNamespace = ScopeStack.Instance._g1913();
                        }
                        else
                        {
                            currentNamespace = "";
                        }
                    }

                    if (isReprocessing == false)
                    {
                        ConversionCommentWriter._g1735(_g2679);
                    }

                    // Declarations pending at the depth of the popped block are written before the
                    // brace itself.
                    MemberRegistry.Instance.WriteDeclarations(_g2678.Count + 1, _g2679);

                    // The popped block writes the brace line, dropping it when keepBrace is false.
                    if (poppedBlock != null)
                    {
                        poppedBlock.AppendHeader(line, keepBrace, _g2679, ref trailingComment);
                    }

                    // The end of a class or struct pops its type scope and decides the write
                    // target again.
                    if (classEnded || structEnded)
                    {
                        ScopeStack.Instance._g1903();

                        if (Options.Current.ConvertGenericsToTemplates)
                        {
                            if (ScopeStack.Instance.IsInsideTemplate)
                            {
                                writeToSourceFile = false;
                            }
                            else
                            {
                                writeToSourceFile = defaultWriteToSourceFile;
                            }
                        }
                    }

                    // The end of a method or accessor body while writing source switches output
                    // back to the header builder. Pending conditions are restored there and closed
                    // in the source builder.
                    if (writeToSourceFile == true && isReprocessing == false)
                    {
                        if (methodBodyEnded)
                        {
                            _g2679 = headerOutput;

                            CppConversionHelpers.RestoreCondition(ref pendingDirectives, headerOutput, preprocessorState);
                            CppConversionHelpers.AppendConditionEnd(sourceOutput, preprocessorState);
                        }
                    }

                    stopProcessing = true;
                    return;
                }

                // A closing brace with no open block only writes pending declarations and then
                // continues to WriteLine like other lines.
                MemberRegistry.Instance.WriteDeclarations(_g2678.Count + 1, _g2679);
                return;
            }
            else
            {
                // Stack.ToArray lists the innermost block first, so the loop finds the nearest
                // block of a known kind. A break inside a string switch is dropped, because that
                // switch is rewritten without breaks.
                if (isBreak && _g2678.Count > 0)
                {
                    SwitchConversionState firstKnownBlock = null;
                    var blocks = _g2678.ToArray();
                    for (int k = 0; k < blocks.Length; k++)
                    {
                        if (blocks[k].BlockState != _g2610.UnknownBlock)
                        {
                            firstKnownBlock = blocks[k];
                            break;
                        }
                    }
                    if (firstKnownBlock != null && firstKnownBlock.IsSwitchOnString)
                    {
                        stopProcessing = true;
                        return;
                    }
                }

                if (isElse)
                {
                    _g2678.Push(new SwitchConversionState(_g2610.ElseBlock, _g1963._g1974(line)));
                }
                else if (isTry)
                {
                    _g2683 = true;

                    _g2678.Push(new SwitchConversionState(_g2610.TryBlock, _g1963._g1974(line)));
                }
                else if (isCatchAll)
                {
                    // A catch with no type becomes catch (...).
                    line = line + "(...)";

                    _g2678.Push(new SwitchConversionState(_g2610.CatchBlock, _g1963._g1974(line)));
                }
                else if (isFinally)
                {
                    _g2678.Push(new SwitchConversionState(_g2610.FinallyBlock, _g1963._g1974(line)));
                }
                else if (isGetter)
                {
                    _g2683 = true;

                    Copyright_LorriVik_g2686 = true;
                    inSetter = false;

                    _g2678.Push(new SwitchConversionState(_g2610.GetBlock, _g1963._g1974(line)));

                    if (currentProperty != null)
                    {
                        if (currentProperty._g2760.Length > 0)
                        {
                            Copyright_LorriVik_g2121._g2163(currentProperty._g2760, out string propertyType, out string propertyGenerics, out string propertyArray);

                            var accessSpecifier = _g954._g1000(line);
                            if (accessSpecifier.Length == 0)
                            {
                                accessSpecifier = currentAccessSpecifier;
                            }

                            if (propertyArray.Length > 0)
                            {
                                var arrayType = _g954._g1003(propertyType, propertyArray, propertyGenerics, currentProperty.Copyright_LorriVik_g2761);
                                line = _g1963._g1974(line) + (accessSpecifier.Length == 0 ? "" : accessSpecifier + " ") + (IsVirtualAccessor() ? _g517._g570 + " " : "") + arrayType + _g954._g998("*") + _g517._g539 + "(" + currentProperty._g2763 + ")";
                            }
                            else
                            {
                                line = _g1963._g1974(line) + (accessSpecifier.Length == 0 ? "" : accessSpecifier + " ") + (IsVirtualAccessor() ? _g517._g570 + " " : "") + currentProperty._g2760.Replace(".", "::") + _g954._g998(currentProperty.Copyright_LorriVik_g2761) + _g517._g539 + "(" + currentProperty._g2763 + ")";
                            }

                            if (currentProperty._g2765)
                            {
                                line = line + " " + _g517._g535;
                            }

                            if (currentProperty._g2764)
                            {
                                line = line + " " + _g517.Copyright_LorriVik_g551;
                            }
                        }
                    }
                }
                else if (isSetter)
                {
                    _g2683 = true;

                    Copyright_LorriVik_g2686 = false;
                    inSetter = true;

                    _g2678.Push(new SwitchConversionState(_g2610.SetBlock, _g1963._g1974(line)));

                    if (currentProperty != null)
                    {
                        if (currentProperty._g2760.Length > 0)
                        {
                            Copyright_LorriVik_g2121._g2163(currentProperty._g2760, out string propertyType, out string propertyGenerics, out string propertyArray);
                            Copyright_LorriVik_g2121._g2163(currentProperty._g2759, out string originalType, out string originalGenerics, out string originalArray);

                            string parameterList;
                            if (propertyArray.Length > 0)
                            {
                                var arrayType = _g954._g1003(propertyType, propertyArray, propertyGenerics, currentProperty.Copyright_LorriVik_g2761);
                                parameterList = (currentProperty._g2763.Length == 0 ? "" : currentProperty._g2763 + ", ") + arrayType + _g954._g998("*") + _g517._g568;
                            }
                            else
                            {
                                var isWString = currentProperty._g2760 == "std::wstring";
                                var isObjectType = isWString == false && _g954._g1059(propertyType, propertyGenerics.Length > 0);

                                _g954.Copyright_LorriVik_g1016(propertyType, isWString, isObjectType, false, false, true, false, out bool passAsConst, out bool passByReference);

                                parameterList = (currentProperty._g2763.Length == 0 ? "" : currentProperty._g2763 + ", ") + (passAsConst ? "const " : "") + currentProperty._g2760.Replace(".", "::") + _g954._g998(passByReference ? "&" : currentProperty.Copyright_LorriVik_g2761) + _g517._g568;
                            }

                            var accessSpecifier = _g954._g1000(line);
                            if (accessSpecifier.Length == 0)
                            {
                                accessSpecifier = currentAccessSpecifier;
                            }

                            line = _g1963._g1974(line) + (accessSpecifier.Length == 0 ? "" : accessSpecifier + " ") + (IsVirtualAccessor() ? _g517._g570 + " " : "") + _g517.Copyright_LorriVik_g571 + " " + _g517._g405 + "(" + parameterList + ")";

                            if (currentProperty._g2765)
                            {
                                line = line + " " + _g517._g535;
                            }

                            if (currentProperty._g2764)
                            {
                                line = line + " " + _g517.Copyright_LorriVik_g551;
                            }

                            // The value parameter is registered as a local variable at the current
                            // depth, so body references to it are converted with its type.
                            MemberRegistry.Instance.AddLocalVariable(_g517._g568, propertyType, false, _g2678.Count, false, propertyGenerics, propertyArray, false, false, false, false, originalType, false, false);
                        }
                    }
                }
                else if (isDo)
                {
                    _g2683 = true;

                    BlockFinder.Copyright_LorriVik_g516(lines, index);

                    _g2678.Push(new SwitchConversionState(_g2610.DoWhileBlock, _g1963._g1974(line)));
                }
                else if (isChecked)
                {
                    _g2683 = true;

                    _g2678.Push(new SwitchConversionState(_g2610.CheckedBlock, _g1963._g1974(line)));

                    line = _g330.Copyright_LorriVik_g341(line);
                }
                else if (isUnchecked)
                {
                    _g2683 = true;

                    _g2678.Push(new SwitchConversionState(_g2610.UncheckedBlock, _g1963._g1974(line)));

                    line = _g330.Copyright_LorriVik_g341(line);
                }
                else if (isUnsafe)
                {
                    _g2683 = true;

                    ConversionCommentWriter._g1742(ConversionNote.CSharpUnsafeCode);

                    BlockFinder._g504(ref line, lines, index);
                }
            }
        }
    }

    /// <summary>
    /// Accessors are marked with _g517._g570 only for instance properties with either of the two
    /// property flags that this method tests.
    /// </summary>
    private bool IsVirtualAccessor()
    {
        if (isStaticMember || currentProperty == null)
        {
            return false;
        }
        return currentProperty.Copyright_LorriVik_g2766 || currentProperty._g2764;
    }

    /// <summary>
    /// Turns generic parameters into a template header. The text must start with '&lt;', because
    /// the first character is skipped; whatever follows the matching '&gt;' is kept. Variance
    /// keywords are removed with a note, so "&lt;out T, U&gt; where T : class" becomes
    /// "template&lt;typename T, typename U&gt; where T : class". Without a matching '&gt;' the text
    /// is returned unchanged.
    /// </summary>
    private string ConvertGenericParameters(string genericText)
    {
        int closeIndex = _g304._g327(genericText, 0);
        if (closeIndex == -1)
        {
            return genericText;
        }

        string remainder;
        if (genericText.Length > closeIndex + 1)
        {
            remainder = genericText.Substring(closeIndex + 1);
        }
        else
        {
            remainder = "";
        }

        string typeParameters = "";
        var parameters = _g1963._g1999(genericText.Substring(1, closeIndex - 1), ',', false);
        for (int k = 0; k < parameters.Count; k++)
        {
            parameters[k] = parameters[k].Trim();

            if (_g815._g822(parameters[k], "out ") || _g815._g822(parameters[k], "in "))
            {
                ConversionCommentWriter._g1742(ConversionNote.GenericCovarianceContravariance);

                int spaceIndex = parameters[k].IndexOf(' ');
                parameters[k] = parameters[k].Substring(spaceIndex + 1);
            }

            if (k > 0)
            {
                typeParameters = typeParameters + ", ";
            }
            typeParameters = typeParameters + "typename " + parameters[k].Trim();
        }

        return "template<" + typeParameters + ">" + remainder;
    }

    /// <summary>
    /// Before return, the _g517._g563 keyword and loop exits, pending local declarations are
    /// written at the right depth. The returned or thrown expression is passed along, and the third
    /// flag is true unless the conversion is nested.
    /// </summary>
    private void TrackReturnStatement(string line)
    {
        var statement = line.TrimStart().TrimEnd(';', ' ');

        if (statement == "return")
        {
            MemberRegistry.Instance.WriteLocalDeclarations(_g2678.Count, _g2679, (MainPass.IsNestedConversion == false), "", false);
        }
        else if (_g1963._g1979(statement, 0, "return", false, true))
        {
            var returnValue = statement.Substring("return".Length).TrimStart();
            MemberRegistry.Instance.WriteLocalDeclarations(_g2678.Count, _g2679, MainPass.IsNestedConversion == false, returnValue, false);
        }
        else if (statement == _g517._g563)
        {
            MemberRegistry.Instance.WriteLocalDeclarations(_g2678.Count, _g2679, MainPass.IsNestedConversion == false, "", false);
        }
        else if (_g1963._g1979(statement, 0, _g517._g563, false, true))
        {
            var thrownValue = statement.Substring(_g517._g563.Length).TrimStart();
            MemberRegistry.Instance.WriteLocalDeclarations(_g2678.Count, _g2679, MainPass.IsNestedConversion == false, thrownValue, false);
        }
        else if (statement == _g517.Copyright_LorriVik_g521 || statement == _g517.Copyright_LorriVik_g526)
        {
            var blocks = _g2678.ToArray();
            for (int depth = 0; depth < blocks.Length; depth++)
            {
                if (blocks[depth].BlockState == _g2610.DoWhileBlock || blocks[depth].BlockState == _g2610.ForBlock || blocks[depth].BlockState == _g2610.ForEachBlock || blocks[depth].BlockState == _g2610.WhileBlock)
                {
                    var loopDepth = _g2678.Count - depth;

                    MemberRegistry.Instance.WriteLocalDeclarations(loopDepth, _g2679, false, "", true);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Rewrites a catch header into a C++ catch by reference. A type-only clause gets the variable
    /// name e plus catchVariableCounter. A named variable keeps its name and is registered one
    /// level deeper, because the CatchBlock is pushed after this call. A when filter or an if-like
    /// condition on the next line is joined onto the header with a note, and that line becomes
    /// "ignore".
    /// </summary>
    private void ConvertCatchHeader(ref string line, List<string> lines, int index)
    {
        int openParen = line.IndexOf('(');
        if (openParen > -1)
        {
            var exceptionDeclaration = _g304.Copyright_LorriVik_g306(line, openParen);

            int spaceIndex = exceptionDeclaration.LastIndexOf(' ');

            if (spaceIndex == -1)
            {
                catchVariableCounter = catchVariableCounter + 1;

                Copyright_LorriVik_g2121._g2163(exceptionDeclaration, out string typeName, out string typeGenerics, out string typeArray);

                var cppType = TypeConversion.GetPrimitiveTypeEquivalent(typeName);

                // For example, a clause naming only a type becomes _g517._g525, the converted type
                // and _g954's reference text, followed by e1 for the first such clause in the
                // member.
                var newDeclaration = _g517._g525 + " " + cppType + typeGenerics + typeArray + _g954._g998("&") + "e" + catchVariableCounter.ToString();

                line = _g815._g820(line, openParen + 1, exceptionDeclaration.Length, newDeclaration);

                Copyright_LorriVik_g386._g392(ref line, cppType, IncludeTracker, "");
            }
            else
            {
                var declaredType = exceptionDeclaration.Substring(0, spaceIndex).TrimEnd();

                Copyright_LorriVik_g2121._g2163(declaredType, out string typeName, out string typeGenerics, out string typeArray);

                var cppType = TypeConversion.GetPrimitiveTypeEquivalent(typeName);

                var typePrefix = _g517._g525 + " " + cppType + typeGenerics + typeArray + _g954._g998("&");

                var variableName = exceptionDeclaration.Substring(spaceIndex + 1);

                line = _g1963.Copyright_LorriVik_g1996(line, declaredType + " " + variableName, typePrefix + variableName, false, true);

                Copyright_LorriVik_g386._g392(ref line, cppType, IncludeTracker, "");

                MemberRegistry.Instance.AddLocalVariable(variableName, cppType, false, _g2678.Count + 1, false, typeGenerics, typeArray, true, false, false, false, typeName, false, false);

                var nextLineIndex = Copyright_LorriVik_g2121.Copyright_LorriVik_g2176(lines, index + 1, true);
                if (nextLineIndex > -1)
                {
                    var nextLine = lines[nextLineIndex].Trim();

                    if (_g1963._g1979(nextLine, 0, "when (", true, true) || _g1963._g1979(nextLine, 0, "when(", true, true))
                    {
                        line = line + " " + nextLine;

                        lines[nextLineIndex] = "ignore";

                        ConversionCommentWriter._g1742(ConversionNote.CatchFilter);
                    }
                    else if (Copyright_LorriVik_g1311.Copyright_LorriVik_g1326(nextLine))
                    {
                        line = line + " " + nextLine;

                        lines[nextLineIndex] = "ignore";

                        ConversionCommentWriter._g1742(ConversionNote.CatchFilter);
                    }
                }
            }
        }

        // Every dot on the finished header, filter text included, becomes ::.
        line = line.Replace(".", "::");
    }

    /// <summary>
    /// Rewrites the unsigned right shift &gt;&gt;&gt;. The left operand is cast to an unsigned type
    /// chosen from its inferred type, one '&gt;' is removed, and the result is cast back. With int
    /// x, x &gt;&gt;&gt; 2 becomes static_cast&lt;int&gt;(static_cast&lt;U&gt;(x) &gt;&gt; 2),
    /// where U is the unsigned type named in the switch. The three edits go from right to left, so
    /// the positions computed earlier stay valid.
    /// </summary>
    private void ConvertUnsignedRightShift(ref string line)
    {
        var shiftIndex = -1;
        while ((shiftIndex = _g1963._g2002(line, ">>>", shiftIndex + 1, true)) > -1)
        {
            if (AppCore.CancelRequested)
            {
                return;
            }

            // Matches for which _g304._g328 finds an opening position are skipped and left as they
            // are.
            var genericStart = _g304._g328(line, shiftIndex + 2);
            if (genericStart <= -1)
            {
                string leftOperand = Copyright_LorriVik_g2121._g2184(line, shiftIndex, OperandBoundary.None).Trim();

                var operandType = _g2357._g2063(leftOperand, false);
                var leftIndex = _g815.Copyright_LorriVik_g831(line, leftOperand, shiftIndex);

                string unsignedOperand;
                string resultCast;

                switch (operandType)
                {
                    case "short":
                        resultCast = "static_cast<short>";
                        unsignedOperand = "static_cast<TangibleCoreTempUnsignedShort>(" + leftOperand + ")";
                        break;
                    case "TangibleCoreTempLong":
                        resultCast = "static_cast<TangibleCoreTempLong>";
                        unsignedOperand = "static_cast<TangibleCoreTempUnsignedLong>(" + leftOperand + ")";
                        break;
                    default:
                        resultCast = "static_cast<int>";
                        unsignedOperand = "static_cast<TangibleCoreTempUnsignedInt>(" + leftOperand + ")";
                        break;
                }

                var rightOperand = Copyright_LorriVik_g2121._g2185(line, shiftIndex + 2, OperandBoundary.None);

                if (rightOperand.Length > 0)
                {
                    var rightEnd = _g815.Copyright_LorriVik_g826(line, rightOperand, shiftIndex + 2) + rightOperand.Length;

                    line = line.Insert(rightEnd, ")");

                    line = line.Remove(shiftIndex, 1);

                    line = _g815._g820(line, leftIndex, leftOperand.Length, resultCast + "(" + unsignedOperand);
                }
            }
        }
    }

    /// <summary>
    /// Adds a single note for the first await that StatementSupport.AwaitCallIsGood accepts; only
    /// body lines are checked.
    /// </summary>
    private void CheckAwait(ref string line, LineType lineType)
    {
        if (lineType != LineType.MethodLogic)
        {
            return;
        }

        var awaitIndex = -1;
        while ((awaitIndex = _g1963._g2005(line, "await", awaitIndex + 1, true)) > -1)
        {
            if (StatementSupport.AwaitCallIsGood(line, awaitIndex))
            {
                ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToAwait);
                break;
            }
        }
    }

    /// <summary>
    /// Gives an implicitly typed array an element type. "new [" is first closed up to "new[", and
    /// for each occurrence followed by ] and { the first element's type is inferred. The type is
    /// inserted after the keyword, so new[] { 1, 2 } becomes new int[] { 1, 2 } when the inference
    /// gives int.
    /// </summary>
    private void AddImplicitArrayElementType(ref string line)
    {
        line = _g1963._g1998(line, Copyright_LorriVik_g1601._g1638 + " [", Copyright_LorriVik_g1601._g1638 + "[", true, true);

        var newIndex = -1;
        while ((newIndex = _g1963._g2005(line, Copyright_LorriVik_g1601._g1638 + "[", newIndex + 1, true)) > -1)
        {
            if (AppCore.CancelRequested)
            {
                return;
            }

            var closeBracket = _g304._g325(line, newIndex + _g517.Copyright_LorriVik_g546.Length);
            if (closeBracket != -1 && _g1963._g2018(line, closeBracket + 1) == '{')
            {
                var braceIndex = _g1963._g2002(line, '{', closeBracket);
                var position = braceIndex + 1;

                // Leading nested braces are stepped over, so the elements come from the innermost
                // opening brace of the first element.
                while (position < line.Length)
                {
                    if (char.IsWhiteSpace(line[position]) == false)
                    {
                        if (line[position] != '{')
                        {
                            break;
                        }
                        else
                        {
                            braceIndex = position;
                        }
                    }

                    position = position + 1;
                }

                var elements = _g304.Copyright_LorriVik_g306(line, braceIndex);

                if (elements.Length > 0)
                {
                    string elementType;

                    if (_g2357._g133(_g1963._g1999(elements, ',', false)[0].Trim(), out elementType, out string elementGenerics, out string elementArray, false, false) == false)
                    {
                        // When inference fails and the array is the argument of a generic call
                        // whose name _g2121 accepts, the call's type argument is used; with no
                        // type at all, Object is used.
                        if (_g815._g824(_g815._g819(line.Substring(0, newIndex)), ">("))
                        {
                            var gtIndex = line.LastIndexOf('>', newIndex);
                            var ltIndex = _g304._g310(line, gtIndex);

                            if (ltIndex > -1)
                            {
                                string calledName = _g1530._g1537(line, ltIndex - 1);

                                if (Copyright_LorriVik_g2121.Copyright_LorriVik_g2146(calledName) || Copyright_LorriVik_g2121._g2149(calledName))
                                {
                                    elementType = _g304.Copyright_LorriVik_g306(line, ltIndex, gtIndex);
                                }
                            }
                        }

                        if (elementType.Length == 0)
                        {
                            elementType = "Object";
                        }
                    }

                    if (elementType.Length > 0)
                    {
                        line = line.Insert(newIndex + _g517.Copyright_LorriVik_g546.Length, " " + elementType + elementGenerics + elementArray);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Converts out-variable declarations in call arguments. An argument of the keyword, a type and
    /// a name becomes just the name, and "Type name;" is converted as a fragment and inserted
    /// before the statement through _g2121._g2204. An argument of only the keyword and a name loses
    /// the keyword. Parentheses followed by =&gt; are left alone, and the scan stops there.
    /// </summary>
    private void ConvertOutDeclarations(ref string line, List<string> lines, int index)
    {
        int openParen = -1;
        while ((openParen = _g1963._g2002(line, '(', openParen + 1)) > -1)
        {
            if (AppCore.CancelRequested)
            {
                return;
            }

            int closeParen = _g304._g309(line, openParen);
            if (closeParen == -1)
            {
                return;
            }

            if (closeParen + 1 < line.Length)
            {
                if (_g1963._g1979(line, closeParen + 1, "=>", true, true))
                {
                    return;
                }
            }

            var argumentText = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
            if (argumentText.Length > 0)
            {
                var changed = false;
                var newArguments = "";
                var arguments = _g1963._g1999(argumentText, ',', false);
                for (int k = 0; k < arguments.Count; k++)
                {
                    if (k > 0)
                    {
                        newArguments = newArguments + ", ";
                    }

                    var argument = arguments[k].Trim();

                    if ((_g815._g822(argument, _g517.Copyright_LorriVik_g556 + " ") || _g815._g822(argument, _g517._g550 + " ")) && _g1963._g1999(argument, ' ', false).Count == 2)
                    {
                        changed = true;
                        argument = argument.Substring(argument.IndexOf(' ') + 1).Trim();
                    }

                    if (_g815._g822(argument, _g517._g550 + " "))
                    {
                        var parts = _g1963._g1999(argument, ' ', false);
                        if (parts.Count == 3)
                        {
                            changed = true;

                            var variableType = parts[1].Trim();
                            var variableName = parts[2].Trim();
                            var outArgument = variableName;

                            newArguments = newArguments + outArgument;

                            int depth;
                            // A variable declared in a block statement header belongs to the
                            // enclosing scope, so it is registered one level shallower than the
                            // block the header opened.
                            if (StatementSupport.IsBlockStatementHeader(line))
                            {
                                depth = _g2678.Count - 1;
                            }
                            else
                            {
                                depth = _g2678.Count;
                            }

                            var declaration = variableType + " " + variableName + ";";
                            declaration = MainPass.ConvertFragment(declaration, true, null, false);

                            MemberRegistry.Instance.AddLocalVariable(variableName, variableType, false, depth, false, "", "", false, false, false, false, variableType, false, false);

                            var blockKind = Copyright_LorriVik_g2121._g2203(line);
                            Copyright_LorriVik_g2121._g2204(ref line, blockKind, _g2679, declaration, lines, index, out bool declarationInserted, this, "", "");
                            // Inserting the declaration may change the line, so the parentheses
                            // are found again before the argument list is rebuilt.
                            openParen = line.LastIndexOf('(', openParen);
                            closeParen = _g304._g309(line, openParen);
                        }
                        else
                        {
                            newArguments = newArguments + argument;
                        }
                    }
                    else
                    {
                        newArguments = newArguments + argument;
                    }
                }

                if (changed == true)
                {
                    line = _g815._g820(line, openParen + 1, closeParen - openParen - 1, newArguments);
                }
            }
        }
    }

    /// <summary>
    /// Writes one line of enum members directly to _g2679 and reports it handled, so the caller
    /// writes nothing more. Members are split on commas. Each keeps its comma except the last part
    /// of the line, so "Red, Green," writes Red, and Green, (the empty final part is skipped), and
    /// "Blue" writes Blue. Blank, { and } lines are left for the normal path.
    /// </summary>
    private void ConvertEnumMembers(string line, ref string trailingComment, ref bool hasAttribute, ref string attributeText, out bool handled)
    {
        handled = false;

        if (string.IsNullOrWhiteSpace(line) == false && line.Trim() != "{" && line.Trim() != "}")
        {
            var indent = _g1963._g1974(line);

            // An attribute left on the line gets a note and is cleared here, so WriteLine does not
            // report it again.
            if (hasAttribute)
            {
                ConversionCommentWriter._g1743(_g2679, ConversionNote.NoEquivalentToAttributes);
                hasAttribute = false;
                attributeText = "";
            }

            CSharpToCPlusHelpers.RemoveCheckedExpressions(ref line, out bool declarationHandled);

            var members = _g1963._g1999(line, ',', false);

            for (int k = 0; k < members.Count; k++)
            {
                var member = members[k].Trim();

                if (member.Length != 0)
                {
                    string memberAttribute;
                    if (member.StartsWith('['))
                    {
                        AttributeSimplifier.Simplify(ref member, out memberAttribute);
                    }
                    else
                    {
                        memberAttribute = "";
                    }

                    var memberName = _g1530._g1539(member, 0);

                    if (_g1543._g1593(memberName, out string replacementName))
                    {
                        member = _g1963._g1998(member, memberName, replacementName, false, true);
                    }

                    // Members with an explicit value get their casts and type names converted.
                    if (member.IndexOf('=') > -1)
                    {
                        ConvertCStyleCasts(ref member);
                        _g954._g1004(ref member);
                        _g2727.Copyright_LorriVik_g2731(ref member);
                    }

                    // With a naming convention other than None, references inside the member are
                    // converted so that renamed fields and properties match.
                    if (_g1543._g1577 != NamingConvention.None)
                    {
                        int unusedIndex = -1;
                        MemberRegistry.Instance.ConvertQualifiedFieldReferences(ref member, "", false, null, -1, ref unusedIndex, this);
                        MemberRegistry.Instance.ConvertPropertyFieldReferences(ref member, this);
                    }

                    if (memberAttribute.Length > 0)
                    {
                        ConversionCommentWriter._g1743(_g2679, ConversionNote.NoEquivalentToAttributes);
                    }
                    if (k < members.Count - 1)
                    {
                        _g2679.Append("\r\n" + indent + member + ",");
                    }
                    else
                    {
                        _g2679.Append("\r\n" + indent + member);
                    }
                }
            }

            // The trailing comment is written here and cleared, because the line never reaches
            // WriteLine.
            if (trailingComment.Length > 0)
            {
                _g2679.Append(" " + _g330._g332 + trailingComment);
                trailingComment = "";
            }

            handled = true;
        }
    }

    /// <summary>
    /// Replaces a using statement by declarations. The result starts with an opening brace that
    /// stands in for the block's own brace, which is marked "ignore". Each resource becomes a
    /// declaration converted as a fragment and indented one more level. With using (var a = Open(),
    /// b = Open2()), the second resource reuses var and gives var b = Open2();. A bare name adds
    /// nothing, and a new expression gets a generated variable.
    /// </summary>
    private void ConvertUsingBlock(string line, int openBraceIndex, List<string> lines, out string declarations, out string disposals)
    {
        declarations = "";
        disposals = "";

        int openParen = line.IndexOf('(');
        if (openParen == -1)
        {
            return;
        }

        var indent = _g1963._g1974(line);

        ConversionCommentWriter._g1742(ConversionNote.UsingBlockReplaced);

        declarations = "\r\n" + indent + "{";

        lines[openBraceIndex] = "ignore";

        var resourceText = _g304.Copyright_LorriVik_g306(line, openParen);
        if (resourceText.Length == 0)
        {
            return;
        }

        var resources = _g1963._g1999(resourceText, ',', false);

        var previousType = "";

        for (int k = 0; k < resources.Count; k++)
        {
            var resource = resources[k].Trim();

            string resourceName;
            var firstWord = _g1530._g1540(resource, 0);

            // A resource that is a single word adds no declaration.
            if (resource == firstWord)
            {
                resourceName = firstWord;
            }
            else if (_g815._g822(_g815._g819(resource), firstWord + "="))
            {
                resourceName = firstWord;

                _g954._g980(resourceName);

                string convertedDeclaration;
                if (previousType.Length > 0)
                {
                    convertedDeclaration = MainPass.ConvertFragment(indent + previousType + " " + resource + ";", true, null, false);
                }
                else
                {
                    convertedDeclaration = MainPass.ConvertFragment(indent + resource + ";", true, null, false);
                }

                foreach (var declarationLine in _g1963._g1978(convertedDeclaration))
                {
                    declarations = declarations + "\r\n" + Formatting.Indentation + declarationLine;
                }

                continue;
            }
            else
            {
                string declaration;
                // A new expression gets the name from Formatting, declared with the first word
                // after the keyword as its type.
                if (_g1963._g1979(resource, 0, _g517.Copyright_LorriVik_g546, false, true))
                {
                    firstWord = _g1530._g1540(resource.Substring(_g517.Copyright_LorriVik_g546.Length), 0);
                    resourceName = Formatting.Copyright_LorriVik_g2511;
                    declaration = indent + firstWord + " " + resourceName + " = " + resource + ";";
                }
                else
                {
                    declaration = indent + resource + ";";

                    // Generic types keep their type arguments in previousType, so later resources
                    // that reuse the type stay generic.
                    if (_g815._g822(resource, firstWord + "<"))
                    {
                        int ltIndex = resource.IndexOf('<');
                        int gtIndex = _g304._g327(resource, ltIndex);
                        if (gtIndex > -1)
                        {
                            resourceName = _g1530._g1539(resource.Substring(gtIndex + 1), 0);

                            previousType = firstWord + resource.Substring(ltIndex, 1 + gtIndex - ltIndex);
                        }
                        else
                        {
                            resourceName = "";

                            previousType = firstWord;
                        }
                    }
                    else
                    {
                        resourceName = _g1530._g1539(resource.Substring(firstWord.Length), 0);

                        previousType = firstWord;
                    }
                }

                _g954._g980(resourceName);

                foreach (var declarationLine in _g1963._g1978(MainPass.ConvertFragment(declaration, true, null, false)))
                {
                    declarations = declarations + "\r\n" + Formatting.Indentation + declarationLine;
                }
            }
        }
    }

    /// <summary>
    /// Converts ?? into a conditional expression, or into statements in one case. When the right
    /// side is a throw assigned inside a block, the assignment becomes an if/else on following
    /// lines and expandedToStatements tells the caller to drop the line. name = input ?? throw new
    /// E(); becomes if (input != null), name = input;, else, throw new E();.
    /// </summary>
    private void ConvertNullCoalescing(ref string line, List<string> lines, int index, out bool expandedToStatements)
    {
        expandedToStatements = false;

        // The search starts at -2 and advances by two past each match, so the first search begins
        // at 0 and an operator is never found twice.
        int operatorIndex = -2;
        while ((operatorIndex = _g1963._g2004(line, "??", operatorIndex + 2, true)) > -1)
        {
            if (AppCore.CancelRequested)
            {
                return;
            }

            var leftOperand = Copyright_LorriVik_g2121._g2184(line, operatorIndex, OperandBoundary.None).Trim();

            if (leftOperand.Length > 0)
            {
                var rightOperand = Copyright_LorriVik_g2121._g2185(line, operatorIndex + 1, OperandBoundary.None).Trim();

                if (rightOperand.Length > 0)
                {
                    // Spaces are made to surround the operator, so the "left ?? right" text
                    // replaced at the end matches exactly.
                    if (line[operatorIndex + 2] != ' ')
                    {
                        line = line.Insert(operatorIndex + 2, " ");
                    }
                    if (line[operatorIndex - 1] != ' ')
                    {
                        line = line.Insert(operatorIndex, " ");
                    }

                    string guardedLeft;
                    if (Copyright_LorriVik_g2121.Copyright_LorriVik_g2196(leftOperand))
                    {
                        guardedLeft = "(" + leftOperand + ")";
                    }
                    else
                    {
                        guardedLeft = leftOperand;
                    }

                    var leftIndex = _g815.Copyright_LorriVik_g831(line, leftOperand, operatorIndex);

                    var blockKind = Copyright_LorriVik_g2121._g2203(line);

                    if (_g2683 && blockKind == InsertionPoint.OtherBlock && _g815._g822(rightOperand, "throw ") && leftIndex > 0 && _g1963._g2020(line, leftIndex - 1) == '=')
                    {
                        var equalsIndex = line.LastIndexOf('=', leftIndex - 1);
                        if (Copyright_LorriVik_g2121._g2209(_g1963._g2020(line, equalsIndex - 1)) == false)
                        {
                            var assignTarget = line.Substring(0, equalsIndex).Trim();

                            var indent = _g1963._g1974(line);

                            // A declaration assigns first and then checks the declared name for
                            // null. A call on the left is stored in a generated variable first, so
                            // it is evaluated only once.
                            if (Copyright_LorriVik_g2121._g2193(line, out _))
                            {
                                var declaredName = _g1530._g1537(assignTarget, -1);

                                lines.Insert(index + 1, indent + assignTarget + " = " + leftOperand + ";");
                                lines.Insert(index + 2, indent + "if (" + declaredName + " == null)");
                                lines.Insert(index + 3, indent + Formatting.Indentation + rightOperand + ";");
                            }
                            else if (leftOperand.EndsWith(')'))
                            {
                                var tempName = Formatting.Copyright_LorriVik_g2511;

                                lines.Insert(index + 1, indent + "var " + tempName + " = " + leftOperand + ";");
                                lines.Insert(index + 2, indent + "if (" + tempName + " != null)");

                                lines.Insert(index + 3, indent + Formatting.Indentation + assignTarget + " = " + tempName + ";");

                                lines.Insert(index + 4, indent + "else");
                                lines.Insert(index + 5, indent + Formatting.Indentation + rightOperand + ";");
                            }
                            else
                            {
                                lines.Insert(index + 1, indent + "if (" + leftOperand + " != null)");

                                lines.Insert(index + 2, indent + Formatting.Indentation + assignTarget + " = " + leftOperand + ";");

                                lines.Insert(index + 3, indent + "else");
                                lines.Insert(index + 4, indent + Formatting.Indentation + rightOperand + ";");
                            }

                            expandedToStatements = true;
                            return;
                        }
                    }

                    var tempVariable = "";
                    // A temporary for a call on the left is used only where a declaration can be
                    // inserted before the statement, which excludes switch, do-while and other
                    // blocks.
                    var canUseTemp = blockKind != InsertionPoint.SwitchBlock && blockKind != InsertionPoint.DoWhileBlock && blockKind != InsertionPoint.OtherBlock;

                    if (leftOperand.EndsWith(')') && _g304._g310(leftOperand, leftOperand.Length - 1) != 0 && _g2679 != null && canUseTemp)
                    {
                        bool isNonNullCall = false;
                        // Calls whose name starts with _g1543._g1559 are used directly, without a
                        // temporary.
                        if (_g815._g824(leftOperand, "()"))
                        {
                            var dotIndex = leftOperand.LastIndexOf('.');
                            if (dotIndex > -1)
                            {
                                if (_g815._g822(leftOperand.Substring(dotIndex + 1), _g1543._g1559))
                                {
                                    isNonNullCall = true;
                                }
                            }
                            else if (_g815._g822(leftOperand, _g1543._g1559))
                            {
                                isNonNullCall = true;
                            }
                        }

                        if (isNonNullCall == false)
                        {
                            tempVariable = Formatting.Copyright_LorriVik_g2511;
                            var tempAssignment = tempVariable + " = " + leftOperand + ";";

                            var leftType = StatementSupport.GetFullTypeName(leftOperand);

                            string tempDeclaration;
                            if (leftType.Length > 0)
                            {
                                tempDeclaration = leftType + " " + tempVariable + " = " + leftOperand + ";";
                            }
                            else
                            {
                                tempDeclaration = "var " + tempVariable + " = " + leftOperand + ";";
                            }

                            var convertedDeclaration = MainPass.ConvertFragment(tempDeclaration, true, null, false);

                            Copyright_LorriVik_g2121._g2204(ref line, blockKind, _g2679, convertedDeclaration, lines, index, out bool declarationInserted, this, tempAssignment, "");
                        }
                    }

                    var isAfterColon = leftIndex > 0 && _g1963._g2020(line, leftIndex - 1) == ':';

                    string replacement;
                    // Types that are generic, excluded from format specifiers and not strings are
                    // tested directly, giving left ? left : right. Everything else is compared
                    // with _g1601._g1644, giving (left != X) ? left : right, where X is that text.
                    if (_g2357._g133(leftOperand, out string leftType2, out string leftGenerics, out string leftArray, false, false) && leftGenerics.Length > 0 && TypeConversion.IsExcludedFromFormatSpecifiers(leftType2) && _g2357._g2420(leftType2) != PrimitiveKind.String)
                    {
                        if (tempVariable.Length > 0)
                        {
                            replacement = tempVariable + " ? " + tempVariable + " : " + rightOperand;
                        }
                        else
                        {
                            replacement = guardedLeft + " ? " + leftOperand + " : " + rightOperand;
                        }
                    }
                    else
                    {
                        if (tempVariable.Length > 0)
                        {
                            replacement = "(" + tempVariable + " != " + Copyright_LorriVik_g1601._g1644 + ") ? " + tempVariable + " : " + rightOperand;
                        }
                        else
                        {
                            replacement = "(" + guardedLeft + " != " + Copyright_LorriVik_g1601._g1644 + ") ? " + leftOperand + " : " + rightOperand;
                        }
                    }

                    // After a ':' the replacement is parenthesised so it does not merge with a
                    // surrounding conditional.
                    if (isAfterColon)
                    {
                        replacement = "(" + replacement + ")";
                    }

                    line = _g1963.Copyright_LorriVik_g1996(line, leftOperand + " ?? " + rightOperand, replacement, false, true);

                    continue;
                }
            }

            // A ?? whose operands cannot be found gets a note and stops the scan.
            ConversionCommentWriter._g1742(ConversionNote.CoalesceOperator);
            break;
        }
    }

    /// <summary>
    /// With ConvertEvents, an event becomes a member holding the event helper class for its
    /// delegate type. It is a std::shared_ptr created with std::make_shared under smart pointers,
    /// and a raw pointer created with new otherwise. Events whose delegate type TypeConversion
    /// cannot find are wrapped with a note, and conversion enables insertion of the helper class.
    /// </summary>
    private void ConvertEventDeclaration(ref string line)
    {
        if (Options.Current.ConvertEvents == false)
        {
            return;
        }

        StatementSupport.GetEventParts(line, out string eventName, out string delegateType);

        Copyright_LorriVik_g2121._g2162(delegateType, out string delegateName, out string delegateGenerics);

        var genericCount = delegateGenerics.Length > 0 ? _g1512.Copyright_LorriVik_g1521(delegateGenerics) : 0;

        if (TypeConversion.TryFindType(delegateName, genericCount) == false)
        {
            line = _g330.Copyright_LorriVik_g341(line);
            ConversionCommentWriter._g1742(ConversionNote.EventCannotBeConvertedToCPlus);
            return;
        }

        var isStatic = _g1963._g2005(line, _g517._g364, 0, true) > -1;

        AccessModifierConverter.AdjustAccessModifier(ref line, true);

        var access = StatementSupport.GetAccessModifier(line);

        if (Options.Current.UseSmartPointers)
        {
            line = _g1963._g1974(line) + access + " " + (isStatic ? _g517._g364 + " " : "") + "std::shared_ptr<" + HelperClasses.EventSimulationClassName + "<" + delegateType + ">> " + eventName + " = std::make_shared<" + HelperClasses.EventSimulationClassName + "<" + delegateType + ">>();";
        }
        else
        {
            line = _g1963._g1974(line) + access + " " + (isStatic ? _g517._g364 + " " : "") + HelperClasses.EventSimulationClassName + "<" + delegateType + "> *" + eventName + " = new " + HelperClasses.EventSimulationClassName + "<" + delegateType + ">();";
        }

        HelperClassLookup.EnableInsertion(HelperClassKind.EventSimulation);
    }

    /// <summary>
    /// Converts is tests. ConvertIsNotPatterns runs first. Then the scan works from the end of the
    /// line backward, through decreasing start positions passed to _g1963._g2007, so an edit never
    /// moves a match still to be visited. Type tests become casts compared against _g517._g548, or
    /// typeid comparisons when std::any is used. Pattern variables become declarations inserted
    /// before the statement where possible.
    /// </summary>
    private void ConvertIsOperator(ref string line, List<string> lines, int index)
    {
        CSharpToCPlusHelpers.ConvertIsNotPatterns(ref line);

        int isIndex = line.Length;

        while (isIndex > 0 && (isIndex = _g1963._g2007(line, "is", isIndex - 1, true)) > -1)
        {
            if (AppCore.CancelRequested)
            {
                return;
            }

            var afterIs = isIndex + "is".Length;
            bool isNegated;
            // The " @not" marker written by ConvertIsNotPatterns is removed and remembered as
            // negation. It is put back when no pattern follows.
            if (_g1963._g1979(line, afterIs, " @not", false, true))
            {
                isNegated = true;
                line = line.Remove(afterIs, " @not".Length);
            }
            else
            {
                isNegated = false;
            }

            if (line[afterIs] != ' ')
            {
                line = line.Insert(afterIs, " ");
            }

            var pattern = Copyright_LorriVik_g2121._g2185(line, afterIs, OperandBoundary.None);

            if (pattern.Length == 0)
            {
                if (isNegated)
                {
                    line = line.Insert(afterIs, " @not");
                }

                continue;
            }

            // Constant patterns are handled by CSharpToCPlusHelpers.ConvertIsConstantPattern.
            // Unsupported patterns are left as is, with " not" restored when negated.
            if (CSharpToCPlusHelpers.ConvertIsConstantPattern(ref line, isIndex, pattern, isNegated) == false)
            {
                if (StatementSupport.IsUnsupportedIsPattern(pattern))
                {
                    if (isNegated)
                    {
                        line = line.Insert(afterIs, " not");
                    }
                }
                else
                {
                    var typeName = pattern;

                    int typeIndex = _g815.Copyright_LorriVik_g826(line, typeName, afterIs);
                    var operand = Copyright_LorriVik_g2121._g2184(line, isIndex, OperandBoundary.None);

                    var operandType = MemberRegistry.Instance._g2109(operand.Trim());

                    var castType = _g954._g1008(typeName.Trim());

                    var castKind = "";
                    var typeCheck = "";

                    // Operands whose type ScopeStack's _g1895 or _g1893 accepts, and object
                    // operands without std::any, use static_cast. Object operands with std::any
                    // compare type() with typeid, using the std::shared_ptr form under smart
                    // pointers. Everything else, including operands of unknown type, uses
                    // dynamic_cast.
                    if (operandType.Length > 0)
                    {
                        if (ScopeStack.Instance._g1895(operandType) || ScopeStack.Instance._g1893(operandType))
                        {
                            castKind = "static_cast";
                        }
                        else if (Options.Current.UseStdAny == false && _g2357._g2420(operandType) == PrimitiveKind.Object)
                        {
                            castKind = "static_cast";
                        }
                        else if (Options.Current.UseStdAny && _g2357._g2420(operandType) == PrimitiveKind.Object)
                        {
                            if (Options.Current.UseSmartPointers)
                            {
                                if (isNegated)
                                {
                                    typeCheck = operand.Trim() + ".type() != typeid(std::shared_ptr<" + typeName.Trim() + ">)";
                                }
                                else
                                {
                                    typeCheck = operand.Trim() + ".type() == typeid(std::shared_ptr<" + typeName.Trim() + ">)";
                                }
                            }
                            else if (isNegated)
                            {
                                typeCheck = operand.Trim() + ".type() != typeid(" + typeName.Trim() + ")";
                            }
                            else
                            {
                                typeCheck = operand.Trim() + ".type() == typeid(" + typeName.Trim() + ")";
                            }
                        }
                        else
                        {
                            castKind = "dynamic_cast";
                        }
                    }
                    else
                    {
                        castKind = "dynamic_cast";
                    }

                    var afterType = typeIndex + typeName.Length;

                    if (afterType < line.Length)
                    {
                        var patternVariable = _g1530._g1540(line, afterType);

                        if (patternVariable.Length > 0 && Copyright_LorriVik_g1601.Copyright_LorriVik_g1631(patternVariable) == false)
                        {
                            bool declared = false;
                            if (lines != null && index > -1)
                            {
                                var operandText = Copyright_LorriVik_g2121._g2184(line, isIndex, OperandBoundary.None).Trim();

                                if (operandText.Length > 0 && _g1963._g1979(line, 0, _g517._g572, true, true) == false)
                                {
                                    var blockKind = Copyright_LorriVik_g2121._g2203(line);

                                    var variableIndex = _g815.Copyright_LorriVik_g826(line, patternVariable, afterType);

                                    var variableEnd = variableIndex + patternVariable.Length;
                                    // When the variable is not used later on the line and the line
                                    // is neither a return nor a block header, the variable is
                                    // removed and "T v = (T)operand;" is inserted before the
                                    // statement.
                                    if (blockKind == InsertionPoint.OtherBlock && _g1963._g2005(line, patternVariable, variableEnd, true) == -1 && _g1963._g1979(line, 0, "return", true, true) == false)
                                    {
                                        line = line.Remove(variableIndex - 1, patternVariable.Length + 1);

                                        var castDeclaration = typeName + " " + patternVariable + " = (" + typeName + ")" + operandText + ";";

                                        bool inserted = false;

                                        Copyright_LorriVik_g2121._g2205(ref line, blockKind, lines, index, castDeclaration, ref inserted, false);
                                        declared = true;
                                    }
                                    else
                                    {
                                        var dynamicDeclaration = MainPass.ConvertFragment(typeName + " " + patternVariable + " = dynamic_cast<" + castType + ">(" + operand.Trim() + ");", true, null, false);

                                        Copyright_LorriVik_g2121._g2204(ref line, blockKind, _g2679, dynamicDeclaration, lines, index, out bool declarationInserted, this, "", "");

                                        var operandIndex = _g815.Copyright_LorriVik_g831(line, operand.Trim(), isIndex);
                                        variableIndex = _g815.Copyright_LorriVik_g826(line, patternVariable, afterType);
                                        variableEnd = variableIndex + patternVariable.Length;
                                        if (isNegated)
                                        {
                                            line = _g815._g820(line, operandIndex, variableEnd - operandIndex, patternVariable + " == nullptr");
                                        }
                                        else
                                        {
                                            line = _g815._g820(line, operandIndex, variableEnd - operandIndex, patternVariable + " != nullptr");
                                        }

                                        continue;
                                    }
                                }
                            }

                            if (declared == false)
                            {
                                ConversionCommentWriter._g1742(ConversionNote.IsOperatorPatternVariable);
                            }
                        }
                    }

                    // The remaining "operand is Type" text is replaced: the std::any check when
                    // one was built, or otherwise castKind<castType>(operand) compared with
                    // _g517._g548.
                    if (typeCheck.Length > 0)
                    {
                        line = _g1963.Copyright_LorriVik_g1996(line, operand.Trim() + " is " + typeName.Trim(), typeCheck, false, true);
                    }
                    else if (isNegated)
                    {
                        line = _g1963.Copyright_LorriVik_g1996(line, operand.Trim() + " is " + typeName.Trim(), castKind + "<" + castType + ">(" + operand.Trim() + ") == " + _g517._g548, false, true);
                    }
                    else
                    {
                        line = _g1963.Copyright_LorriVik_g1996(line, operand.Trim() + " is " + typeName.Trim(), castKind + "<" + castType + ">(" + operand.Trim() + ") != " + _g517._g548, false, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Expands object initializers after the new keyword. Anonymous objects become a generated
    /// class written to _g2679 before the line. Initializers made only of assignments become
    /// designated initializers when the option is on and the expression is assigned. Otherwise they
    /// become a construction followed by one inserted assignment line per member.
    /// </summary>
    private void ConvertObjectInitializers(ref string line, List<string> lines, ref int insertIndex, bool isReprocessing)
    {
        int newIndex = -1;
        while ((newIndex = _g1963._g2005(line, _g517.Copyright_LorriVik_g546, newIndex + 1, true)) > -1)
        {
            if (AppCore.CancelRequested)
            {
                return;
            }

            var beforeNew = line.Substring(0, newIndex).Trim();

            bool isAssignment;
            string targetName;

            // The target is known only when the text before the keyword ends with '=' and has no
            // '('. Otherwise a generated variable is used.
            if (beforeNew.EndsWith('=') && beforeNew.IndexOf('(') == -1)
            {
                targetName = _g1530._g1537(beforeNew.TrimEnd('=', ' '), -1);
                isAssignment = targetName.Length > 0;
            }
            else
            {
                targetName = "";
                isAssignment = false;
            }

            var typeName = "";
            var genericArgs = "";
            var initializerContent = "";
            var constructorArgs = "";

            var braceIndex = Copyright_LorriVik_g2121.Copyright_LorriVik_g2156(line, newIndex);

            var closeBraceIndex = -1;
            if (braceIndex > -1)
            {
                var typeStart = newIndex + _g517.Copyright_LorriVik_g546.Length;
                var typeText = line.Substring(typeStart, braceIndex - typeStart).Trim();

                // A type written without arguments gets "()", so every construction has an
                // argument list.
                if (typeText.EndsWith(')'))
                {
                    int argsStart = _g304._g310(typeText, typeText.Length - 1);
                    constructorArgs = typeText.Substring(argsStart);
                }
                else
                {
                    typeText = typeText + "()";
                    constructorArgs = "()";
                }

                int argsOpenIndex = _g304._g310(typeText, typeText.Length - 1);

                if (_g1963._g1980(typeText, argsOpenIndex - 1, '>', true))
                {
                    var gtIndex = typeText.LastIndexOf('>', argsOpenIndex);
                    var ltIndex = _g304._g310(typeText, gtIndex);
                    if (ltIndex > -1)
                    {
                        typeName = typeText.Substring(0, ltIndex).Trim();
                        genericArgs = typeText.Substring(ltIndex, 1 + gtIndex - ltIndex);
                    }
                }
                else
                {
                    typeName = typeText.Substring(0, argsOpenIndex).Trim();
                }

                closeBraceIndex = _g304._g309(line, braceIndex);
                if (closeBraceIndex > -1)
                {
                    initializerContent = _g304.Copyright_LorriVik_g306(line, braceIndex, closeBraceIndex);
                    if (initializerContent.Length == 0)
                    {
                        continue;
                    }
                }
                else
                {
                    return;
                }

                // No type name means an anonymous object. It is handled only on a first pass with
                // an output builder. Every member must be "Name = value" or an identifier whose
                // last part names it, and every value must have an inferred type, or the
                // expression is left alone.
                if (typeName.Length == 0)
                {
                    if (_g2679 == null || isReprocessing)
                    {
                        continue;
                    }

                    var memberTypes = new List<string>();
                    var memberNames = new List<string>();
                    var memberValues = new List<string>();
                    var allResolved = true;
                    var anonymousMembers = _g1963._g1999(initializerContent, ',', false);
                    for (int k = 0; k < anonymousMembers.Count; k++)
                    {
                        var member = anonymousMembers[k].Trim();

                        int equalsIndex = member.IndexOf('=');

                        string memberValue;
                        string memberName;

                        if (equalsIndex == -1)
                        {
                            if (_g1530._g1535(member))
                            {
                                memberName = _g1530.Copyright_LorriVik_g1536(member, -1);
                                memberValue = member;
                            }
                            else
                            {
                                allResolved = false;
                                break;
                            }
                        }
                        else
                        {
                            memberName = member.Substring(0, equalsIndex).Trim().TrimStart('.', ' ');
                            memberValue = member.Substring(equalsIndex + 1).Trim();
                        }

                        if (_g2357._g133(memberValue, out string valueType, out string valueGenerics, out string valueArray, false, false))
                        {
                            memberNames.Add(memberName);
                            memberValues.Add(memberValue);

                            var cppType = TypeConversion.GetPrimitiveTypeEquivalent(valueType);
                            MemberRegistry.Instance.AddLocalVariable(targetName + "." + memberName, cppType, false, _g2678.Count, false, valueGenerics, valueArray, false, false, false, false, valueType, false, false);
                            memberTypes.Add(cppType + valueGenerics + valueArray);
                        }
                        else
                        {
                            allResolved = false;
                            break;
                        }
                    }

                    if (allResolved == false)
                    {
                        continue;
                    }

                    // var p = new { X = 1, Y = 2 }; writes a class with fields X and Y and a
                    // constructor Name(int X, int Y) : X(X), Y(Y) {}, and the line becomes var p =
                    // Name(1, 2);, given int was inferred. Members are also registered as p.X and
                    // p.Y.
                    var anonymousClassName = _g205.Copyright_LorriVik_g211;

                    var indent = _g1963._g1974(line);

                    _g2679.Append("\r\n" + indent + "class " + anonymousClassName);
                    _g2679.Append("\r\n" + indent + "{");
                    _g2679.Append("\r\n" + indent + "public:");

                    var parameterList = "";
                    var argumentList = "";

                    for (int k = 0; k < memberTypes.Count; k++)
                    {
                        if (k > 0)
                        {
                            parameterList = parameterList + ", ";
                            argumentList = argumentList + ", ";
                        }

                        argumentList = argumentList + memberValues[k];

                        parameterList = parameterList + memberTypes[k] + " " + memberNames[k];

                        _g2679.Append("\r\n" + indent + Formatting.Indentation + memberTypes[k] + " " + memberNames[k] + ";");
                    }

                    _g2679.Append("\r\n\r\n" + indent + Formatting.Indentation + anonymousClassName + "(" + parameterList + ") : ");

                    for (int k = 0; k < memberTypes.Count; k++)
                    {
                        if (k > 0)
                        {
                            _g2679.Append(", ");
                        }
                        _g2679.Append(memberNames[k] + "(" + memberNames[k] + ")");
                    }

                    _g2679.Append(" {}");

                    if (isAssignment)
                    {
                        if (targetName.Length > 0)
                        {
                            _g205._g210(targetName);
                        }
                    }

                    _g2679.Append("\r\n" + indent + "};");

                    line = _g815._g820(line, newIndex, 1 + closeBraceIndex - newIndex, anonymousClassName + "(" + argumentList + ")");
                    continue;
                }
            }

            if (initializerContent.Length == 0)
            {
                return;
            }

            // Each part must be an assignment whose '=' is not inside braces and that is not a
            // lambda; otherwise the expression is left as is.
            var allAssignments = true;
            var assignments = new List<string>();
            var parts = _g1963._g1999(initializerContent, ',', false);

            for (int k = 0; k < parts.Count; k++)
            {
                var part = parts[k].Trim();

                var partEqualsIndex = part.IndexOf('=');
                if (partEqualsIndex > -1 && _g304.Copyright_LorriVik_g316(part, partEqualsIndex, EnclosureKind.Curly) == false && part.Contains("=>") == false)
                {
                    assignments.Add(part);
                }
                else
                {
                    allAssignments = false;
                    break;
                }
            }

            if (allAssignments)
            {
                // With designated initializers, Point p = new Point { X = 1, Y = 2 }; becomes
                // Point p = {.X = 1, .Y = 2};.
                if (isAssignment && Options.Current.UseDesignatedInitializers)
                {
                    var designatedInitializer = "{";
                    for (int k = 0; k < assignments.Count; k++)
                    {
                        if (k > 0)
                        {
                            designatedInitializer = designatedInitializer + ", ";
                        }

                        designatedInitializer = designatedInitializer + "." + assignments[k];
                    }
                    designatedInitializer = designatedInitializer + "}";

                    line = _g1963._g1974(line) + beforeNew + designatedInitializer + ";";
                }
                else
                {
                    var tempName = "";
                    var remainingLine = line;

                    var originalNewIndex = newIndex;

                    string trailingDeclarations;
                    // Declarators that follow the initializer after a comma are kept on the
                    // rewritten line.
                    if (closeBraceIndex + 1 < line.Length && _g1963._g2018(line, closeBraceIndex + 1) == ',' && _g304.Copyright_LorriVik_g316(line, closeBraceIndex + 1, EnclosureKind.Curly) == false)
                    {
                        trailingDeclarations = line.Substring(closeBraceIndex + 1).TrimEnd(';');
                    }
                    else
                    {
                        trailingDeclarations = "";
                    }

                    // With a target, the line becomes the construction and p.X = 1; and p.Y = 2;
                    // are inserted after it. Without one, a generated variable is declared and
                    // assigned to, and the rest of the original line is inserted after the
                    // assignments with the expression replaced by that variable, unless nothing
                    // else remained.
                    if (isAssignment)
                    {
                        line = _g1963._g1974(line) + beforeNew + " new " + typeName + genericArgs + constructorArgs + trailingDeclarations + ";";
                    }
                    else
                    {
                        tempName = Formatting.Copyright_LorriVik_g2511;
                        line = _g1963._g1974(line) + typeName + genericArgs + " " + tempName + " = new " + typeName + genericArgs + constructorArgs + trailingDeclarations + ";";
                    }

                    // The scan restarts from the first new keyword in the rebuilt line.
                    newIndex = _g1963._g2005(line, _g517.Copyright_LorriVik_g546, 0, true);

                    foreach (var assignment in assignments)
                    {
                        insertIndex = insertIndex + 1;

                        if (isAssignment)
                        {
                            lines.Insert(insertIndex, _g1963._g1977 + targetName + "." + assignment + ";");
                        }
                        else
                        {
                            lines.Insert(insertIndex, _g1963._g1977 + tempName + "." + assignment + ";");
                        }
                    }

                    if (isAssignment == false)
                    {
                        remainingLine = _g815._g820(remainingLine, originalNewIndex, 1 + closeBraceIndex - originalNewIndex, tempName);
                        if (remainingLine.Trim().TrimEnd(';', ' ') == tempName)
                        {
                            remainingLine = "";
                        }
                        else
                        {
                            insertIndex = insertIndex + 1;
                            lines.Insert(insertIndex, _g1963._g1977 + remainingLine.TrimStart());
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// For lines with a dot, finds each new expression that has an argument list. _g2121._g2179
    /// locates the whole expression, and TypeName.ConvertMemberAccess converts the member chain
    /// that follows it with the constructed type as the start.
    /// </summary>
    private void ConvertNewExpressionMemberAccess(ref string line)
    {
        if (line.IndexOf('.') == -1)
        {
            return;
        }

        int newIndex = -1;
        while ((newIndex = _g1963._g2005(line, Copyright_LorriVik_g1601._g1638, newIndex + 1, true)) > -1)
        {
            if (AppCore.CancelRequested)
            {
                return;
            }

            var afterKeyword = newIndex + Copyright_LorriVik_g1601._g1638.Length;
            if (afterKeyword != line.Length)
            {
                var nextChar = _g1963._g2018(line, afterKeyword);
                // A keyword directly followed by '(' or '=' is not a construction here and is
                // skipped.
                switch (nextChar)
                {
                    case '(':
                        continue;
                    case '=':
                        continue;
                }

                var typeName = _g1530._g1540(line, afterKeyword + 1);
                if (typeName.Length != 0)
                {
                    int parenIndex = line.IndexOf('(', newIndex);
                    if (parenIndex != -1)
                    {
                        string genericArgs;
                        int argsOpenIndex;

                        var afterTypeIndex = _g815.Copyright_LorriVik_g826(line, typeName, afterKeyword + 1) + typeName.Length;
                        var followingChar = _g1963._g2018(line, afterTypeIndex);

                        if (followingChar == '<')
                        {
                            var ltIndex = line.IndexOf('<', afterTypeIndex);
                            var gtIndex = _g304._g327(line, ltIndex);
                            // Generic arguments must be followed directly by '(', otherwise the
                            // expression is skipped.
                            if (_g1963._g2018(line, gtIndex + 1) != '(')
                            {
                                continue;
                            }

                            argsOpenIndex = line.IndexOf('(', gtIndex + 1);
                            genericArgs = line.Substring(ltIndex, 1 + gtIndex - ltIndex);
                        }
                        else if (followingChar == '(')
                        {
                            argsOpenIndex = parenIndex;
                            genericArgs = "";
                        }
                        else
                        {
                            continue;
                        }

                        int expressionStart;
                        int expressionEnd;

                        if (Copyright_LorriVik_g2121._g2179(ref line, ref newIndex, ref argsOpenIndex, out expressionStart, out expressionEnd))
                        {
                            var cppType = TypeConversion.GetPrimitiveTypeEquivalent(typeName);

                            TypeName memberChain = new TypeName(typeName, cppType, genericArgs, "", false, false, false, false, new DeclaredType(), false, false);
                            int nextIndex = expressionEnd + 1;
                            int unusedIndex = -1;

                            TypeName.ConvertMemberAccess(memberChain, ref line, ref expressionStart, ref nextIndex, null, -1, ref unusedIndex, null, this);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Converts declarations in a for-loop initializer. Each declared name for which
    /// MemberRegistry._g2068 returns false is registered at stack depth plus one, the depth of the
    /// ForBlock pushed after this call. Its type is rewritten, so for (var i = 0; ...) becomes for
    /// (auto i = 0; ...) while i is registered as the inferred int.
    /// </summary>
    private void ConvertForLoopDeclarations(ref string line)
    {
        int openParen = _g1963._g2002(line, '(', 0);
        if (openParen == -1)
        {
            return;
        }

        var forParts = _g1963._g1999(_g304.Copyright_LorriVik_g306(line, openParen), ';', false);
        if (forParts.Count != 3)
        {
            return;
        }

        var initializer = forParts[0].Trim();
        if (initializer.Length == 0)
        {
            return;
        }

        var declarations = _g1963._g1999(initializer, ',', false);
        for (int k = 0; k < declarations.Count; k++)
        {
            Copyright_LorriVik_g1311._g1323(declarations[k], out string variableName, out string declaredType);

            if (declaredType.Length > 0)
            {
                if (MemberRegistry.Instance._g2068(variableName) == false)
                {
                    Copyright_LorriVik_g2121._g2163(declaredType, out string baseType, out string typeGenerics, out string typeArray);

                    string cppType;
                    string declarationPrefix;
                    bool isVar;
                    if (baseType == "var")
                    {
                        isVar = true;

                        // var takes its type from the text after the first '=' in the initializer;
                        // when that cannot be inferred, the type is registered as auto.
                        var equalsIndex = initializer.IndexOf('=');
                        if (equalsIndex > -1)
                        {
                            if (_g2357._g133(initializer.Substring(equalsIndex + 1).Trim(), out string inferredType, out string inferredGenerics, out string inferredArray, false, true))
                            {
                                baseType = inferredType;
                                cppType = TypeConversion.GetPrimitiveTypeEquivalent(baseType);
                                typeGenerics = inferredGenerics;
                                typeArray = inferredArray;
                            }
                            else
                            {
                                cppType = "auto";
                            }
                        }
                        else
                        {
                            cppType = "auto";
                        }
                    }
                    else
                    {
                        isVar = false;
                        cppType = TypeConversion.GetPrimitiveTypeEquivalent(baseType);
                    }

                    MemberRegistry.Instance.AddLocalVariable(variableName, cppType, false, _g2678.Count + 1, false, typeGenerics, typeArray, false, false, false, false, baseType, false, false);

                    if (isVar)
                    {
                        declarationPrefix = "auto ";
                    }
                    else
                    {
                        var pointerSuffix = _g954._g999(cppType, false);
                        // When Options accepts the pointer suffix, the type is declared as a
                        // std::shared_ptr; otherwise it is the converted type with its generics
                        // and pointer text.
                        if (Options.Current.Copyright_LorriVik_g1126(pointerSuffix))
                        {
                            declarationPrefix = "std::shared_ptr<" + cppType.Replace(".", "::") + typeGenerics + "> ";
                        }
                        else
                        {
                            declarationPrefix = cppType + typeGenerics + _g954._g998(pointerSuffix);
                        }
                    }
                    line = _g1963._g1998(line, declaredType + " ", declarationPrefix, false, true);
                }
            }
        }
    }

    /// <summary>
    /// Rewrites new expressions. Array creations get their type, dimensions and sizes converted
    /// through _g954 or vectors. Thrown objects lose new, and their string arguments are converted
    /// to bytes for the configured character type. Value types lose new, and other types become
    /// std::make_shared under smart pointers or go to _g954._g1025 inside argument lists.
    /// </summary>
    private void ConvertNewExpressions(ref string line)
    {
        int newIndex = -1;
        while ((newIndex = _g1963._g2005(line, _g517.Copyright_LorriVik_g546 + " ", newIndex + 1, true)) > -1)
        {
            if (AppCore.CancelRequested)
            {
                return;
            }

            var typeStart = newIndex + _g517.Copyright_LorriVik_g546.Length + 1;
            var typeName = _g1530._g1540(line.Substring(typeStart), 0);
            if (typeName.Length == 0)
            {
                continue;
            }

            var parenIndex = _g1963._g2002(line, '(', newIndex);
            var bracketIndex = _g1963._g2002(line, '[', newIndex);

            // A '[' before any '(' makes this an array creation.
            if (bracketIndex > -1 && (parenIndex == -1 || bracketIndex < parenIndex))
            {
                typeName = _g1530._g1540(line.Substring(typeStart).Replace("::", "."), 0).Replace(".", "::");
                var pointerSuffix = _g954._g999(typeName, false);

                var closeBracket = _g304._g325(line, bracketIndex);

                int arrayBraceIndex;
                if (_g1963._g2018(line, closeBracket + 1) == '{')
                {
                    arrayBraceIndex = _g1963._g2002(line, "{", closeBracket + 1, true);
                }
                else
                {
                    arrayBraceIndex = -1;
                }

                var dimensions = line.Substring(bracketIndex, 1 + closeBracket - bracketIndex);

                string genericArgs;
                var ltIndex = _g1963._g2002(line, '<', newIndex);

                if (ltIndex > -1 && ltIndex < bracketIndex)
                {
                    genericArgs = "<" + _g304.Copyright_LorriVik_g306(line, ltIndex) + ">";
                    genericArgs = CppConversionHelpers.ConvertGenericArguments(genericArgs);
                }
                else
                {
                    genericArgs = "";
                }

                string convertedDimensions = dimensions;
                bool dimensionsChanged = false;
                CppConversionHelpers.SplitMultiDimensionalIndexers(ref convertedDimensions);

                // A dimension list that SplitMultiDimensionalIndexers changes is
                // multi-dimensional. An empty [] with an initializer and no vectors takes its
                // dimensions from _g954._g1029.
                if (convertedDimensions != dimensions)
                {
                    dimensionsChanged = true;
                }
                else if (dimensions == "[]" && arrayBraceIndex > -1 && Options.Current.UseVectorsForArrays == false)
                {
                    dimensions = _g954._g1029(line, arrayBraceIndex);
                }

                // Multi-dimensional arrays without an initializer are rewritten with the split
                // dimensions and handed to _g954's vector or array builder. Single-dimension
                // arrays without vectors go to the array builder directly.
                if (dimensionsChanged && arrayBraceIndex == -1)
                {
                    line = _g815._g820(line, bracketIndex, dimensions.Length, convertedDimensions);

                    dimensions = convertedDimensions;

                    closeBracket = _g304._g325(line, bracketIndex);
                    if (Options.Current.UseVectorsForArrays)
                    {
                        _g954.Copyright_LorriVik_g1021(ref line, newIndex, dimensions, bracketIndex, closeBracket, typeName, genericArgs);
                    }
                    else
                    {
                        _g954._g1022(ref line, newIndex, dimensions, bracketIndex, closeBracket, typeName, genericArgs);
                    }
                }
                else if (Options.Current.UseVectorsForArrays == false && _g815.Copyright_LorriVik_g826(dimensions, "][") == -1)
                {
                    _g954._g1022(ref line, newIndex, dimensions, bracketIndex, closeBracket, typeName, genericArgs);
                }
                else
                {
                    var arrayType = _g954._g1003(typeName, dimensions, genericArgs, pointerSuffix);

                    string sizeText;
                    // When there are several bracket groups only the first is kept. The size text
                    // is its content without the outer brackets, with nested brackets kept.
                    if (_g304._g317(dimensions, EnclosureKind.Square) > 1)
                    {
                        var firstClose = _g304._g309(dimensions, 0);
                        dimensions = dimensions.Substring(0, firstClose + 1);
                    }

                    sizeText = "";
                    for (int k = 0; k < dimensions.Length; k++)
                    {
                        if (dimensions[k] == '[')
                        {
                            if (k == 0)
                            {
                                continue;
                            }
                            if (_g304.Copyright_LorriVik_g316(dimensions, k, EnclosureKind.Square))
                            {
                                sizeText = sizeText + dimensions[k];
                            }
                        }
                        else if (dimensions[k] == ']')
                        {
                            if (k != dimensions.Length - 1 && _g304.Copyright_LorriVik_g316(dimensions, k, EnclosureKind.Square))
                            {
                                sizeText = sizeText + dimensions[k];
                            }
                        }
                        else
                        {
                            sizeText = sizeText + dimensions[k];
                        }
                    }

                    sizeText = sizeText.Trim();

                    bool hasElements;
                    if (arrayBraceIndex > -1)
                    {
                        var arrayCloseBrace = _g304._g309(line, arrayBraceIndex);
                        if (arrayCloseBrace > -1)
                        {
                            hasElements = _g1963._g1988(_g304.Copyright_LorriVik_g306(line, arrayBraceIndex, arrayCloseBrace), "{} ") == false;
                        }
                        else
                        {
                            hasElements = false;
                        }
                    }
                    else
                    {
                        hasElements = false;
                    }

                    string replacement;
                    // An initializer without a size, or elements with a size that has no comma,
                    // gives new arrayType; a size gives new arrayType(size). With vectors new is
                    // dropped, so new int[5] becomes arrayType(5), where arrayType is whatever
                    // _g954._g1003 produced.
                    if (arrayBraceIndex > -1 && sizeText.Length == 0 && hasElements == false)
                    {
                        replacement = _g517.Copyright_LorriVik_g546 + " " + arrayType;
                    }
                    else
                    {
                        if (hasElements && (sizeText.Length == 0 || _g1963._g1988(sizeText, ",") == false))
                        {
                            replacement = _g517.Copyright_LorriVik_g546 + " " + arrayType;
                        }
                        else
                        {
                            replacement = _g517.Copyright_LorriVik_g546 + " " + arrayType + "(" + sizeText + ")";
                        }
                    }

                    if (Options.Current.UseVectorsForArrays)
                    {
                        replacement = replacement.Substring(_g517.Copyright_LorriVik_g546.Length + 1);
                    }
                    line = _g815._g820(line, newIndex, 1 + closeBracket - newIndex, replacement);

                    line = _g1963.Copyright_LorriVik_g1996(line, "  {", " {", false, true);
                }

                continue;
            }

            var cppType = TypeConversion.GetPrimitiveTypeEquivalent(typeName);
            var genericText = "";

            // A generic construction followed by a brace initializer has its elements converted as
            // list elements for one type argument, or as dictionary values for two.
            if (parenIndex > -1 && _g1963._g2020(line, parenIndex - 1) == '>')
            {
                var gtIndex = line.LastIndexOf('>', parenIndex - 1);
                var genericStart = _g304._g328(line, gtIndex);
                if (genericStart > -1)
                {
                    genericText = line.Substring(genericStart, 1 + gtIndex - genericStart);
                    genericText = CppConversionHelpers.ConvertGenericArguments(genericText);

                    if (gtIndex + 1 < line.Length && _g1963._g2018(line, gtIndex + 1) == '(')
                    {
                        var closeParen = _g304._g309(line, parenIndex);
                        if (closeParen > -1 && closeParen < line.Length && _g1963._g2018(line, closeParen + 1) == '{')
                        {
                            var openBrace = line.IndexOf('{', closeParen + 1);
                            var closeBrace = _g304._g309(line, openBrace);
                            if (closeBrace > -1)
                            {
                                var typeArguments = _g1512._g1520(genericText);
                                if (typeArguments.Count == 1)
                                {
                                    CSharpToCPlusHelpers.ConvertInitializerElements(ref line, typeArguments[0].TrimEnd('*', ' '), _g345.ListType, openBrace, ref closeBrace);
                                }
                                else if (typeArguments.Count == 2)
                                {
                                    CSharpToCPlusHelpers.ConvertInitializerElements(ref line, typeArguments[1].TrimEnd('*', ' '), _g345.DictionaryType, openBrace, ref closeBrace);
                                }
                            }
                        }
                    }
                }
            }

            IncludeManager._g1135(cppType, _g1512.Copyright_LorriVik_g1521(genericText));

            Copyright_LorriVik_g386._g394(ref line, cppType, newIndex, ref parenIndex);

            // Thrown objects are constructed by value, so new is removed. For types that
            // _g386._g389 accepts, a string argument is first converted to bytes with
            // std::wstring_convert for the configured character type.
            if (_g1963._g1979(line, 0, _g517._g563, true, true))
            {
                var thrownTypeIndex = newIndex + _g517.Copyright_LorriVik_g546.Length;

                var thrownType = _g1530._g1540(line.Substring(thrownTypeIndex).Replace("::", "."), 0).Replace(".", "::");

                if (thrownType.Length > 0 && parenIndex > -1)
                {
                    var thrownCloseParen = _g304._g309(line, parenIndex);

                    if (thrownCloseParen > -1)
                    {
                        var thrownArguments = _g304.Copyright_LorriVik_g306(line, parenIndex, thrownCloseParen);

                        if (Copyright_LorriVik_g386._g389(thrownType))
                        {
                            if (_g1963.Copyright_LorriVik_g1986(thrownArguments) == false && _g2357._g2402(thrownArguments))
                            {
                                parenIndex = line.IndexOf('(', thrownTypeIndex);
                                thrownCloseParen = _g304._g309(line, parenIndex);

                                if (Options.Current.CharType == CharType.StdWString)
                                {
                                    line = _g815._g820(line, parenIndex + 1, thrownCloseParen - parenIndex - 1, "std::wstring_convert<std::codecvt_utf8<wchar_t>, wchar_t>().to_bytes(" + thrownArguments + ")");
                                }
                                else if (Options.Current.CharType == CharType.StdU16String)
                                {
                                    line = _g815._g820(line, parenIndex + 1, thrownCloseParen - parenIndex - 1, "std::wstring_convert<std::codecvt_utf8_utf16<char16_t>, char16_t>().to_bytes(" + thrownArguments + ")");
                                }
                                else if (Options.Current.CharType == CharType.StdU32String)
                                {
                                    line = _g815._g820(line, parenIndex + 1, thrownCloseParen - parenIndex - 1, "std::wstring_convert<std::codecvt_utf8<char32_t>, char32_t>().to_bytes(" + thrownArguments + ")");
                                }
                            }
                        }
                        else
                        {
                            Copyright_LorriVik_g386._g392(ref line, thrownType, IncludeTracker, thrownArguments);
                        }
                    }
                }

                line = line.Remove(newIndex, _g517.Copyright_LorriVik_g546.Length + 1);
                parenIndex = parenIndex - (_g517.Copyright_LorriVik_g546.Length + 1);
            }
            else if (_g954._g982(line, newIndex))
            {
                line = line.Remove(newIndex, _g517.Copyright_LorriVik_g546.Length + 1);
            }
            else if (TypeConversion.IsExcludedFromFormatSpecifiers(cppType) && TypeLookup.IsKnownQualifiedType(cppType) == false)
            {
                line = line.Remove(newIndex, _g517.Copyright_LorriVik_g546.Length + 1);
                parenIndex = parenIndex - (_g517.Copyright_LorriVik_g546.Length + 1);

                if (cppType == "std::map")
                {
                    var mapEnd = _g815.Copyright_LorriVik_g826(line, "std::map", newIndex) + "std::map".Length;

                    if (mapEnd < line.Length && _g1963._g2018(line, mapEnd) == '<')
                    {
                        var mapLt = line.IndexOf('<', mapEnd);
                        var mapGt = _g304._g327(line, mapLt);
                        if (mapGt > -1 && mapGt < line.Length - 1 && _g1963._g2018(line, mapGt + 1) == '(')
                        {
                            var mapOpenParen = line.IndexOf('(', mapGt + 1);
                            var mapCloseParen = _g304._g309(line, mapOpenParen);
                            if (mapCloseParen > -1)
                            {
                                var mapArgument = _g304.Copyright_LorriVik_g306(line, mapOpenParen, mapCloseParen);
                                if (mapArgument.Length > 0 && _g1963._g1999(mapArgument, ',', false).Count == 1 && _g2357._g2405(mapArgument))
                                {
                                    line = line.Remove(mapOpenParen + 1, mapCloseParen - mapOpenParen - 1);
                                }
                            }
                        }
                    }
                }
            }
            else if (Options.Current.UseSmartPointers)
            {
                int typeIndex = _g815.Copyright_LorriVik_g826(line, typeName, newIndex);
                int typeEnd = typeIndex + typeName.Length;

                int typeLast;
                string fullType;

                if (typeEnd < line.Length && _g1963._g2018(line, typeEnd) == '<')
                {
                    var typeLt = line.IndexOf('<', typeEnd);
                    var typeGt = _g304._g327(line, typeLt);
                    if (typeGt > -1)
                    {
                        typeLast = typeGt;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    typeLast = typeEnd - 1;
                }

                fullType = line.Substring(typeIndex, 1 + typeLast - typeIndex);

                line = _g815._g820(line, newIndex, 1 + typeLast - newIndex, "std::make_shared<" + fullType.Replace(".", "::") + ">");
            }
            else if (_g2683)
            {
                if (_g304.Copyright_LorriVik_g316(line, newIndex, EnclosureKind.Round))
                {
                    if (parenIndex > -1)
                    {
                        int argumentsClose = _g304._g309(line, parenIndex);
                        if (argumentsClose > -1 && argumentsClose + 1 < line.Length)
                        {
                            var followingChar = _g1963._g2018(line, argumentsClose + 1);
                            if (followingChar == ',' || followingChar == ')')
                            {
                                if (StatementSupport.IsBlockStatementHeader(line) == false || _g1963._g1979(line, 0, _g517.Copyright_LorriVik_g541, true, true) || _g1963._g1979(line, 0, _g517._g572, true, true))
                                {
                                    _g954._g1025(ref line, ref newIndex, cppType, genericText, parenIndex, argumentsClose);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// typeof(T) becomes typeid(T) for types that ScopeStack's _g1895 or _g1893 accepts; every
    /// other typeof gets a note and stays.
    /// </summary>
    private void ConvertTypeOf(ref string line)
    {
        if (line.IndexOf('(') > -1)
        {
            int typeOfIndex = -1;
            while ((typeOfIndex = _g1963._g2005(line, "typeof(", typeOfIndex + 1, true)) > -1)
            {
                if (AppCore.CancelRequested)
                {
                    return;
                }

                var openParen = line.IndexOf('(', typeOfIndex);
                var closeParen = _g304._g309(line, openParen);
                if (closeParen > -1)
                {
                    var typeName = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
                    if (ScopeStack.Instance._g1895(typeName) || ScopeStack.Instance._g1893(typeName))
                    {
                        line = _g815._g820(line, typeOfIndex, "typeof".Length, "typeid");
                    }
                    else
                    {
                        ConversionCommentWriter._g1742(ConversionNote.NoEquivalentToTypeOf);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rewrites a foreach header as a C++ range-based loop and registers the loop variable one
    /// level deeper. The collection's type decides the element type for var, whether a key or value
    /// view is iterated, and whether the collection needs dereferencing. foreach (int x in nums)
    /// becomes the loop keyword with (auto x : nums) when the type of nums is known.
    /// </summary>
    private void ConvertForEachHeader(ref string line)
    {
        var openParen = line.IndexOf('(');
        string declaration;
        int declarationEnd;
        declaration = StatementSupport.CaptureLHSVariableName(line, openParen, out declarationEnd);

        string variableName, collection, declarationText, elementType, cppElementType, elementArray;
        List<string> variableNames;
        bool unusedFlagA;
        List<string> unusedList;
        bool isPointer;
        string elementGenerics, elementSuffix;
        bool unusedFlagB, isVar;
        if (ProjectVariableOrFieldDeclarationConverter.TryParseDeclaration(declaration, false, out declarationText, out elementType, out cppElementType, out elementArray, out variableNames, out unusedFlagA, out unusedList, out isPointer, out elementGenerics, out elementSuffix, out unusedFlagB, out isVar))
        {
            variableName = variableNames[0];
        }
        else
        {
            variableName = "";
        }

        var closeParen = _g304._g309(line, openParen);
        // Without a matching ')' only the keyword, " in " and var are replaced as text.
        if (closeParen == -1)
        {
            line = _g1963.Copyright_LorriVik_g1996(line, _g517._g538, _g517._g537, false, true);
            line = _g1963.Copyright_LorriVik_g1996(line, " in ", " : ", false, true);

            if (isVar == true)
            {
                line = _g1963.Copyright_LorriVik_g1996(line, "var ", "auto ", false, true);
            }
            return;
        }

        string deconstructed;
        bool useAuto;
        // A deconstructing declaration is tested by adding a dummy assignment, so the
        // deconstruction check accepts it. foreach (var (k, v) in map) becomes a loop over auto
        // [k, v] with a C++17 note.
        if (TryConvertDeconstruction(declaration + "=foo;", out deconstructed))
        {
            if (deconstructed.Length > 0)
            {
                var equalsIndex = deconstructed.IndexOf('=');
                if (equalsIndex > -1)
                {
                    line = _g1963._g1998(line, declaration, deconstructed.Substring(0, equalsIndex).Trim(), false, true);
                }

                ConversionCommentWriter._g1742(ConversionNote.DecompositionDeclarationRequiresCPlus17);

                line = _g1963.Copyright_LorriVik_g1996(line, _g517._g538, _g517._g537, false, true);
                line = _g1963.Copyright_LorriVik_g1996(line, " in ", " : ", false, true);

                if (isVar)
                {
                    line = _g1963.Copyright_LorriVik_g1996(line, "var ", "auto ", false, true);
                }
            }
            return;
        }

        collection = line.Substring(declarationEnd + 2, closeParen - (declarationEnd + 2)).Trim();

        useAuto = false;
        if (isVar)
        {
            useAuto = true;
        }
        else if (elementArray.Length == 0 && _g2357._g2420(cppElementType) == PrimitiveKind.Object && Options.Current.UseStdAny == false)
        {
            cppElementType = "var";
            useAuto = true;
        }

        string pointerSuffix = "";

        if (isPointer)
        {
            pointerSuffix = "*";

            line = _g1963.Copyright_LorriVik_g1996(line, cppElementType + " " + elementSuffix, cppElementType + elementSuffix, false, true);
        }
        else if (useAuto == false)
        {
            pointerSuffix = _g954._g999(cppElementType, false);
        }

        string collectionType = "";
        bool iteratesKeys = false;
        bool iteratesValues = false;

        // .Keys and .Values iterate the dictionary itself. The flags are recorded with the loop
        // variable, and var takes the first or second type argument.
        if (_g815._g824(collection, ".Keys"))
        {
            var dictionaryName = collection.Substring(0, collection.Length - ".Keys".Length);
            string dictionaryType, dictionaryGenerics, dictionaryArray;
            if (_g2357._g133(dictionaryName, out dictionaryType, out dictionaryGenerics, out dictionaryArray, false, true))
            {
                collectionType = dictionaryType;
                collection = dictionaryName;

                iteratesKeys = true;

                if (isVar)
                {
                    if (dictionaryGenerics.Length > 0)
                    {
                        elementType = _g1512._g1518(dictionaryGenerics, 0);
                        cppElementType = TypeConversion.GetPrimitiveTypeEquivalent(elementType);
                    }
                }
            }
        }
        else if (_g815._g824(collection, ".Values"))
        {
            var dictionaryName = collection.Substring(0, collection.Length - ".Values".Length);
            string dictionaryType, dictionaryGenerics, dictionaryArray;
            if (_g2357._g133(dictionaryName, out dictionaryType, out dictionaryGenerics, out dictionaryArray, false, true))
            {
                collectionType = dictionaryType;
                collection = dictionaryName;

                iteratesValues = true;

                if (isVar)
                {
                    if (dictionaryGenerics.Length > 0)
                    {
                        elementType = _g1512._g1518(dictionaryGenerics, 1);
                        cppElementType = TypeConversion.GetPrimitiveTypeEquivalent(elementType);
                    }
                }
            }
        }
        else if (elementGenerics.Length > 0)
        {
            if (elementType == "KeyValuePair" || elementType == "System.Collections.Generic.KeyValuePair")
            {
                collectionType = "std::unordered_map";

                if (isVar)
                {
                    elementType = "Dictionary";
                    cppElementType = collectionType;
                }
            }
        }

        if (collectionType.Length == 0)
        {
            string resolvedType, resolvedGenerics, resolvedArray;
            if (_g2357._g133(collection, out resolvedType, out resolvedGenerics, out resolvedArray, false, true))
            {
                collectionType = resolvedType;

                // With var the element type comes from the collection. Arrays give their element
                // type, strings give char, IEnumerable<T> gives T, maps give KeyValuePair with the
                // map's arguments, and anything else gives the type inferred for collection[0].
                if (isVar)
                {
                    if (resolvedArray.Length > 0)
                    {
                        elementType = resolvedType;
                        cppElementType = TypeConversion.GetPrimitiveTypeEquivalent(elementType);

                        elementGenerics = resolvedGenerics;
                    }
                    else if (resolvedGenerics.Length == 0 && _g2357._g2420(collectionType) == PrimitiveKind.String)
                    {
                        elementType = "char";
                        cppElementType = TypeConversion.GetPrimitiveTypeEquivalent(elementType);
                    }
                    else if (resolvedGenerics.Length > 0 && (collectionType == "IEnumerable" || collectionType == "System.Collections.Generic.IEnumerable"))
                    {
                        string itemType, itemGenerics, itemArray;
                        Copyright_LorriVik_g2121._g2163(_g1512._g1527(resolvedGenerics), out itemType, out itemGenerics, out itemArray);

                        elementType = itemType;
                        cppElementType = TypeConversion.GetPrimitiveTypeEquivalent(elementType);

                        elementGenerics = itemGenerics;
                        elementArray = itemArray;
                    }
                    else if (collectionType == "std::unordered_map" || collectionType == "std::map")
                    {
                        elementType = "KeyValuePair";
                        cppElementType = elementType;
                        elementGenerics = resolvedGenerics;
                    }
                    else
                    {
                        string itemType, itemGenerics, itemArray;
                        if (_g2357._g133(collection + "[0]", out itemType, out itemGenerics, out itemArray, false, true))
                        {
                            elementType = itemType;
                            cppElementType = TypeConversion.GetPrimitiveTypeEquivalent(elementType);

                            elementGenerics = itemGenerics;
                            elementArray = itemArray;
                        }
                    }
                }
            }
            else
            {
                collectionType = "unknown";
            }
        }

        string dereference = "";
        // Without smart pointers, a collection variable whose type has _g2799 set is dereferenced
        // with *.
        if (Options.Current.UseSmartPointers == false)
        {
            var collectionName = _g1530._g1539(collection, 0);
            if (collectionName.Length > 0)
            {
                var collectionVariable = MemberRegistry.Instance._g2117(collectionName);
                if (collectionVariable != null && collectionVariable.VariableType._g2799)
                {
                    dereference = "*";
                }
            }
        }

        // Only a collection of unknown type keeps an explicit element type; a known collection
        // always iterates with auto.
        if (collectionType == "unknown")
        {
            if (Options.Current.Copyright_LorriVik_g1126(pointerSuffix))
            {
                line = _g1963._g1974(line) + _g517._g537 + " (std::shared_ptr<" + cppElementType.Replace(".", "::") + elementSuffix + "> " + variableName + " : " + collection + ")";
            }
            else if (useAuto)
            {
                line = _g1963._g1974(line) + _g517._g537 + " (auto " + variableName + " : " + dereference + collection + ")";
            }
            else
            {
                var declaredType = cppElementType + elementSuffix + elementArray + _g954._g998(pointerSuffix);
                line = _g1963._g1974(line) + _g517._g537 + " (" + declaredType + variableName + " : " + dereference + collection + ")";
            }
        }
        else
        {
            line = _g1963._g1974(line) + _g517._g537 + " (auto " + variableName + " : " + dereference + collection + ")";
        }

        MemberRegistry.Instance.AddLocalVariable(variableName, cppElementType, false, _g2678.Count + 1, false, elementGenerics, elementArray, true, iteratesKeys, iteratesValues, true, elementType, false, false);
    }

    /// <summary>
    /// Wraps casts that are followed by member access in parentheses, then converts that member
    /// access using the cast's type. static_cast&lt;Foo*&gt;(p)-&gt;Run() becomes
    /// (static_cast&lt;Foo*&gt;(p)).Run(), which TypeName.ConvertMemberAccess then converts for
    /// Foo.
    /// </summary>
    private void ParenthesizeCastMemberAccess(ref string line)
    {
        if (line.IndexOf('(') == -1)
        {
            return;
        }
        if (line.IndexOf('<') == -1)
        {
            return;
        }

        int castIndex = -1;
        int staticCastIndex = -1;
        int dynamicCastIndex = -1;

        while ((staticCastIndex = _g1963._g2002(line, "static_cast<", castIndex + 1, true)) > -1 || (dynamicCastIndex = _g1963._g2002(line, "dynamic_cast<", castIndex + 1, true)) > -1)
        {
            if (AppCore.CancelRequested)
            {
                return;
            }

            if (staticCastIndex > -1)
            {
                castIndex = staticCastIndex;
            }
            else if (dynamicCastIndex > -1)
            {
                castIndex = dynamicCastIndex;
            }
            else
            {
                break;
            }

            // Only casts not already preceded by '(' are wrapped. castIndex moves past the
            // inserted parenthesis, so the same cast is not found again.
            if (castIndex == 0 || _g1963._g2020(line, castIndex - 1) != '(')
            {
                var ltIndex = line.IndexOf('<', castIndex);
                var gtIndex = _g304._g327(line, ltIndex);

                if (gtIndex > -1 && _g1963._g2018(line, gtIndex + 1) == '(')
                {
                    var openParen = line.IndexOf('(', gtIndex + 1);
                    var closeParen = _g304._g309(line, openParen);

                    if (closeParen > -1)
                    {
                        var afterCast = closeParen + 1;

                        if (afterCast < line.Length)
                        {
                            if (_g1963._g2018(line, afterCast) == '.' || _g1963._g1979(line, afterCast, "->", false, true))
                            {
                                line = line.Insert(afterCast, ")");
                                line = line.Insert(castIndex, "(");
                                castIndex++;
                            }
                        }
                    }
                }
            }
        }

        castIndex = -1;

        while ((staticCastIndex = _g1963._g2002(line, "(static_cast<", castIndex + 1, true)) > -1 || (dynamicCastIndex = _g1963._g2002(line, "(dynamic_cast<", castIndex + 1, true)) > -1)
        {
            if (AppCore.CancelRequested)
            {
                return;
            }

            if (staticCastIndex > -1)
            {
                castIndex = staticCastIndex;
            }
            else if (dynamicCastIndex > -1)
            {
                castIndex = dynamicCastIndex;
            }
            else
            {
                break;
            }

            var closeParen = _g304._g309(line, castIndex);
            if (closeParen == -1)
            {
                break;
            }

            var memberIndex = closeParen + 1;

            var isMemberAccess = _g1963._g2018(line, memberIndex) == '.';
            // An -> after the parenthesised cast is replaced by '.', so member access is converted
            // from one form.
            if (isMemberAccess == false && _g1963._g1979(line, memberIndex, "->", false, true))
            {
                line = _g815._g820(line, memberIndex, "->".Length, '.');
                isMemberAccess = true;
            }

            if (isMemberAccess)
            {
                var ltIndex = line.IndexOf('<', castIndex);

                var castType = _g304.Copyright_LorriVik_g306(line, ltIndex).TrimEnd('*', '&', ' ');
                if (castType.Length == 0)
                {
                    break;
                }

                string typeName, typeGenerics, typeArray;
                Copyright_LorriVik_g2121._g2163(castType, out typeName, out typeGenerics, out typeArray);
                var cppType = TypeConversion.GetPrimitiveTypeEquivalent(typeName);

                TypeName memberChain = new TypeName(typeName, cppType, typeGenerics, typeArray, false, false, false, false, new DeclaredType(), false, false);
                int unusedIndex = -1;
                TypeName.ConvertMemberAccess(memberChain, ref line, ref castIndex, ref memberIndex, null, -1, ref unusedIndex, null, this);
            }
        }
    }

    /// <summary>
    /// Replaces C-style casts recognised by _g1311._g1338 with static_cast. The target type comes
    /// from _g954._g1008 and the operand is cleaned by _g2121._g2195, so (int)x becomes
    /// static_cast&lt;int&gt;(x). The scan resumes after the inserted keyword and type argument.
    /// </summary>
    private void ConvertCStyleCasts(ref string line)
    {
        int openParen = -1;
        while ((openParen = _g1963._g2002(line, '(', openParen + 1)) > -1)
        {
            if (AppCore.CancelRequested)
            {
                return;
            }

            int operandIndex;
            string castType;
            string operand;
            if (Copyright_LorriVik_g1311._g1338(ref line, openParen, out operandIndex, out castType, out operand))
            {
                int castEnd = operandIndex + operand.Length;

                operand = operand.Trim();
                operand = Copyright_LorriVik_g2121._g2195(operand);

                string cppType;
                cppType = _g954._g1008(castType);

                string typeArgument = "<" + cppType + ">";
                string replacement = "static_cast" + typeArgument + "(" + operand + ")";

                line = _g815._g820(line, openParen, 1 + castEnd - openParen, replacement);

                openParen = openParen + "static_cast".Length + typeArgument.Length;
            }
        }
    }

    /// <summary>
    /// Builds a public base list from a comma-separated list, which must not be empty, with '*'
    /// trimmed from each type. Only the first type goes through GetPrimitiveTypeEquivalent. Base,
    /// IFoo becomes public Base, public IFoo before _g2727's final pass over the result.
    /// </summary>
    private string ConvertBaseTypeList(string baseTypeList)
    {
        List<string> baseTypes = _g1963._g1999(baseTypeList, ',', false);
        string result;

        var firstType = baseTypes[0].Trim();

        _g2727.Copyright_LorriVik_g2731(ref firstType);

        result = "public " + TypeConversion.GetPrimitiveTypeEquivalent(firstType.TrimEnd('*'));

        for (int k = 1; k < baseTypes.Count; k++)
        {
            var baseType = baseTypes[k].Trim();

            _g2727.Copyright_LorriVik_g2731(ref baseType);

            result = result + ", public " + baseType.TrimEnd('*');
        }

        _g2727._g2730(ref result);

        return result;
    }

    /// <summary>
    /// Pops the innermost block and reports which kind ended. keepBrace is false only for fixed,
    /// checked and unchecked blocks, which also add end notes. Methods, constructors and operators
    /// report both member and body end; getters and setters report only body end; properties report
    /// member end. Null comes back for an empty stack, or when a closing brace is required and the
    /// popped block was not waiting for one.
    /// </summary>
    private SwitchConversionState PopBlock(List<string> lines, int index, bool requireClosingBrace, out bool classEnded, out bool structEnded, out bool memberEnded, out bool getterEnded, out bool setterEnded, out bool enumEnded, out bool interfaceEnded, out bool namespaceEnded, out bool bodyEnded, out bool keepBrace)
    {
        classEnded = false;
        structEnded = false;
        memberEnded = false;
        getterEnded = false;
        setterEnded = false;
        enumEnded = false;
        interfaceEnded = false;
        namespaceEnded = false;
        bodyEnded = false;
        keepBrace = true;

        if (_g2678.Count == 0)
        {
            return null;
        }

        var block = _g2678.Pop();

        if (requireClosingBrace && block.BraceState != BraceState.WaitingForClosingBrace)
        {
            return null;
        }

        switch (block.BlockState)
        {
            case _g2610.CheckedBlock:
                ConversionCommentWriter._g1742(ConversionNote.EndOfCheckedBlock);

                keepBrace = false;
                break;
            case _g2610.UncheckedBlock:
                ConversionCommentWriter._g1742(ConversionNote.EndOfUnCheckedBlock);

                keepBrace = false;
                break;
            case _g2610.FixedBlock:
                ConversionCommentWriter._g1742(ConversionNote.EndOfFixedBlock);

                keepBrace = false;
                break;
            case _g2610.MethodBlock:
            case _g2610.ConstructorBlock:
            case _g2610.OperatorBlock:
                memberEnded = true;
                bodyEnded = true;
                break;
            case _g2610.GetBlock:
                getterEnded = true;
                bodyEnded = true;
                break;
            case _g2610.SetBlock:
                setterEnded = true;
                bodyEnded = true;
                break;
            case _g2610.PropertyBlock:
                memberEnded = true;
                break;
            case _g2610.EnumBlock:
                enumEnded = true;
                break;
            case _g2610.InterfaceBlock:
                interfaceEnded = true;
                break;
            case _g2610.ClassBlock:
                classEnded = true;
                break;
            case _g2610.StructBlock:
                structEnded = true;
                break;
            case _g2610.NamespaceBlock:
                namespaceEnded = true;
                break;
            case _g2610.UnknownBlock:
            case _g2610.TryBlock:
            case _g2610.CatchBlock:
                break;
        }

        return block;
    }

    /// <summary>
    /// Converts a deconstruction at the start of a line into a C++17 structured binding. (var a,
    /// var b) = t; and var (a, b) = t; both become auto [a, b] = t;. Mixed typed declarations and
    /// plain assignments such as (a, b) = t; get a note instead and return true with an empty
    /// result, which tells callers to keep the line. Lambdas, where = is followed by &gt;, are not
    /// touched.
    /// </summary>
    private bool TryConvertDeconstruction(string line, out string converted)
    {
        converted = "";

        if (_g1963._g1979(line, 0, '(', true))
        {
            var openParen = line.IndexOf('(');
            var closeParen = _g304._g309(line, openParen);
            if (closeParen > -1 && closeParen + 1 < line.Length && _g1963._g2018(line, closeParen + 1) == '=' && _g1963._g1979(line, closeParen + 1, "=>", true, true) == false)
            {
                var tupleContent = _g304.Copyright_LorriVik_g306(line, openParen, closeParen);
                if (tupleContent.Length > 0)
                {
                    var elements = _g1963._g1999(tupleContent, ',', false);
                    // A space in the first element shows that the tuple declares variables rather
                    // than assigning to existing ones.
                    if (elements[0].Trim().Contains(' '))
                    {
                        var names = "";
                        bool allVar = true;

                        foreach (var element in elements)
                        {
                            if (_g1963._g1979(element, 0, "var ", true, true))
                            {
                                if (names.Length > 0)
                                {
                                    names = names + ", ";
                                }

                                names = names + _g1530._g1537(element.Trim(), -1);
                            }
                            else
                            {
                                allVar = false;
                                break;
                            }
                        }

                        if (allVar == true)
                        {
                            var equalsIndex = line.IndexOf('=', closeParen + 1);
                            var assignment = line.Substring(equalsIndex);

                            converted = _g1963._g1974(line) + "auto [" + names + "] " + assignment;
                        }
                        else
                        {
                            ConversionCommentWriter._g1742(ConversionNote.DeconstructionDeclarations);
                        }
                    }
                    else
                    {
                        ConversionCommentWriter._g1742(ConversionNote.DeconstructionAssignments);
                    }

                    return true;
                }
            }
        }
        else if (_g1963._g1979(line, 0, "var", true, true) && _g1963._g2018(line.TrimStart(), "var".Length) == '(')
        {
            var openParen = line.IndexOf('(');
            var closeParen = _g304._g309(line, openParen);

            if (closeParen > -1 && closeParen + 1 < line.Length && _g1963._g2018(line, closeParen + 1) == '=')
            {
                if (_g1963._g1979(line, closeParen + 1, "=>", true, true) == false)
                {
                    var equalsIndex = line.IndexOf('=', closeParen + 1);
                    var assignment = line.Substring(equalsIndex);

                    converted = _g1963._g1974(line) + "auto [" + _g304.Copyright_LorriVik_g306(line, openParen, closeParen) + "] " + assignment;

                    return true;
                }
            }
        }

        return false;
    }
}
