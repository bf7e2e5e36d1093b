/*
 * Carries a list of TerritoryWarsMapInfo messages plus unknown fields. The list is read and
 * written through one static codec for field 1, so parsing, writing and sizing agree on its tag
 * and element parser. Merging and parsing both append to the list rather than replacing it.
 */
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Romsg;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class TerritoryWarsMapNotify : IMessage<TerritoryWarsMapNotify>, IBufferMessage
{
    private UnknownFieldSet? _unknownFields;

    public const int MapInfoFieldNumber = 1;

    public static MessageParser<TerritoryWarsMapNotify> Parser { get; } = new(() => new TerritoryWarsMapNotify());

    public static MessageDescriptor Descriptor => MGTerritoryWarsReflection.Descriptor.MessageTypes[36];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    /// <summary>
    /// The list is readonly and exposed only through a getter. Callers can add or remove items but
    /// cannot swap out the list itself.
    /// </summary>
    private readonly RepeatedField<TerritoryWarsMapInfo> mapInfo_ = new();

    public TerritoryWarsMapNotify()
    {
    }

    public TerritoryWarsMapNotify(TerritoryWarsMapNotify other)
        : this()
    {
        // Cloning gives the copy its own list, so adding to or removing from one list does not
        // change the other.
        mapInfo_ = other.mapInfo_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public TerritoryWarsMapNotify Clone()
    {
        return new TerritoryWarsMapNotify(this);
    }

    public RepeatedField<TerritoryWarsMapInfo> MapInfo => mapInfo_;

    public override bool Equals(object? other)
    {
        return Equals(other as TerritoryWarsMapNotify);
    }

    public bool Equals(TerritoryWarsMapNotify? other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(other, this))
        {
            return true;
        }

        // RepeatedField equality compares items in order. The same items in a different order are
        // not equal.
        if (!mapInfo_.Equals(other.mapInfo_))
        {
            return false;
        }

        return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        var hashCode = 1;
        hashCode ^= mapInfo_.GetHashCode();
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
        // Each element is written as its own length-delimited record under tag 10. An empty list
        // writes nothing.
        mapInfo_.WriteTo(ref output, _repeated_mapInfo_codec);
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    public int CalculateSize()
    {
        var size = 0;
        size += mapInfo_.CalculateSize(_repeated_mapInfo_codec);
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    public void MergeFrom(TerritoryWarsMapNotify other)
    {
        if (other == null)
        {
            return;
        }

        // Other's items are appended after this list's items rather than replacing them. For
        // example, merging three items into a list of two gives five.
        mapInfo_.Add(other.mapInfo_);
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

            // Tag 10 is field 1 with wire type 2 (1 << 3 | 2), the length-delimited form that each
            // element uses.
            if (tag == 10)
            {
                // Parsed items are added to the existing ones. Parsing into a message that already
                // has items extends its list.
                mapInfo_.AddEntriesFrom(ref input, _repeated_mapInfo_codec);
            }
            else
            {
                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
        }
    }

    /// <summary>
    /// Each element is parsed as a nested message by TerritoryWarsMapInfo.Parser.
    /// </summary>
    private static readonly FieldCodec<TerritoryWarsMapInfo> _repeated_mapInfo_codec =
        FieldCodec.ForMessage(10, TerritoryWarsMapInfo.Parser);
}
