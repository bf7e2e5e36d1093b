/*
 * Holds one protobuf message made of seven optional single-valued fields (six strings or bytes and
 * one bool) and a repeated list of strings, and converts it to and from the protobuf binary wire
 * format. For the string and bytes fields, presence is a non-null backing field; for the bool it
 * is bit 0 of _hasBits0. Getters fall back to a default whenever a field is absent. Writing enters
 * through WriteTo and lands in InternalWriteTo, and CalculateSize has to predict exactly the bytes
 * that method emits. Reading enters through MergeFrom(CodedInputStream) and lands in
 * InternalMergeFrom, which keeps any unrecognized field in _unknownFields so it is written back
 * out unchanged.
 */
#pragma warning disable 1591, 0612, 3021, 8981, CS0618
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Velrozo.Proto {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class MsPush : pb::IMessage<MsPush>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared by all callers; the factory lambda gives every parse a fresh, empty MsPush to fill.
    /// </summary>
    private static readonly pb::MessageParser<MsPush> _parser = new pb::MessageParser<MsPush>(() => new MsPush());
    /// <summary>
    /// Stays null until the first unrecognized field is read or merged in, which is why every use
    /// below checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<MsPush> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Selects entry 4 from the message types of the CommonService reflection descriptor; this
      // index ties the class to that position in the descriptor.
      get { return global::Velrozo.Proto.CommonServiceReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Only bit 0 is used, and it records whether to_client was set; a bool has no null to mark
    /// absence the way the reference-typed fields do.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MsPush() {
      // If no implementation of this partial method exists, the language drops the call, so
      // construction does no extra work.
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MsPush(MsPush other) : this() {
      // Strings and ByteString are immutable, so copying the references is enough for those
      // fields. epIds_ is cloned so the copy's list can change independently. Copying _hasBits0
      // carries over whether to_client was set.
      _hasBits0 = other._hasBits0;
      orgType_ = other.orgType_;
      epIds_ = other.epIds_.Clone();
      msgUuid_ = other.msgUuid_;
      service_ = other.service_;
      method_ = other.method_;
      params_ = other.params_;
      serverId_ = other.serverId_;
      toClient_ = other.toClient_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MsPush Clone() {
      return new MsPush(this);
    }

    /// <summary>Field number for the "org_type" field.</summary>
    public const int OrgTypeFieldNumber = 1;
    private readonly static string OrgTypeDefaultValue = pb::ByteString.FromBase64("").ToStringUtf8();

    private string orgType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string OrgType {
      // Callers never see null here; use HasOrgType to tell an explicit value apart from the
      // fallback.
      get { return orgType_ ?? OrgTypeDefaultValue; }
      set {
        // Null is rejected with an ArgumentNullException. To make the field absent again, call
        // ClearOrgType.
        orgType_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "org_type" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasOrgType {
      get { return orgType_ != null; }
    }
    /// <summary>Clears the value of the "org_type" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOrgType() {
      orgType_ = null;
    }

    /// <summary>Field number for the "ep_ids" field.</summary>
    public const int EpIdsFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 with wire type 2, length-delimited: (2 &lt;&lt; 3) | 2 = 18. The codec
    /// writes and reads each list entry under that tag.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_epIds_codec
        = pb::FieldCodec.ForString(18);
    /// <summary>
    /// Readonly and never null; callers change the list in place through EpIds. A repeated field
    /// has no presence flag, so an empty list is the absent state.
    /// </summary>
    private readonly pbc::RepeatedField<string> epIds_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> EpIds {
      get { return epIds_; }
    }

    /// <summary>Field number for the "msg_uuid" field.</summary>
    public const int MsgUuidFieldNumber = 3;
    private readonly static string MsgUuidDefaultValue = "";

    private string msgUuid_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MsgUuid {
      // Returns the empty default when unset, so reading the property alone cannot show whether
      // msg_uuid was ever sent.
      get { return msgUuid_ ?? MsgUuidDefaultValue; }
      set {
        // Rejects null; ClearMsgUuid is the way to remove the value.
        msgUuid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "msg_uuid" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMsgUuid {
      get { return msgUuid_ != null; }
    }
    /// <summary>Clears the value of the "msg_uuid" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMsgUuid() {
      msgUuid_ = null;
    }

    /// <summary>Field number for the "service" field.</summary>
    public const int ServiceFieldNumber = 4;
    private readonly static string ServiceDefaultValue = "";

    private string service_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Service {
      // When service_ is null, HasService is false and the empty default is returned.
      get { return service_ ?? ServiceDefaultValue; }
      set {
        service_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "service" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasService {
      get { return service_ != null; }
    }
    /// <summary>Clears the value of the "service" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearService() {
      service_ = null;
    }

    /// <summary>Field number for the "method" field.</summary>
    public const int MethodFieldNumber = 5;
    private readonly static string MethodDefaultValue = "";

    private string method_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Method {
      // Falls back to the empty default when method_ is null.
      get { return method_ ?? MethodDefaultValue; }
      set {
        method_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "method" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMethod {
      get { return method_ != null; }
    }
    /// <summary>Clears the value of the "method" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMethod() {
      method_ = null;
    }

    /// <summary>Field number for the "params" field.</summary>
    public const int ParamsFieldNumber = 6;
    /// <summary>
    /// ByteString is immutable, so this one static empty instance can be handed to every caller
    /// whose params are unset.
    /// </summary>
    private readonly static pb::ByteString ParamsDefaultValue = pb::ByteString.Empty;

    private pb::ByteString params_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pb::ByteString Params {
      // Returns the shared empty ByteString when params_ is null. Callers get bytes back without a
      // null check.
      get { return params_ ?? ParamsDefaultValue; }
      set {
        params_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "params" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasParams {
      get { return params_ != null; }
    }
    /// <summary>Clears the value of the "params" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearParams() {
      params_ = null;
    }

    /// <summary>Field number for the "server_id" field.</summary>
    public const int ServerIdFieldNumber = 7;
    private readonly static string ServerIdDefaultValue = "";

    private string serverId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ServerId {
      // Falls back to the empty default when serverId_ is null.
      get { return serverId_ ?? ServerIdDefaultValue; }
      set {
        serverId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "server_id" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasServerId {
      get { return serverId_ != null; }
    }
    /// <summary>Clears the value of the "server_id" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearServerId() {
      serverId_ = null;
    }

    /// <summary>Field number for the "to_client" field.</summary>
    public const int ToClientFieldNumber = 8;
    private readonly static bool ToClientDefaultValue = false;

    private bool toClient_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool ToClient {
      // Reads bit 0, not toClient_. After ClearToClient, an old true left in toClient_ is hidden
      // and false is returned.
      get { if ((_hasBits0 & 1) != 0) { return toClient_; } else { return ToClientDefaultValue; } }
      set {
        // Any assignment marks the field present, including false, so an explicitly set false is
        // still written to the wire.
        _hasBits0 |= 1;
        toClient_ = value;
      }
    }
    /// <summary>Gets whether the "to_client" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasToClient {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "to_client" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearToClient() {
      // Only the presence bit is cleared. toClient_ keeps its old value, but the getter ignores
      // it.
      _hasBits0 &= ~1;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast yields null for any other type, and the typed overload then returns false.
      return Equals(other as MsPush);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(MsPush other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares effective values, so an absent field equals one set explicitly to its default.
      // For example, an unset OrgType equals "" because the getter falls back to the default.
      if (OrgType != other.OrgType) return false;
      // RepeatedField equality checks element by element, in order, so ["a","b"] and ["b","a"]
      // differ.
      if(!epIds_.Equals(other.epIds_)) return false;
      if (MsgUuid != other.MsgUuid) return false;
      if (Service != other.Service) return false;
      if (Method != other.Method) return false;
      if (Params != other.Params) return false;
      if (ServerId != other.ServerId) return false;
      if (ToClient != other.ToClient) return false;
      // The static object.Equals returns true when both sets are null.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each field whose Has check passes, plus the list and
      // any unknown fields. XOR makes the result independent of the order the values are folded
      // in.
      int hash = 1;
      if (HasOrgType) hash ^= OrgType.GetHashCode();
      hash ^= epIds_.GetHashCode();
      if (HasMsgUuid) hash ^= MsgUuid.GetHashCode();
      if (HasService) hash ^= Service.GetHashCode();
      if (HasMethod) hash ^= Method.GetHashCode();
      if (HasParams) hash ^= Params.GetHashCode();
      if (HasServerId) hash ^= ServerId.GetHashCode();
      if (HasToClient) hash ^= ToClient.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces a JSON rendering of the message for display in the debugger and logs.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage routes back into InternalWriteTo below through the buffer-based writer.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order, each as a tag followed by its value, and only
      // when present. A tag is (field number << 3) | wire type, so org_type, field 1
      // length-delimited, uses 10.
      if (HasOrgType) {
        output.WriteRawTag(10);
        output.WriteString(OrgType);
      }
      // Writes nothing for an empty list; otherwise it writes one tag-18 record per entry.
      epIds_.WriteTo(ref output, _repeated_epIds_codec);
      if (HasMsgUuid) {
        output.WriteRawTag(26);
        output.WriteString(MsgUuid);
      }
      if (HasService) {
        output.WriteRawTag(34);
        output.WriteString(Service);
      }
      if (HasMethod) {
        output.WriteRawTag(42);
        output.WriteString(Method);
      }
      if (HasParams) {
        output.WriteRawTag(50);
        // WriteBytes emits a varint length prefix and then the raw bytes.
        output.WriteBytes(Params);
      }
      if (HasServerId) {
        output.WriteRawTag(58);
        output.WriteString(ServerId);
      }
      if (HasToClient) {
        // 64 = (8 << 3) | 0, the varint wire type. Presence, not the value, decides whether this
        // pair is written.
        output.WriteRawTag(64);
        output.WriteBool(ToClient);
      }
      if (_unknownFields != null) {
        // Unknown fields are appended after the known ones, so fields this class cannot read are
        // passed on as they were received.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must account for exactly what InternalWriteTo writes. If a field is handled in one method
      // but not the other, the computed size no longer matches the bytes written.
      int size = 0;
      if (HasOrgType) {
        // The 1 is the tag byte: every tag in this message is below 128, so it fits in one varint
        // byte. ComputeStringSize adds the length prefix and the UTF-8 bytes; for example, "ab"
        // costs 1 + 1 + 2 = 4.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(OrgType);
      }
      // Includes one tag byte per entry plus each entry's length prefix and content; an empty list
      // adds 0.
      size += epIds_.CalculateSize(_repeated_epIds_codec);
      if (HasMsgUuid) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MsgUuid);
      }
      if (HasService) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Service);
      }
      if (HasMethod) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Method);
      }
      if (HasParams) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(Params);
      }
      if (HasServerId) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ServerId);
      }
      if (HasToClient) {
        // One tag byte plus one byte for the bool encoded as a varint.
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(MsPush other) {
      // Merging null changes nothing.
      if (other == null) {
        return;
      }
      if (other.HasOrgType) {
        // Only fields present in other overwrite values here; fields absent in other leave this
        // message's values untouched.
        OrgType = other.OrgType;
      }
      // Entries are appended, not replaced: merging ["a"] into ["b"] gives ["b","a"].
      epIds_.Add(other.epIds_);
      if (other.HasMsgUuid) {
        MsgUuid = other.MsgUuid;
      }
      if (other.HasService) {
        Service = other.Service;
      }
      if (other.HasMethod) {
        Method = other.Method;
      }
      if (other.HasParams) {
        Params = other.Params;
      }
      if (other.HasServerId) {
        ServerId = other.ServerId;
      }
      if (other.HasToClient) {
        ToClient = other.ToClient;
      }
      // Combines both sets of unknown fields; the result stays null only when both are null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage dispatches into InternalMergeFrom below. Input is merged into the current
      // values, so parsing into a fresh instance gives a plain decode.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // The low three bits of a tag are the wire type, and 4 is end-group. It marks the close of
        // an enclosing group, so reading stops there.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag with no case is kept, including a known field number sent with an unexpected
            // wire type. For example, field 1 sent as a varint has tag 8, which matches no case
            // and lands here.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If the same single-valued field appears more than once, each read overwrites the
            // last, so the final value wins.
            OrgType = input.ReadString();
            break;
          }
          case 18: {
            // AddEntriesFrom appends to the list, so tag-18 records accumulate across the whole
            // input.
            epIds_.AddEntriesFrom(ref input, _repeated_epIds_codec);
            break;
          }
          case 26: {
            MsgUuid = input.ReadString();
            break;
          }
          case 34: {
            Service = input.ReadString();
            break;
          }
          case 42: {
            Method = input.ReadString();
            break;
          }
          case 50: {
            // ReadBytes reads a length prefix and then exactly that many bytes into a new
            // ByteString.
            Params = input.ReadBytes();
            break;
          }
          case 58: {
            ServerId = input.ReadString();
            break;
          }
          case 64: {
            // Goes through the setter, so reading any bool, including false, sets presence bit 0.
            ToClient = input.ReadBool();
            break;
          }
        }
      }
    }
  }

}

#endregion Designer generated code
