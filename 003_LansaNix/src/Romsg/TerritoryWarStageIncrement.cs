/*
 * Holds a message with three optional fields (a stage type enum and two 64-bit start and end
 * values) and converts it to and from the protobuf wire format. Each field's presence is a bit in
 * _hasBits0: the setters turn it on, the Has and Clear members read or reset it, and it decides
 * which fields GetHashCode, WriteTo, CalculateSize and MergeFrom touch. Parsing goes through
 * Parser or MergeFrom(CodedInputStream) into InternalMergeFrom, and writing goes through WriteTo
 * into InternalWriteTo. Tags the parser does not recognize are kept in _unknownFields and written
 * back out, so a parse-then-write round trip keeps them.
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
public sealed class TerritoryWarStageIncrement : pb::IMessage<TerritoryWarStageIncrement>
    , pb::IBufferMessage
{
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Presence flags: bit 1 is StageType, bit 2 is StartTime, bit 4 is EndTime; while a bit is off,
  /// the matching getter returns the field's default whatever its backing field holds.
  /// </summary>
  private int _hasBits0;

  /// <summary>
  /// The factory gives each parse a fresh, empty instance to merge bytes into.
  /// </summary>
  private static readonly pb::MessageParser<TerritoryWarStageIncrement> _parser = new pb::MessageParser<TerritoryWarStageIncrement>(() => new TerritoryWarStageIncrement());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<TerritoryWarStageIncrement> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Looks the descriptor up by its position, 33, in the reflection class's list of message
    // types, so it depends on that list's order.
    get { return global::Romsg.MGNewActivityIncrementReflection.Descriptor.MessageTypes[33]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public TerritoryWarStageIncrement() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public TerritoryWarStageIncrement(TerritoryWarStageIncrement other) : this() {
    // Copying the presence bits along with the backing fields makes the copy report, compare and
    // serialize exactly the fields the source has set.
    _hasBits0 = other._hasBits0;
    stageType_ = other.stageType_;
    startTime_ = other.startTime_;
    endTime_ = other.endTime_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public TerritoryWarStageIncrement Clone() {
    return new TerritoryWarStageIncrement(this);
  }

  /// <summary>Field number for the "StageType" field.</summary>
  public const int StageTypeFieldNumber = 10;
  private readonly static global::Romsg.TerritoryWarStageType StageTypeDefaultValue = global::Romsg.TerritoryWarStageType.NoneType;

  private global::Romsg.TerritoryWarStageType stageType_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Romsg.TerritoryWarStageType StageType {
    // The getter checks the presence bit first, so after ClearStageType it returns NoneType even
    // though stageType_ still holds the old value.
    get { if ((_hasBits0 & 1) != 0) { return stageType_; } else { return StageTypeDefaultValue; } }
    set {
      _hasBits0 |= 1;
      stageType_ = value;
    }
  }
  /// <summary>Gets whether the "StageType" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasStageType {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "StageType" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearStageType() {
    // Only the bit is reset; the stale stageType_ stays hidden behind the getter until the next
    // set overwrites it.
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "StartTime" field.</summary>
  public const int StartTimeFieldNumber = 20;
  private readonly static long StartTimeDefaultValue = 0L;

  private long startTime_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long StartTime {
    get { if ((_hasBits0 & 2) != 0) { return startTime_; } else { return StartTimeDefaultValue; } }
    set {
      _hasBits0 |= 2;
      startTime_ = value;
    }
  }
  /// <summary>Gets whether the "StartTime" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasStartTime {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "StartTime" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearStartTime() {
    // As with the other Clear methods, startTime_ is left untouched and masked by the cleared bit.
    _hasBits0 &= ~2;
  }

  /// <summary>Field number for the "EndTime" field.</summary>
  public const int EndTimeFieldNumber = 30;
  private readonly static long EndTimeDefaultValue = 0L;

  private long endTime_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long EndTime {
    get { if ((_hasBits0 & 4) != 0) { return endTime_; } else { return EndTimeDefaultValue; } }
    set {
      _hasBits0 |= 4;
      endTime_ = value;
    }
  }
  /// <summary>Gets whether the "EndTime" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasEndTime {
    get { return (_hasBits0 & 4) != 0; }
  }
  /// <summary>Clears the value of the "EndTime" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearEndTime() {
    _hasBits0 &= ~4;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as TerritoryWarStageIncrement);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(TerritoryWarStageIncrement other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Comparison goes through the getters, so an unset field and one set explicitly to its default
    // compare equal; presence itself is not compared.
    if (StageType != other.StageType) return false;
    if (StartTime != other.StartTime) return false;
    if (EndTime != other.EndTime) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // Only fields whose presence bit is on are mixed into the hash.
    if (HasStageType) hash ^= StageType.GetHashCode();
    if (HasStartTime) hash ^= StartTime.GetHashCode();
    if (HasEndTime) hash ^= EndTime.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Renders the message as diagnostic JSON, which is also what the debugger display shows.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage hands the message to InternalWriteTo below.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (HasStageType) {
      // The tag is the field number shifted left three bits plus wire type 0 (varint): 10 * 8 + 0
      // = 80, which fits in one byte.
      output.WriteRawTag(80);
      output.WriteEnum((int) StageType);
    }
    if (HasStartTime) {
      // Field 20 gives 20 * 8 = 160, above 127, so the varint tag needs two bytes: low seven bits
      // 0x20 with the continuation bit (160), then 160 >> 7 = 1.
      output.WriteRawTag(160, 1);
      output.WriteInt64(StartTime);
    }
    if (HasEndTime) {
      // Field 30 gives 240, encoded the same way as 0x70 | 0x80 = 240 followed by 1.
      output.WriteRawTag(240, 1);
      output.WriteInt64(EndTime);
    }
    // Unknown fields go out after the known ones, so data this type doesn't model survives a round
    // trip.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (HasStageType) {
      // Each field costs its tag bytes plus its varint value, for example StartTime = 5 costs 2 +
      // 1 = 3 bytes, while any negative int64 takes 10 value bytes, giving 12.
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) StageType);
    }
    if (HasStartTime) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(StartTime);
    }
    if (HasEndTime) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(EndTime);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(TerritoryWarStageIncrement other) {
    // A null source leaves this message unchanged.
    if (other == null) {
      return;
    }
    // Only fields present in other overwrite this message, and the setters also mark them present
    // here; fields absent in other keep their current values.
    if (other.HasStageType) {
      StageType = other.StageType;
    }
    if (other.HasStartTime) {
      StartTime = other.StartTime;
    }
    if (other.HasEndTime) {
      EndTime = other.EndTime;
    }
    // Unknown fields from both messages are combined rather than replaced.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // ReadRawMessage drives InternalMergeFrom below.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 closes a group, and returning here lets the enclosing group's parse resume at
      // that point.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any other tag, including a known field number arriving with a different wire type,
            // is stored in _unknownFields instead of being dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 80: {
            // The int is cast straight to the enum, so a number with no named member is kept as
            // that number.
            StageType = (global::Romsg.TerritoryWarStageType) input.ReadEnum();
            break;
          }
          // ReadTag returns the decoded varint, so the two written bytes 160, 1 come back as (160
          // & 0x7F) + (1 << 7) = 160.
          case 160: {
            StartTime = input.ReadInt64();
            break;
          }
          case 240: {
            // A field that repeats in the input is assigned again each time, so the last
            // occurrence wins.
            EndTime = input.ReadInt64();
            break;
          }
        }
    }
  }
}
#endregion

}

#endregion Designer generated code
