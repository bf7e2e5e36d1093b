/*
 * Holds an int result code and an optional nested NpcInteractionReq, with conversion to and from
 * the protocol buffer binary form. Result is field 1, stored as a varint. Req is field 2, a
 * length-delimited nested message whose bytes and size come from NpcInteractionReq's own writer
 * and sizer. Writes go from WriteTo to InternalWriteTo, and parses go from MergeFrom or Parser to
 * InternalMergeFrom. Throughout, a zero Result and a null Req count as absent, and unrecognized
 * fields are kept and written back after the known ones.
 */
#pragma warning disable CS1591

namespace Romsg;

/// <summary>
/// Debugger windows show an instance through ToString, which gives its JSON diagnostic form.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class NpcInteractionRsp : global::Google.Protobuf.IMessage<global::Romsg.NpcInteractionRsp>, global::System.IEquatable<global::Romsg.NpcInteractionRsp>, global::Google.Protobuf.IDeepCloneable<global::Romsg.NpcInteractionRsp>, global::Google.Protobuf.IBufferMessage
{
    /// <summary>
    /// The factory gives each parse a fresh default instance for the bytes to be merged into.
    /// </summary>
    private static readonly global::Google.Protobuf.MessageParser<global::Romsg.NpcInteractionRsp> _parser
        = new global::Google.Protobuf.MessageParser<global::Romsg.NpcInteractionRsp>(() => new global::Romsg.NpcInteractionRsp());

    /// <summary>
    /// This stays null until a copy, merge or parse brings in an unrecognized field.
    /// </summary>
    private global::Google.Protobuf.UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static global::Google.Protobuf.MessageParser<global::Romsg.NpcInteractionRsp> Parser => _parser;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor => global::Romsg.MGCommonReflection.Descriptor.MessageTypes[55];

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor => Descriptor;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NpcInteractionRsp()
    {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NpcInteractionRsp(global::Romsg.NpcInteractionRsp other) : this()
    {
        result_ = other.result_;
        // NpcInteractionReq.Clone runs that class's copy constructor, which also calls Clone on
        // both Vec3 positions. As a result, the copy does not share the request object with the
        // source.
        req_ = other.req_ != null ? other.req_.Clone() : null;
        _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.NpcInteractionRsp Clone()
    {
        return new global::Romsg.NpcInteractionRsp(this);
    }

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 1;
    /// <summary>
    /// Zero means absent, so a zero Result is not written and cannot be told apart from an unset
    /// one.
    /// </summary>
    private int result_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Result
    {
        get { return result_; }
        set { result_ = value; }
    }

    /// <summary>Field number for the "req" field.</summary>
    public const int ReqFieldNumber = 2;
    /// <summary>
    /// Null means absent. The setter keeps the given reference, and merges and parses write into
    /// that same request object.
    /// </summary>
    private global::Romsg.NpcInteractionReq req_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.NpcInteractionReq Req
    {
        get { return req_; }
        set { req_ = value; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as global::Romsg.NpcInteractionRsp);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(global::Romsg.NpcInteractionRsp other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (Result != other.Result) return false;
        // NpcInteractionReq's Equals compares all seven request fields and its unknown fields.
        if (!Equals(Req, other.Req)) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        // Example: with Result = 2 and Req null, the hash is 1 ^ 2 = 3.
        if (Result != 0) hash ^= Result.GetHashCode();
        if (req_ != null) hash ^= Req.GetHashCode();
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
        if (Result != 0)
        {
            // Tag 8 is field 1 << 3 with wire type 0 (varint).
            output.WriteRawTag(8);
            output.WriteInt32(Result);
        }
        if (req_ != null)
        {
            // Tag 18 is (2 << 3) | 2. WriteMessage writes the request's length and then its own
            // fields.
            output.WriteRawTag(18);
            output.WriteMessage(Req);
        }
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
        if (Result != 0)
        {
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(Result);
        }
        if (req_ != null)
        {
            // Example: a Req holding only NpcUid = 300 is 3 bytes, so this adds 1 tag + 1 length +
            // 3 = 5.
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeMessageSize(Req);
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(global::Romsg.NpcInteractionRsp other)
    {
        if (other == null)
        {
            return;
        }
        // A zero Result in the other message leaves this one's value unchanged.
        if (other.Result != 0)
        {
            Result = other.Result;
        }
        if (other.req_ != null)
        {
            // An empty request is created if needed, then the other request is merged in. Its
            // non-zero fields overwrite, and its positions merge recursively.
            if (req_ == null)
            {
                Req = new global::Romsg.NpcInteractionReq();
            }
            Req.MergeFrom(other.Req);
        }
        // Unknown fields from both messages are combined, not replaced.
        _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(global::Google.Protobuf.CodedInputStream input)
    {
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
            // Wire type 4 ends a group, so parsing returns to the enclosing reader at that point.
            if ((tag & 7) == 4)
            {
                return;
            }
            switch (tag)
            {
                default:
                    // The switch matches the full tag, so an unlisted tag, or a known field with
                    // another wire type, is kept as unknown rather than failing the parse.
                    _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 8:
                {
                    // If tag 8 appears more than once, the last value read wins.
                    Result = input.ReadInt32();
                    break;
                }
                case 18:
                {
                    // An existing Req is reused, so repeated tag-18 records merge into one request
                    // instead of the last one replacing the others.
                    if (req_ == null)
                    {
                        Req = new global::Romsg.NpcInteractionReq();
                    }
                    input.ReadMessage(Req);
                    break;
                }
            }
        }
    }
}
