/*
 * Selects reflection members by exact type equality and defines a small node tree whose text is
 * built from inner nodes. ReflectionBinder compares fields, method parameters, property types and
 * index parameters with Type.Equals only, with no widening or assignability. In generic mode it
 * first closes generic method definitions with its stored type arguments. ElementBase holds the
 * text, parent and packed flag bits, and Node adds a tag, children and virtual role flags. Wrapper
 * nodes take their text and tag from an inner node and append fixed pieces, caching those pieces
 * where noted.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

/// <summary>
/// Binder that matches members by their exact parameter types, optionally for generic method calls.
/// </summary>
internal sealed class ReflectionBinder : Binder
{
    /// <summary>
    /// When non-null, SelectMethod rejects any MethodInfo whose return type is not exactly this
    /// type; BindToMethod does not use it.
    /// </summary>
    private Type _returnType;
    private Type[] _typeArguments;
    /// <summary>
    /// Set only by the three-argument constructor. It decides whether only open generic method
    /// definitions or only other methods are candidates.
    /// </summary>
    private bool _isGenericMethodCall = false;
    /// <summary>
    /// Leaves no return-type filter and non-generic mode.
    /// </summary>
    public ReflectionBinder()
      : base()
    {
    }

    public ReflectionBinder(Type returnType)
      : base()
    {
        this._returnType = returnType;
    }

    public ReflectionBinder(Type returnType, Type[] typeArguments)
      : base()
    {
        this._returnType = returnType;
        this._typeArguments = typeArguments;
        // A null or empty typeArguments array keeps non-generic mode, so it behaves like the
        // one-argument constructor.
        this._isGenericMethodCall = (typeArguments != null && typeArguments.Length > 0);
    }

    /// <summary>
    /// Returns the first field whose declared type equals the runtime type of value exactly, so a
    /// field typed object does not match a string value; returns null when none matches.
    /// </summary>
    public override FieldInfo BindToField(BindingFlags bindingAttr, FieldInfo[] match,
      object value, CultureInfo culture)
    {
        FieldInfo retval = null;
        foreach (var fi in match)
        {
            if (fi.FieldType.Equals(value.GetType()))
            {
                retval = fi;
                break;
            }
        }
        return retval;
    }

    /// <summary>
    /// Filters candidates by generic mode, closes generic definitions, then returns the first whose
    /// parameters fit the argument values; args is neither reordered nor converted.
    /// </summary>
    public override MethodBase BindToMethod(BindingFlags bindingAttr, MethodBase[] match,
        ref object[] args, ParameterModifier[] modifiers,
      CultureInfo culture, string[] names,
      out object state)
    {
        state = null;
        // In generic mode only open generic definitions survive; otherwise they are excluded.
        // ToArray gives a new array, so replacing entries below leaves the caller's match array
        // untouched.
        MethodBase[] methodBases = match.Where(methodBase => _isGenericMethodCall == methodBase.IsGenericMethodDefinition).ToArray();
        MethodBase retval = null;
        for (int j = 0; j < methodBases.Length; j++)
        {
            if (_isGenericMethodCall == true)
            {
                try
                {
                    // Constructors are never generic method definitions, so in generic mode every
                    // candidate is a MethodInfo. MakeGenericMethod throws when the argument count
                    // or constraints do not fit, and that candidate is skipped.
                    methodBases[j] = ((MethodInfo)methodBases[j]).MakeGenericMethod(this._typeArguments);
                }
                catch (Exception)
                {
                    continue;
                }
            }
            ParameterInfo[] parameters = methodBases[j].GetParameters();
            // Null argument values match any parameter type. For example, args {null, 5} matches
            // (string, int) but not (string, long), because the boxed 5 is Int32.
            if (isSameArgsList(parameters, args) == true)
            {
                retval = methodBases[j];
                break;
            }
        }
        return (retval);
    }

    /// <summary>
    /// The culture argument is not passed on. Only InvalidCastException is turned into null; other
    /// conversion errors, such as FormatException for "abc" to int, propagate.
    /// </summary>
    public override object ChangeType(object value, Type type, CultureInfo culture)
    {
        try
        {
            object retval = Convert.ChangeType(value, type);
            return retval;
        }
        catch (InvalidCastException)
        {
            return (null);
        }
    }

    public override void ReorderArgumentArray(ref object[] args, object state)
    {

    }

    /// <summary>
    /// Returns the first method, in array order, that passes the mode, arity, return-type and exact
    /// parameter-type checks, or null.
    /// </summary>
    public override MethodBase SelectMethod(BindingFlags bindingAttr, MethodBase[] match,
        Type[] types, ParameterModifier[] modifiers)
    {
        MethodBase retval = null;
        for (int i = 0; i < match.Length; i++)
        {
            MethodBase method = match[i];
            bool isMatching = this._isGenericMethodCall == method.IsGenericMethodDefinition;
            if (isMatching == true)
            {
                if (_isGenericMethodCall == true)
                {
                    // Checking generic parameter count first skips definitions of another arity
                    // without attempting MakeGenericMethod.
                    Type[] types2 = method.GetGenericArguments();
                    if (types2.Length != this._typeArguments.Length)
                    {
                        continue;
                    }
                }

                // Constructors skip the closing and return-type steps and go straight to the
                // parameter comparison.
                if (method is MethodInfo)
                {
                    MethodInfo method2 = (MethodInfo)method;
                    if (_isGenericMethodCall == true)
                    {
                        try
                        {
                            method2 = method2.MakeGenericMethod(this._typeArguments);
                            method = method2;
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                    }

                    if (this._returnType != null)
                    {
                        // The comparison runs after closing, so a definition T Get<T>() with type
                        // arguments {int} matches a return type of int.
                        if (method2.ReturnType.Equals(this._returnType) == false)
                        {
                            continue;
                        }
                    }
                }

                ParameterInfo[] parameterInfos = method.GetParameters();

                // No assignability is allowed: a parameter of type object does not accept a types
                // entry of string.
                if (isSameArgsList(parameterInfos, types) == false)
                {
                    continue;
                }

                retval = method;
                break;
            }
            else
            {
                continue;
            }
        }

        return retval;
    }

    /// <summary>
    /// Takes the first property whose type equals returnType and whose index parameter types equal
    /// indexes exactly, in array order.
    /// </summary>
    public override PropertyInfo SelectProperty(BindingFlags bindingAttr, PropertyInfo[] match,
        Type returnType, Type[] indexes, ParameterModifier[] modifiers)
    {
        PropertyInfo retval = null;
        for (int i = 0; i < match.Length; i++)
        {
            if (match[i].PropertyType.Equals(returnType)
                && isSameArgsList(match[i].GetIndexParameters(), indexes))
            {
                retval = match[i];
                break;
            }
        }
        return retval;
    }

    /// <summary>
    /// used for comparing object[] types.
    /// </summary>
    /// <returns>True on same parameter types.</returns>
    private bool isSameArgsList(ParameterInfo[] parameters, object[] args)
    {
        bool isEqual = true;

        // A length mismatch rejects the method at once, so optional parameters and params arrays
        // are never expanded to fit.
        if (parameters.Length != args.Length)
        {
            return false;
        }

        int length = parameters.Length;
        for (int j = 0; j < length; j++)
        {
            // A null value carries no type, so it is accepted for any parameter position.
            if (args[j] != null && !parameters[j].ParameterType.Equals(args[j].GetType()))
            {
                return false;
            }
        }
        return isEqual;
    }

    /// <summary>
    /// Used for comparing type types.
    /// </summary>
    /// <param name="parameters"></param>
    /// <param name="types"></param>
    /// <returns>True on same parameter types.</returns>
    private static bool isSameArgsList(ParameterInfo[] parameters, Type[] types)
    {
        bool isEqual = true;

        if (parameters.Length != types.Length)
        {
            return false;
        }

        int length = parameters.Length;
        for (int j = 0; j < length; j++)
        {
            // For example, parameters (int, string) match types {int, string} but not {long,
            // string}.
            if (!parameters[j].ParameterType.Equals(types[j]))
            {
                return false;
            }
        }
        return isEqual;
    }
}

/// <summary>
/// Node of kind 4 that appends a piece built from its level count to the inner node's text.
/// </summary>
internal sealed class IndentedNode : WrapperNode
{
    /// <summary>
    /// Level count from the constructor, read by GetLevels and FormatValue.
    /// </summary>
    private int _value;
    /// <summary>
    /// Cache for the appended piece; it is safe to keep because _value never changes after
    /// construction.
    /// </summary>
    private string _formattedValue;
    public int GetLevels()
    {
        return _value;
    }
    public override int Kind
    {
        get
        {
            return 4;
        }
    }
    public override bool IsIndented
    {
        get
        {
            return true;
        }
    }
    public IndentedNode(Node inner, int value)
        : base(inner)
    {
        _value = value;
    }
    public override string Text
    {
        get
        {
            // The inner text is read again on each call, while the appended piece is built once.
            return base.Text + FormatValue();
        }
    }
    private string FormatValue()
    {
        if (_formattedValue == null)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(XorStringCipher.Decrypt("", 59550));
            int i = 0;
            // The middle piece is appended for each index except the last, so a count of 3 gives 2
            // copies and a count of 0 or 1 gives none, between the fixed start and end pieces.
            while (i < _value)
            {
                bool flag = (i < _value - 1);
                if (flag)
                {
                    stringBuilder.Append(XorStringCipher.Decrypt("", 58988));
                }
                i++;
            }
            stringBuilder.Append(XorStringCipher.Decrypt("", 57420));
            _formattedValue = stringBuilder.ToString();
        }
        return _formattedValue;
    }
}

/// <summary>
/// Node of kind 1 carrying an arbitrary value and an index, both set after construction.
/// </summary>
internal sealed class LiteralNode : Node
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private object _value;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _index;
    public object GetValue()
    {
        return _value;
    }
    public void SetValue(object value)
    {
        _value = value;
    }
    public int GetIndex()
    {
        return _index;
    }
    public void SetIndex(int index)
    {
        _index = index;
    }
    public override int Kind
    {
        get
        {
            return 1;
        }
    }
    public override bool IsValue
    {
        get
        {
            return true;
        }
    }
    public LiteralNode(string text)
        : base(text)
    {
    }
}

/// <summary>
/// Node of kind 2 whose text is the inner text followed by its joined items.
/// </summary>
internal sealed class ListNode : WrapperNode
{
    private string _formattedItems;
    public Node[] Items;
    public override int Kind
    {
        get
        {
            return 2;
        }
    }
    public override bool IsList
    {
        get
        {
            return true;
        }
    }
    public bool HasItems()
    {
        return Items != null && Items.Length > 0;
    }
    public ListNode(Node inner)
        : base(inner)
    {
    }
    public override string Text
    {
        get
        {
            return base.Text + FormatItems();
        }
    }
    private string FormatItems()
    {
        if (_formattedItems == null)
        {
            // Computed on the first read of Text; assigning Items afterwards does not change the
            // result. Null or empty Items gives an empty string.
            _formattedItems = HasItems() ? JoinChildren(Items) : "";
        }
        return _formattedItems;
    }
}

/// <summary>
/// Node of kind 5 that appends one fixed piece to the inner text on every read, with no caching.
/// </summary>
internal sealed class SuffixNode : WrapperNode
{
    public override int Kind
    {
        get
        {
            return 5;
        }
    }
    public override bool IsSuffixed
    {
        get
        {
            return true;
        }
    }
    public SuffixNode(Node inner)
        : base(inner)
    {
    }
    public override string Text
    {
        get
        {
            return base.Text + XorStringCipher.Decrypt("", 58897);
        }
    }
}

/// <summary>
/// Node of kind 3 that appends one fixed piece to the inner text on every read.
/// </summary>
internal sealed class MarkerNode : WrapperNode
{
    public MarkerNode(Node inner)
        : base(inner)
    {
    }
    public override int Kind
    {
        get
        {
            return 3;
        }
    }
    public override bool IsMarker
    {
        get
        {
            return true;
        }
    }
    public override string Text
    {
        get
        {
            return base.Text + XorStringCipher.Decrypt("", 59917);
        }
    }
}

/// <summary>
/// Has no text or tag of its own: Text and Tag both read from the inner node, and a null inner
/// gives null for each.
/// </summary>
internal abstract class WrapperNode : Node
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Node _inner;
    public Node GetInner()
    {
        return _inner;
    }
    public void SetInner(Node inner)
    {
        _inner = inner;
    }
    public override string Text
    {
        get
        {
            return GetInner()?.Text;
        }
    }
    public override bool IsWrapper
    {
        get
        {
            return true;
        }
    }
    /// <summary>
    /// Unlike Node.DisplayText, this is not cached, so it always reflects the current text and tag.
    /// </summary>
    public override string DisplayText
    {
        get
        {
            if (Tag == null)
            {
                return Text;
            }
            return Text + XorStringCipher.Decrypt("", 63734) + Tag.GetName();
        }
    }
    public override NameTag Tag
    {
        get
        {
            return GetInner()?.Tag;
        }
        set
        {
            // Writes through to the inner node, which must be set, or a NullReferenceException is
            // thrown.
            GetInner().Tag = value;
        }
    }
    internal WrapperNode(Node inner)
    {
        SetInner(inner);
    }
}

/// <summary>
/// Does not override Kind, so it reports 0 like a plain Node, and its Text stays the empty string
/// set by ElementBase.
/// </summary>
internal sealed class NumberNode : Node
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _number;
    public int GetNumber()
    {
        return _number;
    }
    public void SetNumber(int number)
    {
        _number = number;
    }
    public NumberNode(int number)
    {
        SetNumber(number);
    }
    public override bool IsNumber
    {
        get
        {
            return true;
        }
    }
}

/// <summary>
/// Base node adding a name tag, child nodes and virtual role flags that subclasses override to
/// true.
/// </summary>
internal class Node : ElementBase
{
    private NameTag _tag;
    private string _displayText;
    public Node[] Children;
    /// <summary>
    /// Subclasses return 1 for literal, 2 for list, 3 for marker, 4 for indented and 5 for suffix
    /// nodes; all others give 0.
    /// </summary>
    public virtual int Kind
    {
        get
        {
            return 0;
        }
    }
    public bool HasChildren()
    {
        return Children != null && Children.Length > 0;
    }
    public virtual bool IsWrapper
    {
        get
        {
            return false;
        }
    }
    public virtual bool IsIndented
    {
        get
        {
            return false;
        }
    }
    public virtual bool IsList
    {
        get
        {
            return false;
        }
    }
    public virtual bool IsSuffixed
    {
        get
        {
            return false;
        }
    }
    public virtual bool IsValue
    {
        get
        {
            return false;
        }
    }
    public virtual bool IsMarker
    {
        get
        {
            return false;
        }
    }
    public virtual bool IsNumber
    {
        get
        {
            return false;
        }
    }
    public virtual NameTag Tag
    {
        get
        {
            return _tag;
        }
        set
        {
            _tag = value;
        }
    }
    public override string Text
    {
        get
        {
            return base.Text;
        }
    }
    public virtual string DisplayText
    {
        get
        {
            // Built once, on first read, from ElementBase's own text (base.Text bypasses
            // overrides) and the tag; later changes to either are not reflected.
            if (_displayText == null)
            {
                if (Tag == null)
                {
                    _displayText = base.Text;
                }
                else
                {
                    _displayText = base.Text + XorStringCipher.Decrypt("", 57775) + Tag.GetName();
                }
            }
            return _displayText;
        }
    }
    public Node()
    {
    }
    public Node(string text)
        : base(text)
    {
    }
    /// <summary>
    /// Writes an opening piece, then each child wrapped in a prefix and suffix, with a separator
    /// before every child but the first, then a closing piece. A null child leaves an empty wrapped
    /// slot, and an empty array gives only the opening and closing pieces.
    /// </summary>
    protected string JoinChildren(Node[] children)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(XorStringCipher.Decrypt("", 57488));
        for (int i = 0; i < children.Length; i++)
        {
            Node child = children[i];
            if (i > 0)
            {
                builder.Append(XorStringCipher.Decrypt("", 58768));
            }
            builder.Append(XorStringCipher.Decrypt("", 57488));
            if (child != null)
            {
                builder.Append(child.DisplayText);
            }
            builder.Append(XorStringCipher.Decrypt("", 63167));
        }
        builder.Append(XorStringCipher.Decrypt("", 63167));
        return builder.ToString();
    }
}

internal sealed class NameTag
{
    private string _name;
    public string GetName()
    {
        return _name;
    }
    public NameTag(string name)
    {
        _name = name;
    }
}

internal sealed class LocationInfo
{
    public int line;
    public int column;
    public int startOffset;
    public int endOffset;
    public int level;
    public Node owner;
    public int index;
    public LocationInfo()
    {
    }
}

/// <summary>
/// Element with two boolean flags packed into bits 0 and 1 of flags, plus two node arrays and one
/// extra node.
/// </summary>
internal class FlaggedNode : ElementBase
{
    public int flags;
    public Node[] Primary;
    public Node[] Secondary;
    public Node Extra;
    public bool GetFirstFlag()
    {
        return (flags & 1) == 1;
    }
    public void SetFirstFlag(bool value)
    {
        if (value)
        {
            flags |= 1;
        }
        else
        {
            // -2 is ~1, so only bit 0 is cleared; for example, flags 3 becomes 2. Likewise, -3
            // below clears only bit 1.
            flags &= -2;
        }
    }
    public bool GetSecondFlag()
    {
        return (flags & 2) == 2;
    }
    public void SetSecondFlag(bool value)
    {
        if (value)
        {
            flags |= 2;
        }
        else
        {
            flags &= -3;
        }
    }
    public FlaggedNode(string text)
        : base(text)
    {
    }
}

/// <summary>
/// Root element holding the text, the parent node and a 32-bit value split into a high byte and low
/// 24 bits.
/// </summary>
internal class ElementBase
{
    private string _text;
    public Node parent;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _flagBits;
    public int GetFlagBits()
    {
        return _flagBits;
    }
    public void SetFlagBits(int flagBits)
    {
        _flagBits = flagBits;
    }
    /// <summary>
    /// The int shift is arithmetic, so a value with the top bit set yields a negative result;
    /// 0x05000010 gives 5 here and 16 from GetLowBits.
    /// </summary>
    public int GetHighBits()
    {
        return GetFlagBits() >> 24;
    }
    public int GetLowBits()
    {
        // 16777215 is 0xFFFFFF, which keeps the low 24 bits.
        return GetFlagBits() & 16777215;
    }
    public virtual string Text
    {
        get
        {
            return _text;
        }
        set
        {
            _text = value;
        }
    }
    /// <summary>
    /// Text defaults to the empty string rather than null.
    /// </summary>
    public ElementBase()
    {
        _text = "";
    }
    public ElementBase(string text)
    {
        _text = text;
    }
}
