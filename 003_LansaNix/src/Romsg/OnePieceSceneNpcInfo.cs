/*
 * Holds one message of five 64-bit fields, a map of long to long plus four scalar longs, and
 * converts it to and from the protobuf wire format. Reading goes MergeFrom(CodedInputStream) to
 * ReadRawMessage to InternalMergeFrom, and writing goes WriteTo to WriteRawMessage to
 * InternalWriteTo. CalculateSize must skip exactly the fields that InternalWriteTo skips, so the
 * two stay in step. A scalar equal to zero is never written and never copied by MergeFrom, so zero
 * and "unset" cannot be told apart. Tags the code does not know are kept in _unknownFields, and
 * they are written back out again on the next write.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {
  #region Messages
  /// <summary>
  /// A mutable message: setters take any long, including negatives, and the map can be changed in
  /// place through NpcPointInfo.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class OnePieceSceneNpcInfo : pb::IMessage<OnePieceSceneNpcInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Stays null until an unknown tag is read or merged in; WriteTo, CalculateSize and GetHashCode
    /// all check for null before use.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Builds each instance through the parameterless constructor and then fills it through
    /// MergeFrom.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    public static pb::MessageParser<OnePieceSceneNpcInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up the entry at position 66 of the MGActivityReflection file descriptor's message
      // list, so it depends on that list's order.
      get { return global::Romsg.MGActivityReflection.Descriptor.MessageTypes[66]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    private static readonly pb::MessageParser<OnePieceSceneNpcInfo> _parser = new pb::MessageParser<OnePieceSceneNpcInfo>(() => new OnePieceSceneNpcInfo());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    public OnePieceSceneNpcInfo() {
    }

    /// <summary>
    /// Gives a deep copy: the map and the unknown fields are cloned, so changing the copy leaves
    /// this instance unchanged.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    public OnePieceSceneNpcInfo(OnePieceSceneNpcInfo other) : this() {
      npcPointInfo_ = other.npcPointInfo_.Clone();
      sceneGuid_ = other.sceneGuid_;
      sceneEntry_ = other.sceneEntry_;
      sceneLineId_ = other.sceneLineId_;
      sceneNpcRoundCount_ = other.sceneNpcRoundCount_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    public OnePieceSceneNpcInfo Clone() {
      return new OnePieceSceneNpcInfo(this);
    }

    /// <summary>Field number for the "NpcPointInfo" field.</summary>
    public const int NpcPointInfoFieldNumber = 1;
    /// <summary>
    /// Each map entry goes out under tag 10, which is field 1 with wire type 2. Inside the entry,
    /// the key uses tag 8 and the value uses tag 16, and both are varint longs that default to 0.
    /// </summary>
    private static readonly pbc::MapField<long, long>.Codec _map_npcPointInfo_codec
        = new pbc::MapField<long, long>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForInt64(16, 0L), 10);
    /// <summary>
    /// Read-only, so the same map object lives for the whole life of the message; callers change
    /// its contents and never replace it.
    /// </summary>
    private readonly pbc::MapField<long, long> npcPointInfo_ = new pbc::MapField<long, long>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    public pbc::MapField<long, long> NpcPointInfo {
      get { return npcPointInfo_; }
    }

    /// <summary>Field number for the "SceneGuid" field.</summary>
    public const int SceneGuidFieldNumber = 2;
    private long sceneGuid_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    public long SceneGuid {
      get { return sceneGuid_; }
      set {
        sceneGuid_ = value;
      }
    }

    /// <summary>Field number for the "SceneEntry" field.</summary>
    public const int SceneEntryFieldNumber = 3;
    private long sceneEntry_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    public long SceneEntry {
      get { return sceneEntry_; }
      set {
        sceneEntry_ = value;
      }
    }

    /// <summary>Field number for the "SceneLineId" field.</summary>
    public const int SceneLineIdFieldNumber = 4;
    private long sceneLineId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    public long SceneLineId {
      get { return sceneLineId_; }
      set {
        sceneLineId_ = value;
      }
    }

    /// <summary>Field number for the "SceneNpcRoundCount" field.</summary>
    public const int SceneNpcRoundCountFieldNumber = 5;
    private long sceneNpcRoundCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    public long SceneNpcRoundCount {
      get { return sceneNpcRoundCount_; }
      set {
        sceneNpcRoundCount_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    public override bool Equals(object other) {
      return Equals(other as OnePieceSceneNpcInfo);
    }

    /// <summary>
    /// Compares the map by its contents, then each scalar, then the unknown fields, so two messages
    /// that differ only in unknown data are not equal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    public bool Equals(OnePieceSceneNpcInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!NpcPointInfo.Equals(other.NpcPointInfo)) return false;
      if (SceneGuid != other.SceneGuid) return false;
      if (SceneEntry != other.SceneEntry) return false;
      if (SceneLineId != other.SceneLineId) return false;
      if (SceneNpcRoundCount != other.SceneNpcRoundCount) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    public override int GetHashCode() {
      // Zero-valued scalars are skipped; since a zero long hashes to 0, XOR-ing it in would not
      // change the result anyway, so this still agrees with Equals.
      int hash = 1;
      hash ^= NpcPointInfo.GetHashCode();
      if (SceneGuid != 0L) {
        hash ^= SceneGuid.GetHashCode();
      }
      if (SceneEntry != 0L) {
        hash ^= SceneEntry.GetHashCode();
      }
      if (SceneLineId != 0L) {
        hash ^= SceneLineId.GetHashCode();
      }
      if (SceneNpcRoundCount != 0L) {
        hash ^= SceneNpcRoundCount.GetHashCode();
      }
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    public override string ToString() {
      // Renders the message as JSON text for debugging only; the DebuggerDisplay attribute on the
      // class uses it too.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields go out in field-number order: the map entries first, then fields 2 to 5, then any
      // unknown fields.
      npcPointInfo_.WriteTo(ref output, _map_npcPointInfo_codec);
      if (SceneGuid != 0L) {
        // Tag 16 is (2 << 3) | 0, meaning field 2 encoded as a varint; tags 24, 32 and 40 follow
        // the same rule for fields 3 to 5.
        output.WriteRawTag(16);
        output.WriteInt64(SceneGuid);
      }
      if (SceneEntry != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(SceneEntry);
      }
      if (SceneLineId != 0L) {
        output.WriteRawTag(32);
        output.WriteInt64(SceneLineId);
      }
      if (SceneNpcRoundCount != 0L) {
        output.WriteRawTag(40);
        output.WriteInt64(SceneNpcRoundCount);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    public int CalculateSize() {
      int size = 0;
      size += npcPointInfo_.CalculateSize(_map_npcPointInfo_codec);
      if (SceneGuid != 0L) {
        // The 1 is the tag byte, because every field number here is below 16. For example,
        // SceneGuid = 300 takes a 2-byte varint, so it adds 3 bytes; a negative value always takes
        // a 10-byte varint, so it adds 11.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(SceneGuid);
      }
      if (SceneEntry != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(SceneEntry);
      }
      if (SceneLineId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(SceneLineId);
      }
      if (SceneNpcRoundCount != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(SceneNpcRoundCount);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    public void MergeFrom(OnePieceSceneNpcInfo other) {
      // A null source does nothing and leaves this instance unchanged.
      if (other == null) {
        return;
      }
      // Entries from other are added in; a key already present takes the value from other.
      npcPointInfo_.MergeFrom(other.npcPointInfo_);
      // A zero in other counts as unset, so merging cannot reset a field of this instance to 0.
      if (other.SceneGuid != 0L) {
        SceneGuid = other.SceneGuid;
      }
      if (other.SceneEntry != 0L) {
        SceneEntry = other.SceneEntry;
      }
      if (other.SceneLineId != 0L) {
        SceneLineId = other.SceneLineId;
      }
      if (other.SceneNpcRoundCount != 0L) {
        SceneNpcRoundCount = other.SceneNpcRoundCount;
      }
      // Unknown fields from both messages are combined, not replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, and that ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 is an end-group marker. Returning here hands control back to whoever is
      // reading the enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag without a case, including a known field number sent with an unexpected wire
            // type, is stored whole so it can be written back later.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Each tag 10 carries a single entry, so a map with several entries arrives as several
            // tag-10 records.
            npcPointInfo_.AddEntriesFrom(ref input, _map_npcPointInfo_codec);
            break;
          }
          case 16: {
            // When a scalar field shows up more than once in the input, each read overwrites the
            // last, so the final value wins.
            SceneGuid = input.ReadInt64();
            break;
          }
          case 24: {
            SceneEntry = input.ReadInt64();
            break;
          }
          case 32: {
            SceneLineId = input.ReadInt64();
            break;
          }
          case 40: {
            SceneNpcRoundCount = input.ReadInt64();
            break;
          }
        }
      }
    }
  }
  #endregion
}

#endregion Designer generated code
