/*
 * Holds a protobuf message with three optional scalar fields: an int64 expire_ts and two int32
 * counters, ask_times and receive_times. Each field's presence is tracked by one bit in _hasBits0.
 * Setters turn a bit on and Clear methods turn it off, while the getters, equality, hashing,
 * serialization and merging all read those bits through the Has properties. Parsing goes through
 * Parser or MergeFrom(CodedInputStream) into InternalMergeFrom, and writing goes through WriteTo
 * into InternalWriteTo, with CalculateSize giving the matching byte count. Fields the schema does
 * not name are kept in _unknownFields and written back after the known ones.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

#region Messages
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class FragmentGatherDailyIncrement : pb::IMessage<FragmentGatherDailyIncrement>
    , pb::IBufferMessage
{
    /// <summary>
    /// The factory builds an empty instance that parsing then fills, so every parsed message starts
    /// with all presence bits off.
    /// </summary>
    private static readonly pb::MessageParser<FragmentGatherDailyIncrement> _parser = new pb::MessageParser<FragmentGatherDailyIncrement>(() => new FragmentGatherDailyIncrement());
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bits are 1 for expire_ts, 2 for ask_times and 4 for receive_times. A field whose
    /// bit is off reads as its default and is left out of the wire output.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<FragmentGatherDailyIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The descriptor is picked by index 11 from the message types of the MGNewActivityIncrement
      // file descriptor, so the order of messages in that schema decides which descriptor this
      // returns.
      get { return global::Romsg.MGNewActivityIncrementReflection.Descriptor.MessageTypes[11]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FragmentGatherDailyIncrement() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FragmentGatherDailyIncrement(FragmentGatherDailyIncrement other) : this() {
      // Copying the bit mask along with the values keeps presence intact, so a field unset in the
      // source stays unset in the copy even though its backing value is copied too.
      _hasBits0 = other._hasBits0;
      expireTs_ = other.expireTs_;
      askTimes_ = other.askTimes_;
      receiveTimes_ = other.receiveTimes_;
      // Unknown fields are cloned rather than shared, so later merges into the copy leave the
      // source's set untouched.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FragmentGatherDailyIncrement Clone() {
      return new FragmentGatherDailyIncrement(this);
    }

    /// <summary>Field number for the "expire_ts" field.</summary>
    public const int ExpireTsFieldNumber = 10;
    private readonly static long ExpireTsDefaultValue = 0L;

    private long expireTs_ = 0L;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ExpireTs {
      // The backing field is returned only while bit 1 is on. After ClearExpireTs the old value
      // remains in expireTs_ but is hidden behind the default 0.
      get { if ((_hasBits0 & 1) != 0) { return expireTs_; } else { return ExpireTsDefaultValue; } }
      set {
        _hasBits0 |= 1;
        expireTs_ = value;
      }
    }
    /// <summary>Gets whether the "expire_ts" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasExpireTs {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "expire_ts" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearExpireTs() {
      // Only the bit is cleared, and the stored value stays in place until the next set overwrites
      // it.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "ask_times" field.</summary>
    public const int AskTimesFieldNumber = 20;
    private readonly static int AskTimesDefaultValue = 0;

    private int askTimes_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int AskTimes {
      get { if ((_hasBits0 & 2) != 0) { return askTimes_; } else { return AskTimesDefaultValue; } }
      set {
        _hasBits0 |= 2;
        askTimes_ = value;
      }
    }
    /// <summary>Gets whether the "ask_times" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasAskTimes {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "ask_times" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearAskTimes() {
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "receive_times" field.</summary>
    public const int ReceiveTimesFieldNumber = 30;
    private readonly static int ReceiveTimesDefaultValue = 0;

    private int receiveTimes_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int ReceiveTimes {
      get { if ((_hasBits0 & 4) != 0) { return receiveTimes_; } else { return ReceiveTimesDefaultValue; } }
      set {
        _hasBits0 |= 4;
        receiveTimes_ = value;
      }
    }
    /// <summary>Gets whether the "receive_times" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasReceiveTimes {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "receive_times" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearReceiveTimes() {
      _hasBits0 &= ~4;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as FragmentGatherDailyIncrement);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(FragmentGatherDailyIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Comparison goes through the getters, so an unset field and one explicitly set to 0 count
      // as equal, and presence itself is not compared.
      if (ExpireTs != other.ExpireTs) return false;
      if (AskTimes != other.AskTimes) return false;
      if (ReceiveTimes != other.ReceiveTimes) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Only set fields enter the hash. Because the defaults are 0 and a zero int or long hashes
      // to 0, a field explicitly set to 0 gives the same hash as an unset one, which keeps this in
      // step with Equals.
      if (HasExpireTs) hash ^= ExpireTs.GetHashCode();
      if (HasAskTimes) hash ^= AskTimes.GetHashCode();
      if (HasReceiveTimes) hash ^= ReceiveTimes.GetHashCode();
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
      // WriteRawMessage routes back into InternalWriteTo below, where the field encoding actually
      // happens.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (HasExpireTs) {
        // Tag 80 is field 10 with wire type 0 (10 << 3 = 80), which fits in one varint byte.
        output.WriteRawTag(80);
        output.WriteInt64(ExpireTs);
      }
      if (HasAskTimes) {
        // Field 20 with wire type 0 gives tag 160, which needs two varint bytes, 160 then 1. Field
        // 30 likewise gives 240 and is written as 240 then 1.
        output.WriteRawTag(160, 1);
        output.WriteInt32(AskTimes);
      }
      if (HasReceiveTimes) {
        output.WriteRawTag(240, 1);
        output.WriteInt32(ReceiveTimes);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (HasExpireTs) {
        // The added constant is the tag length: 1 byte for field 10 and 2 for fields 20 and 30,
        // matching the raw tags above. For example, ExpireTs = 1 and ReceiveTimes = 5 with
        // AskTimes unset gives (1 + 1) + (2 + 1) = 5 bytes: 80, 1, 240, 1, 5.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ExpireTs);
      }
      if (HasAskTimes) {
        // A negative int32 is sign-extended to 64 bits on the wire, so its value takes 10 bytes
        // and the whole field 12.
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(AskTimes);
      }
      if (HasReceiveTimes) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(ReceiveTimes);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(FragmentGatherDailyIncrement other) {
      // A null source is treated as a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Only fields set in other overwrite, and fields unset there keep this message's values.
      // Assigning through the property also turns the bit on here.
      if (other.HasExpireTs) {
        ExpireTs = other.ExpireTs;
      }
      if (other.HasAskTimes) {
        AskTimes = other.AskTimes;
      }
      if (other.HasReceiveTimes) {
        ReceiveTimes = other.ReceiveTimes;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage calls into InternalMergeFrom, so reading into a message that already has
      // values merges. Fields present in the input overwrite, and the others are kept.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // A tag of 0 marks the end of input and ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 closes a group, and returning here hands control back to whatever opened that
      // group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      // ReadTag returns the whole decoded varint, so the two-byte tags arrive as 160 and 240. A
      // known field number seen with an unexpected wire type gives a different tag, falls to
      // default and is kept as an unknown field.
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 80: {
            // Each case assigns through the setter, so a field read from the wire is marked
            // present even when its value is 0. If a tag repeats, the last value wins.
            ExpireTs = input.ReadInt64();
            break;
          }
          case 160: {
            AskTimes = input.ReadInt32();
            break;
          }
          case 240: {
            ReceiveTimes = input.ReadInt32();
            break;
          }
        }
      }
    }

}

#endregion

}

#endregion Designer generated code
