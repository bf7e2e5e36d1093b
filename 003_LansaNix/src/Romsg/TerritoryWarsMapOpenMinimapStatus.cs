/*
 * Carries one boolean, IsOpen, as field 1, together with any unknown fields. False is the default
 * and is treated as absent: it is not written, not counted in the size, not mixed into the hash,
 * and not copied by MergeFrom. Writing and sizing test the same condition, so the size always
 * matches the bytes written.
 */
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Romsg;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class TerritoryWarsMapOpenMinimapStatus : IMessage<TerritoryWarsMapOpenMinimapStatus>, IBufferMessage
{
    private UnknownFieldSet? _unknownFields;

    public const int IsOpenFieldNumber = 1;

    /// <summary>
    /// Defaults to false, which is also the value an empty stream parses to.
    /// </summary>
    private bool isOpen_;

    public static MessageParser<TerritoryWarsMapOpenMinimapStatus> Parser { get; } =
        new(() => new TerritoryWarsMapOpenMinimapStatus());

    public static MessageDescriptor Descriptor => MGTerritoryWarsReflection.Descriptor.MessageTypes[37];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public TerritoryWarsMapOpenMinimapStatus()
    {
    }

    public TerritoryWarsMapOpenMinimapStatus(TerritoryWarsMapOpenMinimapStatus other)
        : this()
    {
        isOpen_ = other.isOpen_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public TerritoryWarsMapOpenMinimapStatus Clone()
    {
        return new TerritoryWarsMapOpenMinimapStatus(this);
    }

    public bool IsOpen
    {
        get => isOpen_;
        set => isOpen_ = value;
    }

    public override bool Equals(object? other)
    {
        return Equals(other as TerritoryWarsMapOpenMinimapStatus);
    }

    public bool Equals(TerritoryWarsMapOpenMinimapStatus? other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(other, this))
        {
            return true;
        }

        if (IsOpen != other.IsOpen)
        {
            return false;
        }

        return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        var hashCode = 1;
        // Only a true value is mixed in. With no unknown fields, true gives 1 ^ 1 = 0, while false
        // leaves the hash at 1.
        if (IsOpen)
        {
            hashCode ^= IsOpen.GetHashCode();
        }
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
        // Tag 8 is field 1 with wire type 0 (varint), computed as 1 << 3 | 0.
        if (IsOpen != false)
        {
            output.WriteRawTag(8);
            output.WriteBool(IsOpen);
        }
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    public int CalculateSize()
    {
        var size = 0;
        if (IsOpen != false)
        {
            // One byte for tag 8, plus one byte for the bool, which encodes as a single varint
            // byte.
            size += 1 + 1;
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    public void MergeFrom(TerritoryWarsMapOpenMinimapStatus other)
    {
        if (other == null)
        {
            return;
        }

        // A false in other cannot clear a true here, because false cannot be told apart from not
        // set.
        if (other.IsOpen != false)
        {
            IsOpen = other.IsOpen;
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
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                return;
            }

            // Each tag-8 read overwrites the previous value, so if field 1 appears twice the last
            // value wins.
            if (tag == 8)
            {
                IsOpen = input.ReadBool();
            }
            else
            {
                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
        }
    }
}
