/*
 * MatchPenaltyData is a protobuf message with three 64-bit integer fields: Count, UnlockTime and
 * RemainingPunishTime. It writes only fields whose value is nonzero, computes the size the same
 * way, and parses by reading tags in a loop. Tags it does not recognise are kept in
 * _unknownFields, so they survive a parse-then-write round trip. The public WriteTo and
 * MergeFrom(CodedInputStream) go through the library's raw-message calls, which come back into the
 * buffer-based InternalWriteTo and InternalMergeFrom. Its descriptor is entry 0 of
 * MGMatchReflection's file descriptor.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>
  /// The debugger shows the JSON text that ToString produces.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class MatchPenaltyData : pb::IMessage<MatchPenaltyData>
      #pragma warning disable CS0618
      , pb::IBufferMessage
      #pragma warning restore CS0618
  {
    /// <summary>
    /// The parser is shared and static. Its factory lambda makes a fresh empty instance for each
    /// parse, and the input is then merged into that instance.
    /// </summary>
    private static readonly pb::MessageParser<MatchPenaltyData> _parser = new pb::MessageParser<MatchPenaltyData>(() => new MatchPenaltyData());
    /// <summary>
    /// Stays null until an unrecognised tag is read or another message's unknown fields are merged
    /// in. Every method that touches it checks for null first.
    /// </summary>
    private pb::UnknownFieldSet? _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<MatchPenaltyData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 is tied to this message's position in the reflection type table; reordering the
      // messages there makes this return another message's descriptor.
      get { return global::Romsg.MGMatchReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public MatchPenaltyData() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public MatchPenaltyData(MatchPenaltyData other) : this() {
      count_ = other.count_;
      unlockTime_ = other.unlockTime_;
      remainingPunishTime_ = other.remainingPunishTime_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public MatchPenaltyData Clone() {
      return new MatchPenaltyData(this);
    }

    /// <summary>Field number for the "count" field.</summary>
    public const int CountFieldNumber = 1;
    /// <summary>
    /// Defaults to 0, and 0 is also the value that is left off the wire.
    /// </summary>
    private long count_;

    public const int UnlockTimeFieldNumber = 2;
    /// <summary>
    /// The wire tag is field 2 shifted left by three with varint type 0, which gives 16.
    /// </summary>
    private long unlockTime_;

    public const int RemainingPunishTimeFieldNumber = 3;
    /// <summary>
    /// The wire tag is field 3 shifted left by three with varint type 0, which gives 24.
    /// </summary>
    private long remainingPunishTime_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public long Count {
      get { return count_; }
      set {
        // No range check is made; any long is accepted, including negative values.
        count_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public long UnlockTime {
      get { return unlockTime_; }
      set {
        unlockTime_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public long RemainingPunishTime {
      get { return remainingPunishTime_; }
      set {
        remainingPunishTime_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object? other) {
      // The as cast turns any non-MatchPenaltyData argument into null, which the typed overload
      // answers with false.
      return Equals(other as MatchPenaltyData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(MatchPenaltyData? other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Count != other.Count) return false;
      if (UnlockTime != other.UnlockTime) return false;
      if (RemainingPunishTime != other.RemainingPunishTime) return false;
      // The values of all three fields must match, and so must the unknown fields, so two messages
      // that differ only in unrecognised data are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each nonzero field, then the unknown fields. Zero
      // fields are skipped, which matches how they are omitted on the wire.
      int hash = 1;
      if (Count != 0L) hash ^= Count.GetHashCode();
      if (UnlockTime != 0L) hash ^= UnlockTime.GetHashCode();
      if (RemainingPunishTime != 0L) hash ^= RemainingPunishTime.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (Count != 0L) {
        // The tag 8 is field 1 shifted left by three with varint wire type 0. A zero Count writes
        // nothing at all.
        output.WriteRawTag(8);
        output.WriteInt64(Count);
      }
      if (UnlockTime != 0L) {
        output.WriteRawTag(16);
        output.WriteInt64(UnlockTime);
      }
      if (RemainingPunishTime != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(RemainingPunishTime);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Count != 0L) {
        // Each tag takes one byte because the field numbers are below 16. For example, Count = 300
        // needs a 2-byte varint, giving 3 bytes in total, while a negative value needs the full
        // 10-byte varint, giving 11.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Count);
      }
      if (UnlockTime != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(UnlockTime);
      }
      if (RemainingPunishTime != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(RemainingPunishTime);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(MatchPenaltyData other) {
      // Merging a null message changes nothing.
      if (other == null) {
        return;
      }
      // Only nonzero source values overwrite, so a merge can never reset a field back to 0.
      if (other.Count != 0L) {
        Count = other.Count;
      }
      if (other.UnlockTime != 0L) {
        UnlockTime = other.UnlockTime;
      }
      if (other.RemainingPunishTime != 0L) {
        RemainingPunishTime = other.RemainingPunishTime;
      }
      // Unknown fields from the other message are added to this one's set; they do not replace it.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage calls back into InternalMergeFrom below.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch (tag) {
          default:
            // Any tag not listed below goes to the unknown set instead of failing the parse. This
            // includes a known field number sent with another wire type, such as tag 10 for field
            // 1.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If the same field appears more than once, each read overwrites the last, so the
            // final occurrence wins.
            Count = input.ReadInt64();
            break;
          }
          case 16: {
            UnlockTime = input.ReadInt64();
            break;
          }
          case 24: {
            RemainingPunishTime = input.ReadInt64();
            break;
          }
        }
      }
    }
  }

}

#endregion Designer generated code
