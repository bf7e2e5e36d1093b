/*
 * Wraps an ordered list of OneMessage values as protocol buffer field 1 and converts it to and
 * from the binary wire format. Serialization goes from WriteTo to InternalWriteTo, and parsing
 * goes from MergeFrom or Parser to InternalMergeFrom. Both paths share the static element codec,
 * so the tag and element parser are defined in one place. Fields the parser does not recognize are
 * kept in _unknownFields and written back after the list, so a parse-and-write round trip
 * preserves them.
 */
#pragma warning disable CS1591

namespace Romsg;

/// <summary>
/// Debugger windows show an instance through ToString, which gives its JSON diagnostic form.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class MultiMessage : global::Google.Protobuf.IMessage<global::Romsg.MultiMessage>, global::System.IEquatable<global::Romsg.MultiMessage>, global::Google.Protobuf.IDeepCloneable<global::Romsg.MultiMessage>, global::Google.Protobuf.IBufferMessage
{
    /// <summary>
    /// The factory gives each parse a fresh empty instance for the bytes to be merged into.
    /// </summary>
    private static readonly global::Google.Protobuf.MessageParser<global::Romsg.MultiMessage> _parser
        = new global::Google.Protobuf.MessageParser<global::Romsg.MultiMessage>(() => new global::Romsg.MultiMessage());

    /// <summary>
    /// This stays null until a copy, merge or parse brings in an unrecognized field. The methods
    /// below either test it for null or pass it to the static UnknownFieldSet helpers.
    /// </summary>
    private global::Google.Protobuf.UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static global::Google.Protobuf.MessageParser<global::Romsg.MultiMessage> Parser => _parser;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor => global::Romsg.MGCommonReflection.Descriptor.MessageTypes[53];

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor => Descriptor;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MultiMessage()
    {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MultiMessage(global::Romsg.MultiMessage other) : this()
    {
        // RepeatedField.Clone also clones each message element, so editing entries in the copy
        // leaves the source's entries unchanged.
        messages_ = other.messages_.Clone();
        _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.MultiMessage Clone()
    {
        return new global::Romsg.MultiMessage(this);
    }

    /// <summary>Field number for the "messages" field.</summary>
    public const int MessagesFieldNumber = 1;

    /// <summary>
    /// Tag 10 is (field 1 &lt;&lt; 3) | wire type 2 (length-delimited). The codec writes each
    /// element as that tag, a length and the OneMessage bytes, and reads elements back with
    /// OneMessage.Parser.
    /// </summary>
    private static readonly Google.Protobuf.FieldCodec<global::Romsg.OneMessage> _repeated_messages_codec
        = Google.Protobuf.FieldCodec.ForMessage(10, global::Romsg.OneMessage.Parser);

    /// <summary>
    /// The list is readonly and never null, and there is no setter, so callers change it in place
    /// through Messages.
    /// </summary>
    private readonly global::Google.Protobuf.Collections.RepeatedField<global::Romsg.OneMessage> messages_
        = new global::Google.Protobuf.Collections.RepeatedField<global::Romsg.OneMessage>();

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.Collections.RepeatedField<global::Romsg.OneMessage> Messages => messages_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as global::Romsg.MultiMessage);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(global::Romsg.MultiMessage other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        // The lists are compared element by element in order, so the same entries in a different
        // order are unequal.
        if (!messages_.Equals(other.messages_)) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        // The hash starts at 1 and XORs in each part; equal instances hold equal lists and equal
        // unknown sets, so they get equal hashes.
        int hash = 1;
        hash ^= messages_.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString()
    {
        return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(global::Google.Protobuf.CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void global::Google.Protobuf.IBufferMessage.InternalWriteTo(ref global::Google.Protobuf.WriteContext output)
    {
        // Each element is written as its own tag-10 record. An empty list with no unknown fields
        // serializes to zero bytes.
        messages_.WriteTo(ref output, _repeated_messages_codec);
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        // This must count exactly the bytes InternalWriteTo emits, because an enclosing message
        // writes the result as a length prefix. Example: two 3-byte elements take 2 × (1 tag + 1
        // length + 3) = 10 bytes.
        size += messages_.CalculateSize(_repeated_messages_codec);
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(global::Romsg.MultiMessage other)
    {
        if (other == null)
        {
            return;
        }
        // The other message's entries are appended after the existing ones rather than replacing
        // them, so merging the same source twice adds its entries twice.
        messages_.Add(other.messages_);
        _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(global::Google.Protobuf.CodedInputStream input)
    {
        // This hands off to InternalMergeFrom, which keeps the current entries and appends the
        // parsed ones.
        input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void global::Google.Protobuf.IBufferMessage.InternalMergeFrom(ref global::Google.Protobuf.ParseContext input)
    {
        uint tag;
        // ReadTag returns 0 at the end of the input, which ends the loop.
        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 marks the end of a group. Returning here lets an enclosing group's parse
            // resume at the right position.
            if ((tag & 7) == 4)
            {
                return;
            }
            switch (tag)
            {
                default:
                    // Any other tag is stored as unknown instead of failing the parse. This
                    // includes field 1 arriving with a wire type other than 2.
                    _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10:
                {
                    // Each tag-10 record appends one OneMessage. Records anywhere in the input
                    // keep accumulating in read order.
                    messages_.AddEntriesFrom(ref input, _repeated_messages_codec);
                    break;
                }
            }
        }
    }
}
