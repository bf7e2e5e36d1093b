/*
 * Holds three maps from 64-bit integer keys to 64-bit integer values, exposed as OccupyScore,
 * PlayerHonor and PlayerValor, plus any unknown fields read from the wire. Each map is tied to a
 * static codec that fixes its field tag. Writing, sizing and parsing all use that same codec, so
 * the three operations stay in step. Writing emits the maps in field-number order and then the
 * unknown fields. Parsing dispatches on the tag to the matching map and keeps anything else as
 * unknown.
 */
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Romsg;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class TerritoryWarsGuildScoreBoard : IMessage<TerritoryWarsGuildScoreBoard>, IBufferMessage
{
    private UnknownFieldSet? _unknownFields;

    public const int OccupyScoreFieldNumber = 1;
    public const int PlayerHonorFieldNumber = 2;
    public const int PlayerValorFieldNumber = 3;

    public static MessageParser<TerritoryWarsGuildScoreBoard> Parser { get; } =
        new(() => new TerritoryWarsGuildScoreBoard());

    public static MessageDescriptor Descriptor => MGTerritoryWarsReflection.Descriptor.MessageTypes[38];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    /// <summary>
    /// The maps are readonly and exposed only through getters, so callers can change their contents
    /// but cannot replace a map. Only the copy constructor assigns them.
    /// </summary>
    private readonly MapField<long, long> occupyScore_ = new();
    private readonly MapField<long, long> playerHonor_ = new();
    private readonly MapField<long, long> playerValor_ = new();

    public TerritoryWarsGuildScoreBoard()
    {
    }

    public TerritoryWarsGuildScoreBoard(TerritoryWarsGuildScoreBoard other)
        : this()
    {
        // Each map is cloned so that the copy and the source can be changed independently.
        occupyScore_ = other.occupyScore_.Clone();
        playerHonor_ = other.playerHonor_.Clone();
        playerValor_ = other.playerValor_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public TerritoryWarsGuildScoreBoard Clone()
    {
        return new TerritoryWarsGuildScoreBoard(this);
    }

    public MapField<long, long> OccupyScore => occupyScore_;

    public MapField<long, long> PlayerHonor => playerHonor_;

    public MapField<long, long> PlayerValor => playerValor_;

    public override bool Equals(object? other)
    {
        return Equals(other as TerritoryWarsGuildScoreBoard);
    }

    public bool Equals(TerritoryWarsGuildScoreBoard? other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(other, this))
        {
            return true;
        }

        // MapField equality compares entries by key and value. Two boards with the same entries
        // added in a different order are therefore equal.
        if (!OccupyScore.Equals(other.OccupyScore))
        {
            return false;
        }
        if (!PlayerHonor.Equals(other.PlayerHonor))
        {
            return false;
        }
        if (!PlayerValor.Equals(other.PlayerValor))
        {
            return false;
        }

        return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        var hashCode = 1;
        // Each map's hash is mixed in even when the map is empty. The unknown fields, by contrast,
        // count only when present.
        hashCode ^= OccupyScore.GetHashCode();
        hashCode ^= PlayerHonor.GetHashCode();
        hashCode ^= PlayerValor.GetHashCode();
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
        // An empty map writes nothing. A board with three empty maps and no unknown fields
        // therefore serialises to zero bytes, which matches what CalculateSize reports.
        occupyScore_.WriteTo(ref output, _map_occupyScore_codec);
        playerHonor_.WriteTo(ref output, _map_playerHonor_codec);
        playerValor_.WriteTo(ref output, _map_playerValor_codec);
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    public int CalculateSize()
    {
        var size = 0;
        // This uses the same codecs as InternalWriteTo, so the size reported matches the bytes
        // actually written.
        size += occupyScore_.CalculateSize(_map_occupyScore_codec);
        size += playerHonor_.CalculateSize(_map_playerHonor_codec);
        size += playerValor_.CalculateSize(_map_playerValor_codec);
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    public void MergeFrom(TerritoryWarsGuildScoreBoard other)
    {
        if (other == null)
        {
            return;
        }

        // Each key from the other map is set here. For a key both maps share, the value from other
        // replaces this one.
        occupyScore_.MergeFrom(other.occupyScore_);
        playerHonor_.MergeFrom(other.playerHonor_);
        playerValor_.MergeFrom(other.playerValor_);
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

            switch (tag)
            {
                // Tag 10 is field 1 with wire type 2 (1 << 3 | 2). Entries are stored by key, so
                // if the same key arrives more than once, the last value read is kept.
                case 10:
                    {
                        occupyScore_.AddEntriesFrom(ref input, _map_occupyScore_codec);
                    }
                    break;
                // Tags 18 and 26 follow the same rule for fields 2 and 3.
                case 18:
                    {
                        playerHonor_.AddEntriesFrom(ref input, _map_playerHonor_codec);
                    }
                    break;
                case 26:
                    {
                        playerValor_.AddEntriesFrom(ref input, _map_playerValor_codec);
                    }
                    break;
                default:
                    // Unrecognised fields are kept here so they survive a round trip through parse
                    // and write.
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }

    /// <summary>
    /// Inside each entry, the key is field 1 (tag 8, varint) and the value is field 2 (tag 16,
    /// varint), both defaulting to 0. The last argument is the map's own tag, which must equal the
    /// case label that reads it in InternalMergeFrom.
    /// </summary>
    private static readonly MapField<long, long>.Codec _map_occupyScore_codec =
        new(FieldCodec.ForInt64(8, 0L), FieldCodec.ForInt64(16, 0L), 10);

    private static readonly MapField<long, long>.Codec _map_playerHonor_codec =
        new(FieldCodec.ForInt64(8, 0L), FieldCodec.ForInt64(16, 0L), 18);

    private static readonly MapField<long, long>.Codec _map_playerValor_codec =
        new(FieldCodec.ForInt64(8, 0L), FieldCodec.ForInt64(16, 0L), 26);
}
