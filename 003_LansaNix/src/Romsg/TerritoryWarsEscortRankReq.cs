/*
 * Represents a message with no declared fields, so its only state is the unknown fields kept from
 * parsing. Parsing, writing, sizing, equality and hashing each pass that unknown-field set
 * through, so bytes read from a stream are written back unchanged. The stream-based WriteTo and
 * MergeFrom hand off to the explicit IBufferMessage methods, which do the work.
 */
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Romsg;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class TerritoryWarsEscortRankReq : IMessage<TerritoryWarsEscortRankReq>, IBufferMessage
{
    private UnknownFieldSet? _unknownFields;

    public static MessageParser<TerritoryWarsEscortRankReq> Parser { get; } =
        new(() => new TerritoryWarsEscortRankReq());

    /// <summary>
    /// This is looked up by position in the reflection descriptor's message list, so the index must
    /// match this message's place there.
    /// </summary>
    public static MessageDescriptor Descriptor => MGTerritoryWarsReflection.Descriptor.MessageTypes[39];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public TerritoryWarsEscortRankReq()
    {
    }

    public TerritoryWarsEscortRankReq(TerritoryWarsEscortRankReq other)
        : this()
    {
        // The set is cloned rather than shared, so later merges into the copy do not change the
        // source.
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public TerritoryWarsEscortRankReq Clone()
    {
        return new TerritoryWarsEscortRankReq(this);
    }

    public override bool Equals(object? other)
    {
        return Equals(other as TerritoryWarsEscortRankReq);
    }

    public bool Equals(TerritoryWarsEscortRankReq? other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(other, this))
        {
            return true;
        }

        return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        var hashCode = 1;
        if (_unknownFields != null)
        {
            hashCode ^= _unknownFields.GetHashCode();
        }
        return hashCode;
    }

    public override string ToString()
    {
        return JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(CodedOutputStream output)
    {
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

    public void MergeFrom(TerritoryWarsEscortRankReq other)
    {
        if (other == null)
        {
            return;
        }

        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        // ReadTag returns 0 at the end of the input, which ends the loop.
        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 marks an end-group tag. Returning here leaves that tag to the parser of
            // the enclosing group.
            if ((tag & 7) == 4)
            {
                return;
            }

            // Every field, whatever its number, is stored here so that writing emits it again.
            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
        }
    }
}
