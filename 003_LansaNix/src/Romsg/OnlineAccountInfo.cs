/*
 * Holds one account's online state and the scene switch it may be making, as protocol buffer
 * messages that can be serialized, parsed, cloned, merged and compared. OnlineAccountInfo carries
 * SwitchSceneInfo as a nested message, and SwitchSceneInfo carries two PlayerSceneLocation
 * messages. Each class writes itself through InternalWriteTo, which CalculateSize must mirror
 * exactly, and reads through InternalMergeFrom, which merges into the existing instance rather
 * than resetting it. OnlineAccountInfo tracks presence in three ways: a non-default value for
 * Account, ReconToken, RoleSceneState and StateModTs; a bit in _hasBits0 for CurRoleID; and a
 * non-null backing string for SceneNode and ClientSession. Tags that no case matches while parsing
 * are kept in _unknownFields and written back after the known fields.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>
  /// game state of individual account
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class OnlineAccountInfo : pb::IMessage<OnlineAccountInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared by all callers; its factory gives each parse a fresh empty instance, so parsing
    /// through Parser never alters an existing object.
    /// </summary>
    private static readonly pb::MessageParser<OnlineAccountInfo> _parser = new pb::MessageParser<OnlineAccountInfo>(() => new OnlineAccountInfo());
    /// <summary>
    /// Stays null until an unmatched tag is parsed or merged in; null means there is nothing extra
    /// to write, size or hash.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bits for fields whose type has no null state; only bit 1 is used, for CurRoleID.
    /// </summary>
    private int _hasBits0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<OnlineAccountInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Position 12 in the reflection descriptor's message list must match this message's place in
      // that list, as position 13 must for SwitchSceneInfo.
      get { return global::Romsg.MGLoginReflection.Descriptor.MessageTypes[12]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OnlineAccountInfo() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OnlineAccountInfo(OnlineAccountInfo other) : this() {
      // Strings and scalars are copied directly, which is enough because strings are immutable;
      // the nested message and unknown fields are cloned so the copy shares no mutable state.
      // Copying _hasBits0 keeps HasCurRoleID the same on the copy.
      _hasBits0 = other._hasBits0;
      account_ = other.account_;
      reconToken_ = other.reconToken_;
      curRoleID_ = other.curRoleID_;
      sceneNode_ = other.sceneNode_;
      clientSession_ = other.clientSession_;
      roleSceneState_ = other.roleSceneState_;
      stateModTs_ = other.stateModTs_;
      switchSceneInfo_ = other.switchSceneInfo_ != null ? other.switchSceneInfo_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OnlineAccountInfo Clone() {
      return new OnlineAccountInfo(this);
    }

    /// <summary>Field number for the "account" field.</summary>
    public const int AccountFieldNumber = 1;
    private string account_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Account {
      get { return account_; }
      set {
        // Null throws ArgumentNullException; the empty string is the unset state, so "" is neither
        // written nor carried over by MergeFrom.
        account_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "recon_token" field.</summary>
    public const int ReconTokenFieldNumber = 2;
    private string reconToken_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ReconToken {
      get { return reconToken_; }
      set {
        reconToken_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "cur_role_ID" field.</summary>
    public const int CurRoleIDFieldNumber = 3;
    /// <summary>
    /// Returned by the getter while bit 1 is clear, so an unset CurRoleID reads as 0.
    /// </summary>
    private readonly static ulong CurRoleIDDefaultValue = 0UL;

    private ulong curRoleID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong CurRoleID {
      get { if ((_hasBits0 & 1) != 0) { return curRoleID_; } else { return CurRoleIDDefaultValue; } }
      set {
        // Any assignment, 0 included, sets the presence bit, so an explicit 0 is still serialized:
        // tag 24 plus a one-byte varint 0, 2 bytes in all.
        _hasBits0 |= 1;
        curRoleID_ = value;
      }
    }

    /// <summary>Gets whether the "cur_role_ID" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasCurRoleID {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "cur_role_ID" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearCurRoleID() {
      // Only the presence bit is cleared; curRoleID_ keeps its old value, which the getter hides
      // by returning the default until the next set overwrites it.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "scene_node" field.</summary>
    public const int SceneNodeFieldNumber = 4;
    private readonly static string SceneNodeDefaultValue = "";

    /// <summary>
    /// Null means unset and the getter then returns the empty default. Assigning "" makes
    /// HasSceneNode true, so an empty string is still written as tag 34 plus a zero length, 2
    /// bytes.
    /// </summary>
    private string sceneNode_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string SceneNode {
      get { return sceneNode_ ?? SceneNodeDefaultValue; }
      set {
        sceneNode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "scene_node" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasSceneNode {
      get { return sceneNode_ != null; }
    }
    /// <summary>Clears the value of the "scene_node" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearSceneNode() {
      // The setter rejects null, so returning to the unset state is done here by nulling the
      // backing field directly.
      sceneNode_ = null;
    }

    /// <summary>Field number for the "client_session" field.</summary>
    public const int ClientSessionFieldNumber = 5;
    private readonly static string ClientSessionDefaultValue = "";

    /// <summary>
    /// Same presence rules as sceneNode_: null is unset, while an assigned empty string counts as
    /// present and is serialized.
    /// </summary>
    private string clientSession_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ClientSession {
      get { return clientSession_ ?? ClientSessionDefaultValue; }
      set {
        clientSession_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "client_session" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasClientSession {
      get { return clientSession_ != null; }
    }
    /// <summary>Clears the value of the "client_session" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearClientSession() {
      clientSession_ = null;
    }

    /// <summary>Field number for the "role_scene_state" field.</summary>
    public const int RoleSceneStateFieldNumber = 6;
    /// <summary>
    /// Has no separate presence state; the value itself decides whether the field is written,
    /// hashed or merged.
    /// </summary>
    private global::Romsg.RoleSceneState roleSceneState_ = global::Romsg.RoleSceneState.Offline;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.RoleSceneState RoleSceneState {
      get { return roleSceneState_; }
      set {
        roleSceneState_ = value;
      }
    }

    /// <summary>Field number for the "state_mod_ts" field.</summary>
    public const int StateModTsFieldNumber = 7;
    /// <summary>
    /// Zero counts as unset. Written as a plain int64 varint, so a negative value takes ten bytes:
    /// -1 costs 1 tag byte + 10 = 11.
    /// </summary>
    private long stateModTs_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long StateModTs {
      get { return stateModTs_; }
      set {
        stateModTs_ = value;
      }
    }

    /// <summary>Field number for the "switch_scene_info" field.</summary>
    public const int SwitchSceneInfoFieldNumber = 8;
    /// <summary>
    /// Null means absent. The setter has no null check and stores the reference as given, so
    /// assigning null removes the field and an assigned instance stays shared with the caller.
    /// </summary>
    private global::Romsg.SwitchSceneInfo switchSceneInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.SwitchSceneInfo SwitchSceneInfo {
      get { return switchSceneInfo_; }
      set {
        switchSceneInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as OnlineAccountInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(OnlineAccountInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares through the getters, so an unset optional field compares as its default value;
      // the nested message is compared with object.Equals, which is true when both are null, and
      // unknown fields are compared last.
      if (Account != other.Account) return false;
      if (ReconToken != other.ReconToken) return false;
      if (CurRoleID != other.CurRoleID) return false;
      if (SceneNode != other.SceneNode) return false;
      if (ClientSession != other.ClientSession) return false;
      if (RoleSceneState != other.RoleSceneState) return false;
      if (StateModTs != other.StateModTs) return false;
      if (!object.Equals(SwitchSceneInfo, other.SwitchSceneInfo)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each field that would be serialized, skipping the same
      // default-valued fields that InternalWriteTo skips.
      int hash = 1;
      if (Account.Length != 0) hash ^= Account.GetHashCode();
      if (ReconToken.Length != 0) hash ^= ReconToken.GetHashCode();
      if (HasCurRoleID) hash ^= CurRoleID.GetHashCode();
      if (HasSceneNode) hash ^= SceneNode.GetHashCode();
      if (HasClientSession) hash ^= ClientSession.GetHashCode();
      // Offline is the enum default. It is never written, hashed or merged, so an explicit
      // assignment of Offline is indistinguishable from leaving the field unset.
      if (RoleSceneState != global::Romsg.RoleSceneState.Offline) hash ^= RoleSceneState.GetHashCode();
      if (StateModTs != 0L) hash ^= StateModTs.GetHashCode();
      if (switchSceneInfo_ != null) hash ^= SwitchSceneInfo.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Gives the JSON diagnostic form, which the DebuggerDisplay attribute also shows in the
      // debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage hands the stream's buffer to InternalWriteTo below through a WriteContext.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields go out in ascending field number. Each tag is (field number << 3) | wire type, so
      // 10 is field 1 length-delimited and 24 is field 3 varint. These conditions must match
      // CalculateSize exactly, or length prefixes computed from it would disagree with the bytes
      // written.
      if (Account.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Account);
      }
      if (ReconToken.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(ReconToken);
      }
      if (HasCurRoleID) {
        output.WriteRawTag(24);
        output.WriteUInt64(CurRoleID);
      }
      if (HasSceneNode) {
        output.WriteRawTag(34);
        output.WriteString(SceneNode);
      }
      if (HasClientSession) {
        output.WriteRawTag(42);
        output.WriteString(ClientSession);
      }
      if (RoleSceneState != global::Romsg.RoleSceneState.Offline) {
        output.WriteRawTag(48);
        output.WriteEnum((int) RoleSceneState);
      }
      if (StateModTs != 0L) {
        output.WriteRawTag(56);
        output.WriteInt64(StateModTs);
      }
      if (switchSceneInfo_ != null) {
        output.WriteRawTag(66);
        // WriteMessage writes the nested message's length prefix before its body.
        output.WriteMessage(SwitchSceneInfo);
      }
      if (_unknownFields != null) {
        // Unknown fields are re-emitted as the tag and value pairs kept from parsing, after every
        // known field.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Every field number here is at most 15, so each tag fits in one byte, hence each "1 +". For
      // example, Account "abc" adds 1 + (1 length byte + 3) = 5.
      int size = 0;
      if (Account.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Account);
      }
      if (ReconToken.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ReconToken);
      }
      if (HasCurRoleID) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(CurRoleID);
      }
      if (HasSceneNode) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SceneNode);
      }
      if (HasClientSession) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ClientSession);
      }
      if (RoleSceneState != global::Romsg.RoleSceneState.Offline) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) RoleSceneState);
      }
      if (StateModTs != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(StateModTs);
      }
      if (switchSceneInfo_ != null) {
        // ComputeMessageSize counts the nested message's length prefix as well as its body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SwitchSceneInfo);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(OnlineAccountInfo other) {
      if (other == null) {
        return;
      }
      // Default-valued scalar and string fields in other never overwrite this instance. An empty
      // Account, a zero StateModTs or Offline in other leaves the current value in place, so
      // merging cannot be used to clear a field.
      if (other.Account.Length != 0) {
        Account = other.Account;
      }
      if (other.ReconToken.Length != 0) {
        ReconToken = other.ReconToken;
      }
      if (other.HasCurRoleID) {
        CurRoleID = other.CurRoleID;
      }
      if (other.HasSceneNode) {
        SceneNode = other.SceneNode;
      }
      if (other.HasClientSession) {
        ClientSession = other.ClientSession;
      }
      if (other.RoleSceneState != global::Romsg.RoleSceneState.Offline) {
        RoleSceneState = other.RoleSceneState;
      }
      if (other.StateModTs != 0L) {
        StateModTs = other.StateModTs;
      }
      // The nested message is merged field by field, not replaced. When this instance has none, a
      // new empty one is created first, so this instance never holds other's object.
      if (other.switchSceneInfo_ != null) {
        if (switchSceneInfo_ == null) {
          SwitchSceneInfo = new global::Romsg.SwitchSceneInfo();
        }
        SwitchSceneInfo.MergeFrom(other.SwitchSceneInfo);
      }
      // Unknown fields from other are combined into this instance's set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage routes to InternalMergeFrom; parsing into a used instance merges over its
      // current values rather than clearing them first.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // The switch matches whole tags, so a known field number arriving with an unexpected
            // wire type also lands here and is kept as an unknown field.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If a field appears more than once, each later occurrence overwrites the earlier one,
            // so the last value wins.
            Account = input.ReadString();
            break;
          }
          case 18: {
            ReconToken = input.ReadString();
            break;
          }
          case 24: {
            // Goes through the setter, so a parsed 0 still marks CurRoleID as present.
            CurRoleID = input.ReadUInt64();
            break;
          }
          case 34: {
            SceneNode = input.ReadString();
            break;
          }
          case 42: {
            ClientSession = input.ReadString();
            break;
          }
          case 48: {
            // The number is cast without checking, so a value RoleSceneState does not define is
            // kept as its raw integer.
            RoleSceneState = (global::Romsg.RoleSceneState) input.ReadEnum();
            break;
          }
          case 56: {
            StateModTs = input.ReadInt64();
            break;
          }
          case 66: {
            // Repeated occurrences of field 8 are all read into the same instance, merging rather
            // than replacing.
            if (switchSceneInfo_ == null) {
              SwitchSceneInfo = new global::Romsg.SwitchSceneInfo();
            }
            input.ReadMessage(SwitchSceneInfo);
            break;
          }
        }
      }
    }

  }

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class SwitchSceneInfo : pb::IMessage<SwitchSceneInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory creates a new empty SwitchSceneInfo for each parse.
    /// </summary>
    private static readonly pb::MessageParser<SwitchSceneInfo> _parser = new pb::MessageParser<SwitchSceneInfo>(() => new SwitchSceneInfo());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SwitchSceneInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Romsg.MGLoginReflection.Descriptor.MessageTypes[13]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SwitchSceneInfo() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SwitchSceneInfo(SwitchSceneInfo other) : this() {
      // Both locations are cloned, not shared, and a null location stays null in the copy.
      sourceLocation_ = other.sourceLocation_ != null ? other.sourceLocation_.Clone() : null;
      targetLocation_ = other.targetLocation_ != null ? other.targetLocation_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SwitchSceneInfo Clone() {
      return new SwitchSceneInfo(this);
    }

    /// <summary>Field number for the "source_location" field.</summary>
    public const int SourceLocationFieldNumber = 1;
    /// <summary>
    /// Null means absent; the setter stores the given reference with no null check, as does
    /// TargetLocation's.
    /// </summary>
    private global::Romsg.PlayerSceneLocation sourceLocation_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PlayerSceneLocation SourceLocation {
      get { return sourceLocation_; }
      set {
        sourceLocation_ = value;
      }
    }

    /// <summary>Field number for the "target_location" field.</summary>
    public const int TargetLocationFieldNumber = 2;
    private global::Romsg.PlayerSceneLocation targetLocation_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PlayerSceneLocation TargetLocation {
      get { return targetLocation_; }
      set {
        targetLocation_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SwitchSceneInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SwitchSceneInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals is true when both locations are null and otherwise defers to
      // PlayerSceneLocation's own Equals.
      if (!object.Equals(SourceLocation, other.SourceLocation)) return false;
      if (!object.Equals(TargetLocation, other.TargetLocation)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Starts at 1 and XORs in only the locations that are set, matching what InternalWriteTo
      // writes.
      if (sourceLocation_ != null) hash ^= SourceLocation.GetHashCode();
      if (targetLocation_ != null) hash ^= TargetLocation.GetHashCode();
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
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 10 is field 1 and tag 18 is field 2, both length-delimited; each location is written
      // with its length prefix.
      if (sourceLocation_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(SourceLocation);
      }
      if (targetLocation_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(TargetLocation);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // One tag byte plus the nested size with its length prefix for each location that is set.
      if (sourceLocation_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SourceLocation);
      }
      if (targetLocation_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TargetLocation);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SwitchSceneInfo other) {
      if (other == null) {
        return;
      }
      // Each location merges into an existing instance or into a freshly created one, so other's
      // objects are never adopted.
      if (other.sourceLocation_ != null) {
        if (sourceLocation_ == null) {
          SourceLocation = new global::Romsg.PlayerSceneLocation();
        }
        SourceLocation.MergeFrom(other.SourceLocation);
      }
      if (other.targetLocation_ != null) {
        if (targetLocation_ == null) {
          TargetLocation = new global::Romsg.PlayerSceneLocation();
        }
        TargetLocation.MergeFrom(other.TargetLocation);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      // The end of input ends the loop; unmatched tags, including field 1 or 2 with a wrong wire
      // type, go to unknown fields.
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Multiple occurrences of field 1 merge into one PlayerSceneLocation instead of
            // replacing it; field 2 below works the same way.
            if (sourceLocation_ == null) {
              SourceLocation = new global::Romsg.PlayerSceneLocation();
            }
            input.ReadMessage(SourceLocation);
            break;
          }
          case 18: {
            if (targetLocation_ == null) {
              TargetLocation = new global::Romsg.PlayerSceneLocation();
            }
            input.ReadMessage(TargetLocation);
            break;
          }
        }
      }
    }

  }

}

#endregion
