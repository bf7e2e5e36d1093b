/*
 * Holds one protobuf response message with an unsigned 64-bit identifier, two byte payloads, a
 * string and an embedded MsMetadata message, and converts it to and from the protobuf binary wire
 * format. rid tracks presence with bit 0 of _hasBits0; the bytes and string fields use null. The
 * embedded message counts as present when metadata_ is non-null, and unlike the other fields its
 * getter returns that null rather than a default. Writing, sizing and parsing follow the same
 * tag-then-value scheme and must agree field for field. Both merging and parsing combine an
 * incoming MsMetadata into the existing one instead of replacing it.
 */
#pragma warning disable 1591, 0612, 3021, 8981, CS0618
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Velrozo.Proto {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class MsResponse : pb::IMessage<MsResponse>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The factory gives every parse a new, empty MsResponse to fill.
    /// </summary>
    private static readonly pb::MessageParser<MsResponse> _parser = new pb::MessageParser<MsResponse>(() => new MsResponse());
    /// <summary>
    /// Null until an unrecognized field is read or merged in.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<MsResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Selects entry 3 of the CommonService descriptor's message types; this index binds the
      // class to that position in the descriptor.
      get { return global::Velrozo.Proto.CommonServiceReflection.Descriptor.MessageTypes[3]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Bit 0 records whether rid was set, since a ulong cannot be null to mark absence.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MsResponse() {
      // Calls the partial hook; with no implementation, the language drops the call.
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MsResponse(MsResponse other) : this() {
      // Copying the bits carries rid's presence over. Immutable ByteString and string references
      // are shared.
      _hasBits0 = other._hasBits0;
      rid_ = other.rid_;
      params_ = other.params_;
      context_ = other.context_;
      serviceId_ = other.serviceId_;
      // MsMetadata is a mutable message, so it is cloned deeply when present; an absent one stays
      // null.
      metadata_ = other.metadata_ != null ? other.metadata_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MsResponse Clone() {
      return new MsResponse(this);
    }

    /// <summary>Field number for the "rid" field.</summary>
    public const int RidFieldNumber = 1;
    private readonly static ulong RidDefaultValue = 0UL;

    private ulong rid_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong Rid {
      // Returns 0 unless bit 0 is set, so a value left in rid_ after ClearRid is ignored.
      get { if ((_hasBits0 & 1) != 0) { return rid_; } else { return RidDefaultValue; } }
      set {
        // Setting 0 still marks rid present, so the 0 is written out explicitly.
        _hasBits0 |= 1;
        rid_ = value;
      }
    }
    /// <summary>Gets whether the "rid" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasRid {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "rid" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearRid() {
      // Clears only the presence bit; rid_ keeps its old value, hidden by the getter.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "params" field.</summary>
    public const int ParamsFieldNumber = 2;
    private readonly static pb::ByteString ParamsDefaultValue = pb::ByteString.Empty;

    private pb::ByteString params_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pb::ByteString Params {
      // Returns the shared empty ByteString when params_ is null.
      get { return params_ ?? ParamsDefaultValue; }
      set {
        // Rejects null; ClearParams is the way to unset.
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

    /// <summary>Field number for the "context" field.</summary>
    public const int ContextFieldNumber = 3;
    private readonly static pb::ByteString ContextDefaultValue = pb::ByteString.Empty;

    private pb::ByteString context_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pb::ByteString Context {
      // Same fallback as Params: the empty ByteString when context_ is null.
      get { return context_ ?? ContextDefaultValue; }
      set {
        context_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "context" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasContext {
      get { return context_ != null; }
    }
    /// <summary>Clears the value of the "context" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearContext() {
      context_ = null;
    }

    /// <summary>Field number for the "service_id" field.</summary>
    public const int ServiceIdFieldNumber = 4;
    private readonly static string ServiceIdDefaultValue = "";

    private string serviceId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ServiceId {
      // Returns the empty default when serviceId_ is null.
      get { return serviceId_ ?? ServiceIdDefaultValue; }
      set {
        serviceId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "service_id" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasServiceId {
      get { return serviceId_ != null; }
    }
    /// <summary>Clears the value of the "service_id" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearServiceId() {
      serviceId_ = null;
    }

    /// <summary>Field number for the "metadata" field.</summary>
    public const int MetadataFieldNumber = 5;
    /// <summary>
    /// Null means absent. There is no default instance, so callers must check for null before
    /// reading nested fields.
    /// </summary>
    private global::Velrozo.Proto.MsMetadata metadata_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Velrozo.Proto.MsMetadata Metadata {
      get { return metadata_; }
      set {
        // No null check here: assigning null is how the embedded message is removed.
        metadata_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A non-MsResponse argument becomes null through the as cast, and the typed overload then
      // returns false.
      return Equals(other as MsResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(MsResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares effective values, so rid unset and rid set to 0 count as equal.
      if (Rid != other.Rid) return false;
      if (Params != other.Params) return false;
      if (Context != other.Context) return false;
      if (ServiceId != other.ServiceId) return false;
      // object.Equals covers null on either side before calling MsMetadata's own Equals.
      if (!object.Equals(Metadata, other.Metadata)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // XORs in hashes of only the present fields, starting from 1.
      int hash = 1;
      if (HasRid) hash ^= Rid.GetHashCode();
      if (HasParams) hash ^= Params.GetHashCode();
      if (HasContext) hash ^= Context.GetHashCode();
      if (HasServiceId) hash ^= ServiceId.GetHashCode();
      if (metadata_ != null) hash ^= Metadata.GetHashCode();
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
      // Routes through WriteRawMessage into InternalWriteTo.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (HasRid) {
        // 8 = (1 << 3) | 0: field 1 with the varint wire type.
        output.WriteRawTag(8);
        // Unsigned varint: values up to 127 take one byte, and 300 takes two.
        output.WriteUInt64(Rid);
      }
      if (HasParams) {
        output.WriteRawTag(18);
        output.WriteBytes(Params);
      }
      if (HasContext) {
        output.WriteRawTag(26);
        output.WriteBytes(Context);
      }
      if (HasServiceId) {
        output.WriteRawTag(34);
        output.WriteString(ServiceId);
      }
      if (metadata_ != null) {
        // 42 = (5 << 3) | 2. WriteMessage writes the nested message's size as a prefix, then its
        // body.
        output.WriteRawTag(42);
        output.WriteMessage(Metadata);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must track InternalWriteTo field for field, or the predicted size will not match the bytes
      // written.
      int size = 0;
      if (HasRid) {
        // One tag byte plus the varint length of rid, which is 1 to 10 bytes; for example, rid 300
        // costs 1 + 2 = 3.
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(Rid);
      }
      if (HasParams) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(Params);
      }
      if (HasContext) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(Context);
      }
      if (HasServiceId) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ServiceId);
      }
      if (metadata_ != null) {
        // ComputeMessageSize counts both the nested body and its length prefix.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Metadata);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(MsResponse other) {
      // Merging null is a no-op.
      if (other == null) {
        return;
      }
      if (other.HasRid) {
        // Only fields present in other overwrite this message's values.
        Rid = other.Rid;
      }
      if (other.HasParams) {
        Params = other.Params;
      }
      if (other.HasContext) {
        Context = other.Context;
      }
      if (other.HasServiceId) {
        ServiceId = other.ServiceId;
      }
      // The embedded message is merged field by field. An empty one is created first if absent, so
      // this message never shares other's instance.
      if (other.metadata_ != null) {
        if (metadata_ == null) {
          Metadata = new global::Velrozo.Proto.MsMetadata();
        }
        Metadata.MergeFrom(other.Metadata);
      }
      // Folds other's unknown fields into this message's set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Enters InternalMergeFrom; the decoded fields are merged onto the current values.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // A tag of 0 means the input is exhausted.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of an enclosing group, so reading stops there.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Tags with no case, including known fields sent with an unexpected wire type, are
            // kept for re-writing.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If rid appears more than once, the last occurrence wins.
            Rid = input.ReadUInt64();
            break;
          }
          case 18: {
            Params = input.ReadBytes();
            break;
          }
          case 26: {
            Context = input.ReadBytes();
            break;
          }
          case 34: {
            ServiceId = input.ReadString();
            break;
          }
          case 42: {
            // An instance is created only when none exists, so repeated tag-42 records merge into
            // the same MsMetadata rather than replacing it.
            if (metadata_ == null) {
              Metadata = new global::Velrozo.Proto.MsMetadata();
            }
            // ReadMessage reads the length prefix and limits parsing of the nested message to that
            // many bytes.
            input.ReadMessage(Metadata);
            break;
          }
        }
      }
    }
  }

}

#endregion Designer generated code
