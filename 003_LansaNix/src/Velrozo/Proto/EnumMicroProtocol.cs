/*
 * A protobuf message type that declares no fields, so parsing, writing, sizing, equality, hashing
 * and merging all act on the preserved unknown-field set alone. Bytes from a sender with more
 * fields still come back out on a parse-and-write round trip. Stream parsing runs through
 * ReadRawMessage into InternalMergeFrom, and writing runs through WriteRawMessage into
 * InternalWriteTo. The nested Types.Type enum lists the numeric message codes.
 */
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Velrozo.Proto;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class EnumMicroProtocol : IMessage<EnumMicroProtocol>, IMessage, IEquatable<EnumMicroProtocol>, IDeepCloneable<EnumMicroProtocol>, IBufferMessage
{
    private static readonly MessageParser<EnumMicroProtocol> _parser = new(() => new EnumMicroProtocol());

    private UnknownFieldSet _unknownFields;

    public static MessageParser<EnumMicroProtocol> Parser => _parser;

    /// <summary>
    /// Position 8 in the file descriptor's message list. Reordering the messages in the schema
    /// shifts this index.
    /// </summary>
    public static MessageDescriptor Descriptor => CommonServiceReflection.Descriptor.MessageTypes[8];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public EnumMicroProtocol()
    {
    }

    public EnumMicroProtocol(EnumMicroProtocol other) : this()
    {
        // The unknown fields are the only state, so copying them is the whole deep copy that Clone
        // relies on.
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public EnumMicroProtocol Clone()
    {
        return new EnumMicroProtocol(this);
    }

    public override bool Equals(object other)
    {
        return Equals(other as EnumMicroProtocol);
    }

    public bool Equals(EnumMicroProtocol other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(other, this))
        {
            return true;
        }

        // The static object.Equals treats two null sets as equal, so two empty messages compare
        // equal.
        return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        // The hash stays 1 when there are no unknown fields, which agrees with Equals for empty
        // messages.
        var hash = 1;

        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }

        return hash;
    }

    public override string ToString()
    {
        return JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(CodedOutputStream output)
    {
        // This ends in InternalWriteTo, which writes nothing when _unknownFields is null. An empty
        // message therefore encodes to zero bytes, matching CalculateSize returning 0.
        output.WriteRawMessage(this);
    }

    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    public int CalculateSize()
    {
        var size = 0;

        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }

        return size;
    }

    public void MergeFrom(EnumMicroProtocol other)
    {
        if (other == null)
        {
            return;
        }

        // Another message's unknown fields are added to this one's, and a null argument changes
        // nothing.
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;

        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 in the low three bits marks the end of a group, so parsing stops there
            // when this message is embedded as a group. A tag of 0 ends the loop at the end of
            // input.
            if ((tag & 7) == 4)
            {
                return;
            }

            // Every other field, whatever its number, is kept as unknown.
            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
        }
    }

    public static class Types
    {
        /// <summary>
        /// The values start at 33 and skip 38.
        /// </summary>
        public enum Type
        {
            [OriginalName("MicroRequest")]
            MicroRequest = 33,

            [OriginalName("MicroResponse")]
            MicroResponse = 34,

            [OriginalName("MicroPush")]
            MicroPush = 35,

            [OriginalName("MicroRegister")]
            MicroRegister = 36,

            [OriginalName("MicroDeregister")]
            MicroDeregister = 37,

            [OriginalName("MicroStatefulMsg")]
            MicroStatefulMsg = 39,

            [OriginalName("MicroRegisterAck")]
            MicroRegisterAck = 40,

            [OriginalName("MicroDeregisterAck")]
            MicroDeregisterAck = 41,
        }
    }
}
