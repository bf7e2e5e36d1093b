/*
 * Holds a protobuf message with four scalar fields numbered 2 to 5 and converts it to and from the
 * protobuf wire format. MergeFrom(CodedInputStream) feeds InternalMergeFrom, which dispatches each
 * tag to its field. WriteTo feeds InternalWriteTo, and CalculateSize must predict the length of
 * its output. Zero values are skipped both when writing and when merging another message.
 * Unrecognised tags are kept in _unknownFields and written back after the known fields.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg;

[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class DBPopularityStar : pb::IMessage<DBPopularityStar>
    , pb::IBufferMessage
{
  /// <summary>
  /// One static parser for this type; its factory creates the empty instance each parse fills.
  /// </summary>
  private static readonly pb::MessageParser<DBPopularityStar> _parser = new pb::MessageParser<DBPopularityStar>(() => new DBPopularityStar());
  /// <summary>
  /// Null until an unrecognised field is read or merged in; every use either checks for null or
  /// goes through UnknownFieldSet helpers.
  /// </summary>
  pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<DBPopularityStar> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Fixed zero-based index 8 into MGDBReflection's message list, so it must keep pointing at
    // this message's entry.
    get { return global::Romsg.MGDBReflection.Descriptor.MessageTypes[8]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DBPopularityStar() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DBPopularityStar(DBPopularityStar other) : this() {
    // Plain assignment copies the value-type fields; the unknown-field set is cloned so the copy
    // does not share it with the source.
    affection_ = other.affection_;
    popularity_ = other.popularity_;
    popularityWeekly_ = other.popularityWeekly_;
    updateTime_ = other.updateTime_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public DBPopularityStar Clone() {
    return new DBPopularityStar(this);
  }

  /// <summary>Field number for the "affection" field.</summary>
  public const int AffectionFieldNumber = 2;
  /// <summary>
  /// No field uses number 1, so the lowest tag this message writes is 16 rather than 8.
  /// </summary>
  private int affection_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int Affection {
    get { return affection_; }
    set {
      affection_ = value;
    }
  }

  /// <summary>Field number for the "popularity" field.</summary>
  public const int PopularityFieldNumber = 3;
  private int popularity_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int Popularity {
    get { return popularity_; }
    set {
      popularity_ = value;
    }
  }

  /// <summary>Field number for the "popularityWeekly" field.</summary>
  public const int PopularityWeeklyFieldNumber = 4;
  private int popularityWeekly_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int PopularityWeekly {
    get { return popularityWeekly_; }
    set {
      popularityWeekly_ = value;
    }
  }

  /// <summary>Field number for the "updateTime" field.</summary>
  public const int UpdateTimeFieldNumber = 5;
  private long updateTime_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long UpdateTime {
    get { return updateTime_; }
    set {
      updateTime_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // A null or differently typed argument becomes null via as, and the typed overload then
    // returns false.
    return Equals(other as DBPopularityStar);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(DBPopularityStar other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Affection != other.Affection) return false;
    if (Popularity != other.Popularity) return false;
    if (PopularityWeekly != other.PopularityWeekly) return false;
    if (UpdateTime != other.UpdateTime) return false;
    // Unknown fields count too, so messages that agree on all four known fields can still be
    // unequal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Only non-zero fields are XORed into the starting value 1, so a message with all fields at
    // zero and no unknown fields hashes to 1.
    int hash = 1;
    if (Affection != 0) hash ^= Affection.GetHashCode();
    if (Popularity != 0) hash ^= Popularity.GetHashCode();
    if (PopularityWeekly != 0) hash ^= PopularityWeekly.GetHashCode();
    if (UpdateTime != 0L) hash ^= UpdateTime.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Tag 16 is field 2 shifted left by 3 with varint wire type 0; fields 3, 4 and 5 give 24, 32
    // and 40. UpdateTime is written with WriteInt64, the others with WriteInt32.
    if (Affection != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(Affection);
    }
    if (Popularity != 0) {
      output.WriteRawTag(24);
      output.WriteInt32(Popularity);
    }
    if (PopularityWeekly != 0) {
      output.WriteRawTag(32);
      output.WriteInt32(PopularityWeekly);
    }
    if (UpdateTime != 0L) {
      output.WriteRawTag(40);
      output.WriteInt64(UpdateTime);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Every tag here fits in one byte, hence the 1 added before each value size; Affection 300
    // needs a two-byte varint, so it adds 1 + 2 = 3.
    int size = 0;
    if (Affection != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Affection);
    }
    if (Popularity != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Popularity);
    }
    if (PopularityWeekly != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(PopularityWeekly);
    }
    if (UpdateTime != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(UpdateTime);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(DBPopularityStar other) {
    // A null source is ignored rather than throwing.
    if (other == null) {
      return;
    }
    // Zero counts as unset and never overwrites, so a source with UpdateTime 0 keeps this
    // message's UpdateTime.
    if (other.Affection != 0) {
      Affection = other.Affection;
    }
    if (other.Popularity != 0) {
      Popularity = other.Popularity;
    }
    if (other.PopularityWeekly != 0) {
      PopularityWeekly = other.PopularityWeekly;
    }
    if (other.UpdateTime != 0L) {
      UpdateTime = other.UpdateTime;
    }
    // Combines both unknown-field sets into the one this message keeps.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Delegates to InternalMergeFrom through the stream's buffer-based reader.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // The loop ends when ReadTag returns 0 at end of input; a repeated tag overwrites the earlier
    // value.
    while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 ends a group, so parsing stops and control returns to the reader of the
      // enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unlisted tags, including tag 8 for the unused field number 1, are stored instead of
            // being dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 16: {
            Affection = input.ReadInt32();
            break;
          }
          case 24: {
            Popularity = input.ReadInt32();
            break;
          }
          case 32: {
            PopularityWeekly = input.ReadInt32();
            break;
          }
          case 40: {
            // Read as a 64-bit varint, matching the WriteInt64 used for field 5.
            UpdateTime = input.ReadInt64();
            break;
          }
      }
    }
  }
}

#endregion
