/*
 * Builds the protobuf file descriptor for a set of achievement messages and defines the first of
 * them, GetAchievementRewardReq. The static constructor of MGAchievementReflection decodes an
 * embedded serialized descriptor and links it to the MGCommonReflection descriptor it depends on.
 * It also binds each listed CLR message type to its parser and property names. Each message class
 * finds its own descriptor by index into that file's MessageTypes, so the order of the type list
 * and those indices must agree. GetAchievementRewardReq carries only a list of 64-bit IDs, written
 * packed and read in either packed or unpacked form.
 */
using System.Diagnostics.CodeAnalysis;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
#pragma warning disable CS0612 // Type or member is obsolete
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
#pragma warning disable CS8981 // The type name only contains lower-cased ascii characters
#pragma warning disable IDE0002 // Name can be simplified
namespace Romsg {

  /// <summary>Holder for reflection information generated from MG_Achievement.proto</summary>
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification="generated code")]
  public static class MGAchievementReflection {
    #region Descriptor
    /// <summary>File descriptor for MG_Achievement.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Set once by the static constructor; the runtime runs that constructor before the first
    /// access to Descriptor, so the getter never sees it unset.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    static MGAchievementReflection() {
      // The Base64 pieces are joined and decoded into one serialized descriptor, so any change to
      // them changes the bytes the descriptor is built from.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChRNR19BY2hpZXZlbWVudC5wcm90bxIFcm9tc2caD01HX0NvbW1vbi5wcm90",
            "byIlChdHZXRBY2hpZXZlbWVudFJld2FyZFJlcRIKCgJJRBgBIAMoAyJHChhH",
            "ZXRBY2hpZXZlbWVudFJld2FyZFJlc3ASDgoGcmVzdWx0GAEgASgFEg8KB2Vy",
            "cm9ySUQYAiABKAMSCgoCSUQYAyADKAMiOwocR2V0QWNoaWV2ZW1lbnRQb2lu",
            "dFJld2FyZFJlcRIMCgR0eXBlGAEgASgFEg0KBWxldmVsGAIgASgFIloKHUdl",
            "dEFjaGlldmVtZW50UG9pbnRSZXdhcmRSZXNwEgwKBHR5cGUYASABKAUSDgoG",
            "cmVzdWx0GAIgASgFEhsKE2N1ckxldmVsUmV3YXJkTGV2ZWwYAyABKAUiHwod",
            "VXBkYXRlQWNoaWV2ZW1lbnRIaW50TGV2ZWxSZXEiYAodU2hhcmVBY2hpZXZl",
            "bWVudEhpbnRMZXZlbFJlc3ASDgoGcmVzdWx0GAEgASgFEgoKAklEGAIgASgD",
            "Eg0KBXN0YW1wGAMgASgDEhQKDGNvbXBsZXRlUmF0ZRgEIAEoAiIlChdTaGFy",
            "ZUFjaGlldmVtZW50SW5mb1JlcRIKCgJJRBgBIAEoAyJbChhTaGFyZUFjaGll",
            "dmVtZW50SW5mb1Jlc3ASDgoGcmVzdWx0GAEgASgFEgoKAklEGAIgASgDEg0K",
            "BXN0YW1wGAMgASgDEhQKDGNvbXBsZXRlUmF0ZRgEIAEoAiIuCg9MZXZlbFJl",
            "d2FyZEluZm8SDAoEdHlwZRgBIAEoBRINCgVsZXZlbBgCIAEoBSJbChpHZXRB",
            "Y2hpZXZlbWVudEFsbFJld2FyZFJlcRIPCgdUYXNrSWRzGAEgAygDEiwKDExl",
            "dmVsUmV3YXJkcxgCIAMoCzIWLnJvbXNnLkxldmVsUmV3YXJkSW5mbyJ6ChtH",
            "ZXRBY2hpZXZlbWVudEFsbFJld2FyZFJlc3ASDgoGcmVzdWx0GAEgASgFEhYK",
            "DlN1Y2Nlc3NUYXNrSWRzGAIgAygDEjMKE1N1Y2Nlc3NMZXZlbFJld2FyZHMY",
            "AyADKAsyFi5yb21zZy5MZXZlbFJld2FyZEluZm9iBnByb3RvMw=="));
      // The dependency array makes MGCommonReflection's descriptor initialise first, and the two
      // outer nulls mean no enums or extensions are registered here. Each inner entry pairs a CLR
      // type with its parser and property names, in the same order as the messages in the
      // descriptor. A null name list, as for UpdateAchievementHintLevelReq, gives that type no
      // field properties to bind. A wrong order or a misspelt name breaks reflection-based use
      // such as the JSON text from ToString.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.MGCommonReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetAchievementRewardReq), global::Romsg.GetAchievementRewardReq.Parser, new[]{ "ID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetAchievementRewardResp), global::Romsg.GetAchievementRewardResp.Parser, new[]{ "Result", "ErrorID", "ID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetAchievementPointRewardReq), global::Romsg.GetAchievementPointRewardReq.Parser, new[]{ "Type", "Level" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetAchievementPointRewardResp), global::Romsg.GetAchievementPointRewardResp.Parser, new[]{ "Type", "Result", "CurLevelRewardLevel" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.UpdateAchievementHintLevelReq), global::Romsg.UpdateAchievementHintLevelReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ShareAchievementHintLevelResp), global::Romsg.ShareAchievementHintLevelResp.Parser, new[]{ "Result", "ID", "Stamp", "CompleteRate" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ShareAchievementInfoReq), global::Romsg.ShareAchievementInfoReq.Parser, new[]{ "ID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ShareAchievementInfoResp), global::Romsg.ShareAchievementInfoResp.Parser, new[]{ "Result", "ID", "Stamp", "CompleteRate" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.LevelRewardInfo), global::Romsg.LevelRewardInfo.Parser, new[]{ "Type", "Level" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetAchievementAllRewardReq), global::Romsg.GetAchievementAllRewardReq.Parser, new[]{ "TaskIds", "LevelRewards" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetAchievementAllRewardResp), global::Romsg.GetAchievementAllRewardResp.Parser, new[]{ "Result", "SuccessTaskIds", "SuccessLevelRewards" }, null, null, null, null)
          }));
    }
    #endregion

  }
  #region Messages
  /// <summary>
  /// Request holding a list of achievement IDs as field 1; it is the first message of this
  /// descriptor, which is why Descriptor uses index 0.
  /// </summary>
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification="generated code")]
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class GetAchievementRewardReq : pb::IMessage<GetAchievementRewardReq>
      , pb::IDeepCloneable<GetAchievementRewardReq>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory gives an empty request for InternalMergeFrom to fill.
    /// </summary>
    private static readonly pb::MessageParser<GetAchievementRewardReq> _parser = new pb::MessageParser<GetAchievementRewardReq>(() => new GetAchievementRewardReq());
    /// <summary>
    /// Null until an unrecognised field is read or merged in; write, size and hash skip it while it
    /// is null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification="generated code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<GetAchievementRewardReq> Parser { get { return _parser; } }

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification="generated code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 must match the first entry in MGAchievementReflection's type list.
      get { return global::Romsg.MGAchievementReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification="generated code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification="generated code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetAchievementRewardReq() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetAchievementRewardReq(GetAchievementRewardReq other) : this() {
      // Clones the ID list so later edits to either instance do not show in the other.
      iD_ = other.iD_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetAchievementRewardReq Clone() {
      return new GetAchievementRewardReq(this);
    }

    /// <summary>Field number for the "ID" field.</summary>
    public const int IDFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1 with wire type 2, so the IDs are written packed: one tag, a length, then
    /// each value as a varint. For example, IDs 1 and 300 give tag 10, length 3, then 1 (one byte)
    /// and 300 (two bytes), 5 bytes in all.
    /// </summary>
    private static readonly pb::FieldCodec<long> _repeated_iD_codec
        = pb::FieldCodec.ForInt64(10);
    /// <summary>
    /// Readonly with a getter only, so callers add and remove IDs on the list itself.
    /// </summary>
    private readonly pbc::RepeatedField<long> iD_ = new pbc::RepeatedField<long>();
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification="generated code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<long> ID {
      get { return iD_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Any object that is not this type becomes null through the as cast and compares unequal.
      return Equals(other as GetAchievementRewardReq);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GetAchievementRewardReq other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Order matters: [1,2] and [2,1] are unequal, and duplicates count.
      if(!iD_.Equals(other.iD_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Hashes the whole list, so equal lists in the same order hash alike, matching Equals.
      hash ^= iD_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // JSON text used for debugging and for the DebuggerDisplay view.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Goes through the buffer-based writer into InternalWriteTo.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // An empty list writes nothing; a non-empty one writes a single packed record.
      iD_.WriteTo(ref output, _repeated_iD_codec);
      if (_unknownFields != null) {
        // Unrecognised fields are written back after the IDs so a round trip keeps them.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Must match what InternalWriteTo emits; for IDs 1 and 300 this is 5. A negative ID takes a
      // 10-byte varint because int64 is not zigzag-encoded.
      size += iD_.CalculateSize(_repeated_iD_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GetAchievementRewardReq other) {
      // A null source leaves the request unchanged.
      if (other == null) {
        return;
      }
      // Appends the other IDs after the current ones and keeps duplicates: [5] merged with [5,7]
      // gives [5,5,7].
      iD_.Add(other.iD_);
      // Unknown fields from both sides are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Parses through the buffer-based reader into InternalMergeFrom; IDs already present stay
      // and new ones are appended.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Loops until ReadTag returns 0, which marks the end of the input or of the current length
      // limit.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 in the low three bits is an end-group marker.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognised tags are kept in _unknownFields rather than discarded.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Tag 10 is the packed form and tag 8 is a single unpacked varint (field 1, wire type
          // 0). Both are accepted, so either encoding parses to the same list; AddEntriesFrom
          // tells them apart by the tag.
          case 10:
          case 8: {
            iD_.AddEntriesFrom(ref input, _repeated_iD_codec);
            break;
          }
        }
      }
    }
  }
  #endregion
}

#pragma warning restore IDE0002 // Name can be simplified
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
#pragma warning restore CS0612 // Type or member is obsolete
#pragma warning restore CS8981 // The type name only contains lower-cased ascii characters
