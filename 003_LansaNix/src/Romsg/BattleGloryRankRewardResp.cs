/*
 * Represents a protobuf message that carries an int32 result code and an int32-to-int32 map.
 * Parsing goes through InternalMergeFrom, which dispatches on each wire tag. Writing goes through
 * InternalWriteTo, and CalculateSize must count exactly the bytes that WriteTo emits. Unrecognized
 * fields are kept in _unknownFields so that a parse-then-write round trip preserves them.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Romsg;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class BattleGloryRankRewardResp
    : IMessage<BattleGloryRankRewardResp>, System.IEquatable<BattleGloryRankRewardResp>, IBufferMessage
{
    /// <summary>
    /// Stays null until an unrecognized tag is read or merged in, and every use checks for null, so
    /// null simply means no unknown fields.
    /// </summary>
    private UnknownFieldSet _unknownFields;

    public const int ResultFieldNumber = 1;
    public const int ReceiveResultFieldNumber = 2;

    [DebuggerNonUserCode]
    public static MessageParser<BattleGloryRankRewardResp> Parser { get; } =
        new MessageParser<BattleGloryRankRewardResp>(() => new BattleGloryRankRewardResp());

    [DebuggerNonUserCode]
    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor =>
        MGSeasonPageReflection.Descriptor.MessageTypes[0];

    [DebuggerNonUserCode]
    Google.Protobuf.Reflection.MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode]
    public BattleGloryRankRewardResp() { }

    [DebuggerNonUserCode]
    public BattleGloryRankRewardResp(BattleGloryRankRewardResp other) : this()
    {
        Result = other.Result;
        // Cloning the map and unknown fields gives the copy its own entries, so later edits to one
        // message never show up in the other.
        receiveResult_ = other.receiveResult_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    public BattleGloryRankRewardResp Clone() => new BattleGloryRankRewardResp(this);

    // field 1: int32 Result
    [DebuggerNonUserCode]
    public int Result { get; set; }

    // field 2: map<int32, int32> receiveResult
    private readonly MapField<int, int> receiveResult_ = new MapField<int, int>();
    [DebuggerNonUserCode]
    public MapField<int, int> ReceiveResult => receiveResult_;

    /// <summary>
    /// Tags are (field &lt;&lt; 3) | wire type: the key is 8 (field 1, varint), the value is 16
    /// (field 2, varint) and each entry is 18 (field 2, length-delimited).
    /// </summary>
    private static readonly MapField<int, int>.Codec _map_receiveResult_codec =
        new MapField<int, int>.Codec(FieldCodec.ForInt32(8), FieldCodec.ForInt32(16), 18);

    [DebuggerNonUserCode]
    public override bool Equals(object other) => Equals(other as BattleGloryRankRewardResp);

    [DebuggerNonUserCode]
    public bool Equals(BattleGloryRankRewardResp other)
    {
        if (other == null) return false;
        if (ReferenceEquals(other, this)) return true;
        if (Result != other.Result) return false;
        if (!ReceiveResult.Equals(other.ReceiveResult)) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    public override int GetHashCode()
    {
        int hash = 1;
        // A zero Result is skipped, as in writing and sizing, so equal messages hash alike whether
        // or not zero was set explicitly.
        if (Result != 0) hash ^= Result.GetHashCode();
        hash ^= ReceiveResult.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode]
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    [DebuggerNonUserCode]
    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    [DebuggerNonUserCode]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        // Zero is the proto3 default and is left off the wire, and tag 8 marks field 1 as a
        // varint.
        if (Result != 0)
        {
            output.WriteRawTag(8);
            output.WriteInt32(Result);
        }
        receiveResult_.WriteTo(ref output, _map_receiveResult_codec);
        if (_unknownFields != null) _unknownFields.WriteTo(ref output);
    }

    [DebuggerNonUserCode]
    public int CalculateSize()
    {
        int size = 0;
        // One byte goes to the tag plus the varint length; for example, Result = 300 needs 1 + 2 =
        // 3 bytes.
        if (Result != 0) size += 1 + CodedOutputStream.ComputeInt32Size(Result);
        size += receiveResult_.CalculateSize(_map_receiveResult_codec);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    [DebuggerNonUserCode]
    public void MergeFrom(BattleGloryRankRewardResp other)
    {
        if (other == null) return;
        // Only a nonzero Result overwrites, so merging a message whose Result is zero keeps the
        // current value.
        if (other.Result != 0) Result = other.Result;
        receiveResult_.MergeFrom(other.receiveResult_);
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    [DebuggerNonUserCode]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 ends a group, so parsing stops here when this message is embedded inside
            // a group.
            if ((tag & 7) == 4) return;
            switch (tag)
            {
                default:
                    // Unrecognized tags are stored rather than dropped, which lets them be written
                    // back out unchanged.
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 8:
                    Result = input.ReadInt32();
                    break;
                case 18:
                    // Each tag-18 occurrence holds one key/value entry and is added to the map.
                    receiveResult_.AddEntriesFrom(ref input, _map_receiveResult_codec);
                    break;
            }
        }
    }
}
