using System.CodeDom.Compiler;
using System.Diagnostics;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
namespace Romsg {
  #region Messages

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class DBGmtQuestionnaireDataIncrement : pb::IMessage<DBGmtQuestionnaireDataIncrement>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<DBGmtQuestionnaireDataIncrement> _parser = new pb::MessageParser<DBGmtQuestionnaireDataIncrement>(() => new DBGmtQuestionnaireDataIncrement());
    private pb::UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static pb::MessageParser<DBGmtQuestionnaireDataIncrement> Parser { get { return _parser; } }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[1]; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public const int GmtQuestionnaireInfosFieldNumber = 10;
    private static readonly pbc::MapField<long, global::Romsg.DBGmtQuestionnaireDataIncrement.Types.gmtQuestionnaireInfosFieldIncrement>.Codec _map_gmtQuestionnaireInfos_codec
        = new pbc::MapField<long, global::Romsg.DBGmtQuestionnaireDataIncrement.Types.gmtQuestionnaireInfosFieldIncrement>.Codec(pb::FieldCodec.ForInt64(8), pb::FieldCodec.ForMessage(18, global::Romsg.DBGmtQuestionnaireDataIncrement.Types.gmtQuestionnaireInfosFieldIncrement.Parser), 82);
    private readonly pbc::MapField<long, global::Romsg.DBGmtQuestionnaireDataIncrement.Types.gmtQuestionnaireInfosFieldIncrement> gmtQuestionnaireInfos_ = new pbc::MapField<long, global::Romsg.DBGmtQuestionnaireDataIncrement.Types.gmtQuestionnaireInfosFieldIncrement>();

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DBGmtQuestionnaireDataIncrement() {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DBGmtQuestionnaireDataIncrement(DBGmtQuestionnaireDataIncrement other) : this() {
      gmtQuestionnaireInfos_ = other.gmtQuestionnaireInfos_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DBGmtQuestionnaireDataIncrement Clone() {
      return new DBGmtQuestionnaireDataIncrement(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.DBGmtQuestionnaireDataIncrement.Types.gmtQuestionnaireInfosFieldIncrement> GmtQuestionnaireInfos {
      get { return gmtQuestionnaireInfos_; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DBGmtQuestionnaireDataIncrement);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(DBGmtQuestionnaireDataIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!GmtQuestionnaireInfos.Equals(other.GmtQuestionnaireInfos)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= GmtQuestionnaireInfos.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      gmtQuestionnaireInfos_.WriteTo(ref output, _map_gmtQuestionnaireInfos_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      size += gmtQuestionnaireInfos_.CalculateSize(_map_gmtQuestionnaireInfos_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(DBGmtQuestionnaireDataIncrement other) {
      if (other == null) {
        return;
      }
      gmtQuestionnaireInfos_.MergeFrom(other.gmtQuestionnaireInfos_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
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
          case 82: {
            gmtQuestionnaireInfos_.AddEntriesFrom(ref input, _map_gmtQuestionnaireInfos_codec);
            break;
          }
        }
      }
    }

    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class gmtQuestionnaireInfosFieldIncrement : pb::IMessage<gmtQuestionnaireInfosFieldIncrement>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<gmtQuestionnaireInfosFieldIncrement> _parser = new pb::MessageParser<gmtQuestionnaireInfosFieldIncrement>(() => new gmtQuestionnaireInfosFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pb::MessageParser<gmtQuestionnaireInfosFieldIncrement> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::Romsg.DBGmtQuestionnaireDataIncrement.Descriptor.NestedTypes[0]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public gmtQuestionnaireInfosFieldIncrement() {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public gmtQuestionnaireInfosFieldIncrement(gmtQuestionnaireInfosFieldIncrement other) : this() {
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All.Clone();
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc.Clone();
              break;
            case ValueOneofCase.Del:
              Del = other.Del;
              break;
          }

          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public gmtQuestionnaireInfosFieldIncrement Clone() {
          return new gmtQuestionnaireInfosFieldIncrement(this);
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public global::Romsg.DBGmtQuestionnaireInfo All {
          get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.DBGmtQuestionnaireInfo) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public global::Romsg.DBGmtQuestionnaireInfoIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.DBGmtQuestionnaireInfoIncrement) value_ : null; }
          set {
            value_ = value;
            valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        /// <summary>Field number for the "del" field.</summary>
        public const int DelFieldNumber = 3;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Del {
          get { return HasDel ? (bool) value_ : false; }
          set {
            value_ = value;
            valueCase_ = ValueOneofCase.Del;
          }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasDel {
          get { return valueCase_ == ValueOneofCase.Del; }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearDel() {
          if (HasDel) {
            ClearValue();
          }
        }

        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
          Del = 3,
        }
        private ValueOneofCase valueCase_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ValueOneofCase ValueCase {
          get { return valueCase_; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearValue() {
          valueCase_ = ValueOneofCase.None;
          value_ = null;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as gmtQuestionnaireInfosFieldIncrement);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(gmtQuestionnaireInfosFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (Del != other.Del) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          if (HasDel) hash ^= Del.GetHashCode();
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (valueCase_ == ValueOneofCase.All) {
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            output.WriteRawTag(18);
            output.WriteMessage(Inc);
          }
          if (HasDel) {
            output.WriteRawTag(24);
            output.WriteBool(Del);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (valueCase_ == ValueOneofCase.All) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
          }
          if (HasDel) {
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(gmtQuestionnaireInfosFieldIncrement other) {
          if (other == null) {
            return;
          }
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.DBGmtQuestionnaireInfo();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.DBGmtQuestionnaireInfoIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
            case ValueOneofCase.Del:
              Del = other.Del;
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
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
              case 10: {
                global::Romsg.DBGmtQuestionnaireInfo subBuilder = new global::Romsg.DBGmtQuestionnaireInfo();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              case 18: {
                global::Romsg.DBGmtQuestionnaireInfoIncrement subBuilder = new global::Romsg.DBGmtQuestionnaireInfoIncrement();
                if (valueCase_ == ValueOneofCase.Inc) {
                  subBuilder.MergeFrom(Inc);
                }
                input.ReadMessage(subBuilder);
                Inc = subBuilder;
                break;
              }
              case 24: {
                Del = input.ReadBool();
                break;
              }
            }
          }
        }
      }

    }
    #endregion

  }

  #endregion
}
