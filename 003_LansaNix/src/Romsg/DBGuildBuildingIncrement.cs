#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  #region Messages
  /// <summary>
  ///*
  /// 公会建筑信息
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class DBGuildBuildingIncrement : pb::IMessage<DBGuildBuildingIncrement>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<DBGuildBuildingIncrement> _parser = new pb::MessageParser<DBGuildBuildingIncrement>(() => new DBGuildBuildingIncrement());
    private pb::UnknownFieldSet _unknownFields;
    private int _hasBits0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DBGuildBuildingIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Romsg.MGGuildIncrementReflection.Descriptor.MessageTypes[5]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBGuildBuildingIncrement() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBGuildBuildingIncrement(DBGuildBuildingIncrement other) : this() {
      _hasBits0 = other._hasBits0;
      buildingID_ = other.buildingID_;
      level_ = other.level_;
      endLevelUpTime_ = other.endLevelUpTime_;
      opeName_ = other.opeName_;
      playerid_ = other.playerid_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBGuildBuildingIncrement Clone() {
      return new DBGuildBuildingIncrement(this);
    }

    /// <summary>Field number for the "BuildingID" field.</summary>
    public const int BuildingIDFieldNumber = 10;
    private readonly static long BuildingIDDefaultValue = 0L;

    private long buildingID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long BuildingID {
      get { if ((_hasBits0 & 1) != 0) { return buildingID_; } else { return BuildingIDDefaultValue; } }
      set {
        _hasBits0 |= 1;
        buildingID_ = value;
      }
    }
    /// <summary>Gets whether the "BuildingID" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasBuildingID {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "BuildingID" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearBuildingID() {
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "Level" field.</summary>
    public const int LevelFieldNumber = 20;
    private readonly static long LevelDefaultValue = 0L;

    private long level_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Level {
      get { if ((_hasBits0 & 2) != 0) { return level_; } else { return LevelDefaultValue; } }
      set {
        _hasBits0 |= 2;
        level_ = value;
      }
    }
    /// <summary>Gets whether the "Level" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasLevel {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "Level" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearLevel() {
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "EndLevelUpTime" field.</summary>
    public const int EndLevelUpTimeFieldNumber = 30;
    private readonly static long EndLevelUpTimeDefaultValue = 0L;

    private long endLevelUpTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long EndLevelUpTime {
      get { if ((_hasBits0 & 4) != 0) { return endLevelUpTime_; } else { return EndLevelUpTimeDefaultValue; } }
      set {
        _hasBits0 |= 4;
        endLevelUpTime_ = value;
      }
    }
    /// <summary>Gets whether the "EndLevelUpTime" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasEndLevelUpTime {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "EndLevelUpTime" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearEndLevelUpTime() {
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "OpeName" field.</summary>
    public const int OpeNameFieldNumber = 40;
    private readonly static string OpeNameDefaultValue = "";

    private string opeName_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string OpeName {
      get { return opeName_ ?? OpeNameDefaultValue; }
      set {
        opeName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "OpeName" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasOpeName {
      get { return opeName_ != null; }
    }
    /// <summary>Clears the value of the "OpeName" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOpeName() {
      opeName_ = null;
    }

    /// <summary>Field number for the "Playerid" field.</summary>
    public const int PlayeridFieldNumber = 50;
    private readonly static long PlayeridDefaultValue = 0L;

    private long playerid_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Playerid {
      get { if ((_hasBits0 & 8) != 0) { return playerid_; } else { return PlayeridDefaultValue; } }
      set {
        _hasBits0 |= 8;
        playerid_ = value;
      }
    }
    /// <summary>Gets whether the "Playerid" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasPlayerid {
      get { return (_hasBits0 & 8) != 0; }
    }
    /// <summary>Clears the value of the "Playerid" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearPlayerid() {
      _hasBits0 &= ~8;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DBGuildBuildingIncrement);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DBGuildBuildingIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (BuildingID != other.BuildingID) return false;
      if (Level != other.Level) return false;
      if (EndLevelUpTime != other.EndLevelUpTime) return false;
      if (OpeName != other.OpeName) return false;
      if (Playerid != other.Playerid) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (HasBuildingID) hash ^= BuildingID.GetHashCode();
      if (HasLevel) hash ^= Level.GetHashCode();
      if (HasEndLevelUpTime) hash ^= EndLevelUpTime.GetHashCode();
      if (HasOpeName) hash ^= OpeName.GetHashCode();
      if (HasPlayerid) hash ^= Playerid.GetHashCode();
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
    #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      output.WriteRawMessage(this);
    #else
      if (HasBuildingID) {
        output.WriteRawTag(80);
        output.WriteInt64(BuildingID);
      }
      if (HasLevel) {
        output.WriteRawTag(160, 1);
        output.WriteInt64(Level);
      }
      if (HasEndLevelUpTime) {
        output.WriteRawTag(240, 1);
        output.WriteInt64(EndLevelUpTime);
      }
      if (HasOpeName) {
        output.WriteRawTag(194, 2);
        output.WriteString(OpeName);
      }
      if (HasPlayerid) {
        output.WriteRawTag(144, 3);
        output.WriteInt64(Playerid);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    #endif
    }

    #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (HasBuildingID) {
        output.WriteRawTag(80);
        output.WriteInt64(BuildingID);
      }
      if (HasLevel) {
        output.WriteRawTag(160, 1);
        output.WriteInt64(Level);
      }
      if (HasEndLevelUpTime) {
        output.WriteRawTag(240, 1);
        output.WriteInt64(EndLevelUpTime);
      }
      if (HasOpeName) {
        output.WriteRawTag(194, 2);
        output.WriteString(OpeName);
      }
      if (HasPlayerid) {
        output.WriteRawTag(144, 3);
        output.WriteInt64(Playerid);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }
    #endif

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (HasBuildingID) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(BuildingID);
      }
      if (HasLevel) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(Level);
      }
      if (HasEndLevelUpTime) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(EndLevelUpTime);
      }
      if (HasOpeName) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(OpeName);
      }
      if (HasPlayerid) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(Playerid);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DBGuildBuildingIncrement other) {
      if (other == null) {
        return;
      }
      if (other.HasBuildingID) {
        BuildingID = other.BuildingID;
      }
      if (other.HasLevel) {
        Level = other.Level;
      }
      if (other.HasEndLevelUpTime) {
        EndLevelUpTime = other.EndLevelUpTime;
      }
      if (other.HasOpeName) {
        OpeName = other.OpeName;
      }
      if (other.HasPlayerid) {
        Playerid = other.Playerid;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
    #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      input.ReadRawMessage(this);
    #else
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 80: {
            BuildingID = input.ReadInt64();
            break;
          }
          case 160: {
            Level = input.ReadInt64();
            break;
          }
          case 240: {
            EndLevelUpTime = input.ReadInt64();
            break;
          }
          case 322: {
            OpeName = input.ReadString();
            break;
          }
          case 400: {
            Playerid = input.ReadInt64();
            break;
          }
        }
      }
    #endif
    }

    #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 80: {
            BuildingID = input.ReadInt64();
            break;
          }
          case 160: {
            Level = input.ReadInt64();
            break;
          }
          case 240: {
            EndLevelUpTime = input.ReadInt64();
            break;
          }
          case 322: {
            OpeName = input.ReadString();
            break;
          }
          case 400: {
            Playerid = input.ReadInt64();
            break;
          }
        }
      }
    }
    #endif

  }
  #endregion

}

#endregion Designer generated code
