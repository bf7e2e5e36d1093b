/*
 * Holds one record with four optional numeric fields and converts it to and from the protobuf
 * binary format. Each field tracks whether it is set through a bit in a shared mask, so an unset
 * field reads as zero but is skipped when writing. The write path goes through WriteTo into
 * InternalWriteTo, and the read path goes through MergeFrom into InternalMergeFrom. Both paths
 * also carry along any fields they do not recognise. CalculateSize, Equals and GetHashCode check
 * presence the same way, so they agree with what would be written.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using sys = global::System;
using scg = global::System.Collections.Generic;
namespace Romsg {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class DBPopularityStarIncrement : pb::IMessage<DBPopularityStarIncrement>
      , pb::IBufferMessage {

    /// <summary>
    /// Shared by all callers; each parse through it starts from a new empty instance created by the
    /// lambda.
    /// </summary>
    private static readonly pb::MessageParser<DBPopularityStarIncrement> _parser = new pb::MessageParser<DBPopularityStarIncrement>(() => new DBPopularityStarIncrement());
    /// <summary>
    /// Stays null until a field with an unknown tag is read or merged in, and every method using it
    /// checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence mask, one bit per field: 1 is affection, 2 is popularity, 4 is popularityWeekly and
    /// 8 is updateTime.
    /// </summary>
    private int _hasBits0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public static pb::MessageParser<DBPopularityStarIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public static pbr::MessageDescriptor Descriptor {
      // The index selects this message's entry in the file descriptor's message list, so it must
      // keep matching that list's order.
      get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[14]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public DBPopularityStarIncrement() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public DBPopularityStarIncrement(DBPopularityStarIncrement other) : this() {
      // Copying the mask keeps presence intact, so a clone writes out the same fields as its
      // source, including ones set to zero.
      _hasBits0 = other._hasBits0;
      affection_ = other.affection_;
      popularity_ = other.popularity_;
      popularityWeekly_ = other.popularityWeekly_;
      updateTime_ = other.updateTime_;
      // The unknown fields are cloned rather than shared, so merging into the copy later leaves
      // the source unchanged.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public DBPopularityStarIncrement Clone() {
      return new DBPopularityStarIncrement(this);
    }

    /// <summary>Field number for the "affection" field.</summary>
    public const int AffectionFieldNumber = 20;
    private readonly static int AffectionDefaultValue = 0;

    private int affection_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public int Affection {
      // When bit 1 is clear this returns the default rather than the stored value, which may still
      // hold an old value after ClearAffection.
      get { if ((_hasBits0 & 1) != 0) { return affection_; } else { return AffectionDefaultValue; } }
      set {
        // Any assignment marks the field present, even zero, so an explicit zero is still written
        // out.
        _hasBits0 |= 1;
        affection_ = value;
      }
    }
    /// <summary>Gets whether the "affection" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public bool HasAffection {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "affection" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public void ClearAffection() {
      // Only the presence bit is cleared; the old value stays in affection_ but is hidden by the
      // getter and skipped on write.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "popularity" field.</summary>
    public const int PopularityFieldNumber = 30;
    private readonly static int PopularityDefaultValue = 0;

    private int popularity_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public int Popularity {
      get { if ((_hasBits0 & 2) != 0) { return popularity_; } else { return PopularityDefaultValue; } }
      set {
        _hasBits0 |= 2;
        popularity_ = value;
      }
    }
    /// <summary>Gets whether the "popularity" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public bool HasPopularity {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "popularity" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public void ClearPopularity() {
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "popularityWeekly" field.</summary>
    public const int PopularityWeeklyFieldNumber = 40;
    private readonly static int PopularityWeeklyDefaultValue = 0;

    private int popularityWeekly_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public int PopularityWeekly {
      get { if ((_hasBits0 & 4) != 0) { return popularityWeekly_; } else { return PopularityWeeklyDefaultValue; } }
      set {
        _hasBits0 |= 4;
        popularityWeekly_ = value;
      }
    }
    /// <summary>Gets whether the "popularityWeekly" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public bool HasPopularityWeekly {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "popularityWeekly" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public void ClearPopularityWeekly() {
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "updateTime" field.</summary>
    public const int UpdateTimeFieldNumber = 50;
    private readonly static long UpdateTimeDefaultValue = 0L;

    private long updateTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public long UpdateTime {
      get { if ((_hasBits0 & 8) != 0) { return updateTime_; } else { return UpdateTimeDefaultValue; } }
      set {
        _hasBits0 |= 8;
        updateTime_ = value;
      }
    }
    /// <summary>Gets whether the "updateTime" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public bool HasUpdateTime {
      get { return (_hasBits0 & 8) != 0; }
    }
    /// <summary>Clears the value of the "updateTime" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public void ClearUpdateTime() {
      _hasBits0 &= ~8;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public override bool Equals(object other) {
      // Any object that is not this type becomes null through the cast, and the typed overload
      // returns false for null.
      return Equals(other as DBPopularityStarIncrement);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public bool Equals(DBPopularityStarIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Comparing through the getters treats an unset field and a field set to zero as equal. The
      // hash stays consistent with that, because zero hashes to 0 and XOR with 0 changes nothing.
      if (Affection != other.Affection) return false;
      if (Popularity != other.Popularity) return false;
      if (PopularityWeekly != other.PopularityWeekly) return false;
      if (UpdateTime != other.UpdateTime) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public override int GetHashCode() {
      // Only present fields are folded in, in the same order they are checked for equality.
      int hash = 1;
      if (HasAffection) hash ^= Affection.GetHashCode();
      if (HasPopularity) hash ^= Popularity.GetHashCode();
      if (HasPopularityWeekly) hash ^= PopularityWeekly.GetHashCode();
      if (HasUpdateTime) hash ^= UpdateTime.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public override string ToString() {
      // Produces JSON text for debugging, which the DebuggerDisplay attribute above also uses.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to InternalWriteTo through the buffer-based writer.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (HasAffection) {
        // The tag is field number times eight plus wire type 0, as a varint: 20*8 = 160, which
        // encodes to the two bytes 160, 1.
        output.WriteRawTag(160, 1);
        output.WriteInt32(Affection);
      }
      if (HasPopularity) {
        output.WriteRawTag(240, 1);
        output.WriteInt32(Popularity);
      }
      if (HasPopularityWeekly) {
        // Field 40 gives tag 320; the low seven bits are 64, plus the continuation bit 128 gives
        // 192, and 320 >> 7 gives 2.
        output.WriteRawTag(192, 2);
        output.WriteInt32(PopularityWeekly);
      }
      if (HasUpdateTime) {
        // Field 50 gives tag 400, encoded as 144 (400 - 384 + 128) followed by 3.
        output.WriteRawTag(144, 3);
        output.WriteInt64(UpdateTime);
      }
      // Unknown fields are written after the known ones, so data read from a peer with more fields
      // is passed on rather than dropped.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public int CalculateSize() {
      int size = 0;
      if (HasAffection) {
        // The 2 counts the tag bytes, since every tag here is at least 128 and needs two varint
        // bytes. A negative int32 takes ten bytes for its value because it is sign-extended to 64
        // bits.
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(Affection);
      }
      if (HasPopularity) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(Popularity);
      }
      if (HasPopularityWeekly) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(PopularityWeekly);
      }
      if (HasUpdateTime) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(UpdateTime);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public void MergeFrom(DBPopularityStarIncrement other) {
      // A null source leaves this message unchanged instead of throwing.
      if (other == null) {
        return;
      }
      // Only fields present in the source overwrite this message, and going through the setter
      // also sets this message's presence bit.
      if (other.HasAffection) {
        Affection = other.Affection;
      }
      if (other.HasPopularity) {
        Popularity = other.Popularity;
      }
      if (other.HasPopularityWeekly) {
        PopularityWeekly = other.PopularityWeekly;
      }
      if (other.HasUpdateTime) {
        UpdateTime = other.UpdateTime;
      }
      // Unknown fields from both messages are combined, and the result stays null if both were
      // null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads until the input ends, so several encoded messages placed back to back merge into
      // one, with later values winning.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.30.2")]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 closes a group, so reaching one means this message was nested in a group and
      // its own data ends here.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // A tag that matches no case here, including a known field number sent with a
            // different wire type, is kept as an unknown field rather than rejected.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 160: {
            // If the same field appears more than once, each read overwrites the last, so the
            // final value in the input wins.
            Affection = input.ReadInt32();
            break;
          }
          case 240: {
            Popularity = input.ReadInt32();
            break;
          }
          // Parsing compares the decoded tag value (40*8 = 320), while writing emits its two
          // varint bytes 192, 2.
          case 320: {
            PopularityWeekly = input.ReadInt32();
            break;
          }
          // 50*8 = 400 is read as a varint int64, matching WriteInt64 on the write side.
          case 400: {
            UpdateTime = input.ReadInt64();
            break;
          }
        }
      }
    }
  }
}

#endregion Designer generated code
