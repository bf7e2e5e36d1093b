/*
 * Holds a message with six optional integer fields (an int Id and five longs) and converts it to
 * and from the protocol buffer wire format. Each setter sets one bit in _hasBits0, and the
 * getters, hashing, size calculation, merging and writing all check those bits, so a field
 * explicitly set to zero is written while an unset one is not. Parsing goes from
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which assigns known tags through the setters
 * and keeps any other tag in _unknownFields. Writing goes from WriteTo into InternalWriteTo, which
 * emits the set fields in ascending field-number order and then the kept unknown fields.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code
namespace Romsg {
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class RestrictInfoIncrement : pb::IMessage<RestrictInfoIncrement>
      , global::System.IEquatable<RestrictInfoIncrement>
      , pb::IBufferMessage
      {
    /// <summary>
    /// Shared parser whose factory lambda builds a fresh empty instance for each parse, which is
    /// then filled through MergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<RestrictInfoIncrement> _parser = new pb::MessageParser<RestrictInfoIncrement>(() => new RestrictInfoIncrement());
    /// <summary>
    /// Tags that InternalMergeFrom did not recognise; stays null until the first such tag is read
    /// or merged in from another message.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bitmask: 1 = Id, 2 = Count, 4 = LastRecoverTime, 8 = HistoryUseCount, 16 =
    /// NextRecoverTime, 32 = LimitCount.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<RestrictInfoIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looked up by position in the message list of MGDBIncrementReflection's file descriptor, so
      // the index must match where this message sits in that list.
      get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[29]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public RestrictInfoIncrement() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public RestrictInfoIncrement(RestrictInfoIncrement other) : this() {
      // Copying the bitmask together with the raw backing values keeps a cleared field reading as
      // its default in the copy, even if a stale value remains in its backing field.
      _hasBits0 = other._hasBits0;
      id_ = other.id_;
      count_ = other.count_;
      lastRecoverTime_ = other.lastRecoverTime_;
      historyUseCount_ = other.historyUseCount_;
      nextRecoverTime_ = other.nextRecoverTime_;
      limitCount_ = other.limitCount_;
      // The copy gets its own unknown-field set, so later merges into either message do not change
      // the other.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public RestrictInfoIncrement Clone() {
      return new RestrictInfoIncrement(this);
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 10;
    /// <summary>
    /// Returned by the getter whenever bit 1 is clear, whatever id_ holds.
    /// </summary>
    private readonly static int IdDefaultValue = 0;

    private int id_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Id {
      get { if ((_hasBits0 & 1) != 0) { return id_; } else { return IdDefaultValue; } }
      set {
        _hasBits0 |= 1;
        id_ = value;
      }
    }
    /// <summary>Gets whether the "id" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasId {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "id" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearId() {
      // Only the bit is cleared; id_ keeps its old value, but the getter now returns 0 and the
      // field is no longer hashed or written.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "count" field.</summary>
    public const int CountFieldNumber = 20;
    private readonly static long CountDefaultValue = 0L;

    private long count_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Count {
      // Same pattern as Id, using bit 2; the other four long fields use bits 4, 8, 16 and 32 in
      // the same way.
      get { if ((_hasBits0 & 2) != 0) { return count_; } else { return CountDefaultValue; } }
      set {
        _hasBits0 |= 2;
        count_ = value;
      }
    }
    /// <summary>Gets whether the "count" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasCount {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "count" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearCount() {
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "last_recover_time" field.</summary>
    public const int LastRecoverTimeFieldNumber = 30;
    private readonly static long LastRecoverTimeDefaultValue = 0L;

    private long lastRecoverTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long LastRecoverTime {
      get { if ((_hasBits0 & 4) != 0) { return lastRecoverTime_; } else { return LastRecoverTimeDefaultValue; } }
      set {
        _hasBits0 |= 4;
        lastRecoverTime_ = value;
      }
    }
    /// <summary>Gets whether the "last_recover_time" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasLastRecoverTime {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "last_recover_time" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearLastRecoverTime() {
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "history_use_count" field.</summary>
    public const int HistoryUseCountFieldNumber = 40;
    private readonly static long HistoryUseCountDefaultValue = 0L;

    private long historyUseCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long HistoryUseCount {
      get { if ((_hasBits0 & 8) != 0) { return historyUseCount_; } else { return HistoryUseCountDefaultValue; } }
      set {
        _hasBits0 |= 8;
        historyUseCount_ = value;
      }
    }
    /// <summary>Gets whether the "history_use_count" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasHistoryUseCount {
      get { return (_hasBits0 & 8) != 0; }
    }
    /// <summary>Clears the value of the "history_use_count" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearHistoryUseCount() {
      _hasBits0 &= ~8;
    }

    /// <summary>Field number for the "next_recover_time" field.</summary>
    public const int NextRecoverTimeFieldNumber = 50;
    private readonly static long NextRecoverTimeDefaultValue = 0L;

    private long nextRecoverTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long NextRecoverTime {
      get { if ((_hasBits0 & 16) != 0) { return nextRecoverTime_; } else { return NextRecoverTimeDefaultValue; } }
      set {
        _hasBits0 |= 16;
        nextRecoverTime_ = value;
      }
    }
    /// <summary>Gets whether the "next_recover_time" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasNextRecoverTime {
      get { return (_hasBits0 & 16) != 0; }
    }
    /// <summary>Clears the value of the "next_recover_time" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearNextRecoverTime() {
      _hasBits0 &= ~16;
    }

    /// <summary>Field number for the "limit_count" field.</summary>
    public const int LimitCountFieldNumber = 60;
    private readonly static long LimitCountDefaultValue = 0L;

    private long limitCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long LimitCount {
      get { if ((_hasBits0 & 32) != 0) { return limitCount_; } else { return LimitCountDefaultValue; } }
      set {
        _hasBits0 |= 32;
        limitCount_ = value;
      }
    }
    /// <summary>Gets whether the "limit_count" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasLimitCount {
      get { return (_hasBits0 & 32) != 0; }
    }
    /// <summary>Clears the value of the "limit_count" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearLimitCount() {
      _hasBits0 &= ~32;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A null argument or one of another type becomes null through the as-cast and so compares
      // unequal.
      return Equals(other as RestrictInfoIncrement);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(RestrictInfoIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares through the getters, so a field that is unset on one side and explicitly set to 0
      // on the other counts as equal here.
      if (Id != other.Id) return false;
      if (Count != other.Count) return false;
      if (LastRecoverTime != other.LastRecoverTime) return false;
      if (HistoryUseCount != other.HistoryUseCount) return false;
      if (NextRecoverTime != other.NextRecoverTime) return false;
      if (LimitCount != other.LimitCount) return false;
      // The static object.Equals treats two null unknown-field sets as equal and otherwise defers
      // to the set's own comparison.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts from 1 and XORs in the hash of each field whose presence bit is set, then the
      // unknown fields if any.
      int hash = 1;
      if (HasId) hash ^= Id.GetHashCode();
      if (HasCount) hash ^= Count.GetHashCode();
      if (HasLastRecoverTime) hash ^= LastRecoverTime.GetHashCode();
      if (HasHistoryUseCount) hash ^= HistoryUseCount.GetHashCode();
      if (HasNextRecoverTime) hash ^= NextRecoverTime.GetHashCode();
      if (HasLimitCount) hash ^= LimitCount.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage routes back into InternalWriteTo below through the IBufferMessage
      // interface.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (HasId) {
        // Tag 80 is field number 10 shifted left by 3 with varint wire type 0, and it fits in one
        // byte.
        output.WriteRawTag(80);
        output.WriteInt32(Id);
      }
      if (HasCount) {
        // Field 20 gives tag 160, which needs two varint bytes: 160 (low seven bits 32 plus the
        // continuation bit) followed by 1.
        output.WriteRawTag(160, 1);
        output.WriteInt64(Count);
      }
      if (HasLastRecoverTime) {
        // Field 30 gives tag 240, written as bytes 240 and 1.
        output.WriteRawTag(240, 1);
        output.WriteInt64(LastRecoverTime);
      }
      if (HasHistoryUseCount) {
        // Field 40 gives tag 320, written as bytes 192 and 2.
        output.WriteRawTag(192, 2);
        output.WriteInt64(HistoryUseCount);
      }
      if (HasNextRecoverTime) {
        // Field 50 gives tag 400, written as bytes 144 and 3; field 60 below gives 480, written as
        // 224 and 3.
        output.WriteRawTag(144, 3);
        output.WriteInt64(NextRecoverTime);
      }
      if (HasLimitCount) {
        output.WriteRawTag(224, 3);
        output.WriteInt64(LimitCount);
      }
      if (_unknownFields != null) {
        // Unknown fields go after all known ones, so a parse and re-write keeps them but may move
        // them relative to the known fields.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Adds tag length plus varint length for each set field; for example Id = 5 and Count = 300
      // give (1 + 1) + (2 + 2) = 6 bytes.
      int size = 0;
      if (HasId) {
        // A negative Id is sign-extended to a 64-bit varint and takes 10 bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Id);
      }
      if (HasCount) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(Count);
      }
      if (HasLastRecoverTime) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(LastRecoverTime);
      }
      if (HasHistoryUseCount) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(HistoryUseCount);
      }
      if (HasNextRecoverTime) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(NextRecoverTime);
      }
      if (HasLimitCount) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(LimitCount);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(RestrictInfoIncrement other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only fields set on the other message overwrite this one; if other has just Count = 7 set,
      // this keeps its own Id and the rest, and Count becomes 7 with bit 2 set.
      if (other.HasId) {
        Id = other.Id;
      }
      if (other.HasCount) {
        Count = other.Count;
      }
      if (other.HasLastRecoverTime) {
        LastRecoverTime = other.LastRecoverTime;
      }
      if (other.HasHistoryUseCount) {
        HistoryUseCount = other.HistoryUseCount;
      }
      if (other.HasNextRecoverTime) {
        NextRecoverTime = other.NextRecoverTime;
      }
      if (other.HasLimitCount) {
        LimitCount = other.LimitCount;
      }
      // Unknown fields from both messages are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage drives InternalMergeFrom below, so parsing into an already filled message
      // merges into it instead of resetting it.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of a group, and returning here hands control back to the
        // enclosing reader.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag not listed below, including a known field number sent with another wire
            // type, is stored in the unknown-field set.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 80: {
            // Each case goes through the setter, so presence bits get set, and a field that
            // appears more than once keeps its last value.
            Id = input.ReadInt32();
            break;
          }
          case 160: {
            // Here the tag is the decoded number 160, not the two raw bytes written by
            // InternalWriteTo.
            Count = input.ReadInt64();
            break;
          }
          case 240: {
            LastRecoverTime = input.ReadInt64();
            break;
          }
          case 320: {
            HistoryUseCount = input.ReadInt64();
            break;
          }
          case 400: {
            NextRecoverTime = input.ReadInt64();
            break;
          }
          case 480: {
            LimitCount = input.ReadInt64();
            break;
          }
        }
      }
    }
  }

}

#endregion Designer generated code
