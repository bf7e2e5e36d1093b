using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg {

        /// <summary>
        /// 在线用户活动进度增量 MG服务->DB服务
        /// </summary>
        [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
        public sealed partial class DBActivityParamIncrement : pb::IMessage<DBActivityParamIncrement>
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          , pb::IBufferMessage
      #endif
        {
          private pb::UnknownFieldSet _unknownFields;

          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public static pb::MessageParser<DBActivityParamIncrement> Parser { get { return _parser; } }

          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public static pbr::MessageDescriptor Descriptor {
            get { return global::Romsg.MGActivityIncrementReflection.Descriptor.MessageTypes[9]; }
          }

          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
          }

          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public DBActivityParamIncrement() {
          }

          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public DBActivityParamIncrement(DBActivityParamIncrement other) : this() {
            switch (other.ValCase) {
              case ValOneofCase.NoviceActivity:
                NoviceActivity = other.NoviceActivity.Clone();
                break;
              case ValOneofCase.SiegeData:
                SiegeData = other.SiegeData.Clone();
                break;
              case ValOneofCase.TerritoryWarsData:
                TerritoryWarsData = other.TerritoryWarsData.Clone();
                break;
              case ValOneofCase.GuildLeagueTotalInfo:
                GuildLeagueTotalInfo = other.GuildLeagueTotalInfo.Clone();
                break;
              case ValOneofCase.FlyingDragonProduceInfo:
                FlyingDragonProduceInfo = other.FlyingDragonProduceInfo.Clone();
                break;
              case ValOneofCase.SeasonEveInfo:
                SeasonEveInfo = other.SeasonEveInfo.Clone();
                break;
              case ValOneofCase.Journey:
                Journey = other.Journey.Clone();
                break;
              case ValOneofCase.PronteraDefense:
                PronteraDefense = other.PronteraDefense.Clone();
                break;
              case ValOneofCase.TerritoryWarData:
                TerritoryWarData = other.TerritoryWarData.Clone();
                break;
              case ValOneofCase.RainbowKoiData:
                RainbowKoiData = other.RainbowKoiData.Clone();
                break;
              case ValOneofCase.GveHuntingData:
                GveHuntingData = other.GveHuntingData.Clone();
                break;
              case ValOneofCase.CasualBattleData:
                CasualBattleData = other.CasualBattleData.Clone();
                break;
              case ValOneofCase.OnePieceInfo:
                OnePieceInfo = other.OnePieceInfo.Clone();
                break;
            }

            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
          }

          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public DBActivityParamIncrement Clone() {
            return new DBActivityParamIncrement(this);
          }

          /// <summary>Field number for the "NoviceActivity" field.</summary>
          public const int NoviceActivityFieldNumber = 10;
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public global::Romsg.DBActivityParamIncrement.Types.noviceActivityFieldIncrement NoviceActivity {
            get { return valCase_ == ValOneofCase.NoviceActivity ? (global::Romsg.DBActivityParamIncrement.Types.noviceActivityFieldIncrement) val_ : null; }
            set {
              val_ = value;
              valCase_ = value == null ? ValOneofCase.None : ValOneofCase.NoviceActivity;
            }
          }

          /// <summary>Field number for the "SiegeData" field.</summary>
          public const int SiegeDataFieldNumber = 20;
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public global::Romsg.DBActivityParamIncrement.Types.siegeDataFieldIncrement SiegeData {
            get { return valCase_ == ValOneofCase.SiegeData ? (global::Romsg.DBActivityParamIncrement.Types.siegeDataFieldIncrement) val_ : null; }
            set {
              val_ = value;
              valCase_ = value == null ? ValOneofCase.None : ValOneofCase.SiegeData;
            }
          }

          /// <summary>Field number for the "TerritoryWarsData" field.</summary>
          public const int TerritoryWarsDataFieldNumber = 30;
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public global::Romsg.DBActivityParamIncrement.Types.territoryWarsDataFieldIncrement TerritoryWarsData {
            get { return valCase_ == ValOneofCase.TerritoryWarsData ? (global::Romsg.DBActivityParamIncrement.Types.territoryWarsDataFieldIncrement) val_ : null; }
            set {
              val_ = value;
              valCase_ = value == null ? ValOneofCase.None : ValOneofCase.TerritoryWarsData;
            }
          }

          /// <summary>Field number for the "GuildLeagueTotalInfo" field.</summary>
          public const int GuildLeagueTotalInfoFieldNumber = 40;
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public global::Romsg.DBActivityParamIncrement.Types.guildLeagueTotalInfoFieldIncrement GuildLeagueTotalInfo {
            get { return valCase_ == ValOneofCase.GuildLeagueTotalInfo ? (global::Romsg.DBActivityParamIncrement.Types.guildLeagueTotalInfoFieldIncrement) val_ : null; }
            set {
              val_ = value;
              valCase_ = value == null ? ValOneofCase.None : ValOneofCase.GuildLeagueTotalInfo;
            }
          }

          /// <summary>Field number for the "FlyingDragonProduceInfo" field.</summary>
          public const int FlyingDragonProduceInfoFieldNumber = 50;
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public global::Romsg.DBActivityParamIncrement.Types.flyingDragonProduceInfoFieldIncrement FlyingDragonProduceInfo {
            get { return valCase_ == ValOneofCase.FlyingDragonProduceInfo ? (global::Romsg.DBActivityParamIncrement.Types.flyingDragonProduceInfoFieldIncrement) val_ : null; }
            set {
              val_ = value;
              valCase_ = value == null ? ValOneofCase.None : ValOneofCase.FlyingDragonProduceInfo;
            }
          }

          /// <summary>Field number for the "SeasonEveInfo" field.</summary>
          public const int SeasonEveInfoFieldNumber = 60;
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public global::Romsg.DBActivityParamIncrement.Types.seasonEveInfoFieldIncrement SeasonEveInfo {
            get { return valCase_ == ValOneofCase.SeasonEveInfo ? (global::Romsg.DBActivityParamIncrement.Types.seasonEveInfoFieldIncrement) val_ : null; }
            set {
              val_ = value;
              valCase_ = value == null ? ValOneofCase.None : ValOneofCase.SeasonEveInfo;
            }
          }

          /// <summary>Field number for the "Journey" field.</summary>
          public const int JourneyFieldNumber = 70;
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public global::Romsg.DBActivityParamIncrement.Types.journeyFieldIncrement Journey {
            get { return valCase_ == ValOneofCase.Journey ? (global::Romsg.DBActivityParamIncrement.Types.journeyFieldIncrement) val_ : null; }
            set {
              val_ = value;
              valCase_ = value == null ? ValOneofCase.None : ValOneofCase.Journey;
            }
          }

          /// <summary>Field number for the "PronteraDefense" field.</summary>
          public const int PronteraDefenseFieldNumber = 80;
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public global::Romsg.DBActivityParamIncrement.Types.pronteraDefenseFieldIncrement PronteraDefense {
            get { return valCase_ == ValOneofCase.PronteraDefense ? (global::Romsg.DBActivityParamIncrement.Types.pronteraDefenseFieldIncrement) val_ : null; }
            set {
              val_ = value;
              valCase_ = value == null ? ValOneofCase.None : ValOneofCase.PronteraDefense;
            }
          }

          /// <summary>Field number for the "TerritoryWarData" field.</summary>
          public const int TerritoryWarDataFieldNumber = 90;
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public global::Romsg.DBActivityParamIncrement.Types.territoryWarDataFieldIncrement TerritoryWarData {
            get { return valCase_ == ValOneofCase.TerritoryWarData ? (global::Romsg.DBActivityParamIncrement.Types.territoryWarDataFieldIncrement) val_ : null; }
            set {
              val_ = value;
              valCase_ = value == null ? ValOneofCase.None : ValOneofCase.TerritoryWarData;
            }
          }

          /// <summary>Field number for the "RainbowKoiData" field.</summary>
          public const int RainbowKoiDataFieldNumber = 100;
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public global::Romsg.DBActivityParamIncrement.Types.rainbowKoiDataFieldIncrement RainbowKoiData {
            get { return valCase_ == ValOneofCase.RainbowKoiData ? (global::Romsg.DBActivityParamIncrement.Types.rainbowKoiDataFieldIncrement) val_ : null; }
            set {
              val_ = value;
              valCase_ = value == null ? ValOneofCase.None : ValOneofCase.RainbowKoiData;
            }
          }

          /// <summary>Field number for the "GveHuntingData" field.</summary>
          public const int GveHuntingDataFieldNumber = 110;
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public global::Romsg.DBActivityParamIncrement.Types.gveHuntingDataFieldIncrement GveHuntingData {
            get { return valCase_ == ValOneofCase.GveHuntingData ? (global::Romsg.DBActivityParamIncrement.Types.gveHuntingDataFieldIncrement) val_ : null; }
            set {
              val_ = value;
              valCase_ = value == null ? ValOneofCase.None : ValOneofCase.GveHuntingData;
            }
          }

          /// <summary>Field number for the "CasualBattleData" field.</summary>
          public const int CasualBattleDataFieldNumber = 120;
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public global::Romsg.DBActivityParamIncrement.Types.casualBattleDataFieldIncrement CasualBattleData {
            get { return valCase_ == ValOneofCase.CasualBattleData ? (global::Romsg.DBActivityParamIncrement.Types.casualBattleDataFieldIncrement) val_ : null; }
            set {
              val_ = value;
              valCase_ = value == null ? ValOneofCase.None : ValOneofCase.CasualBattleData;
            }
          }

          /// <summary>Field number for the "OnePieceInfo" field.</summary>
          public const int OnePieceInfoFieldNumber = 130;
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public global::Romsg.DBActivityParamIncrement.Types.OnePieceInfoFieldIncrement OnePieceInfo {
            get { return valCase_ == ValOneofCase.OnePieceInfo ? (global::Romsg.DBActivityParamIncrement.Types.OnePieceInfoFieldIncrement) val_ : null; }
            set {
              val_ = value;
              valCase_ = value == null ? ValOneofCase.None : ValOneofCase.OnePieceInfo;
            }
          }

          private object val_;
          /// <summary>Enum of possible cases for the "Val" oneof.</summary>
          public enum ValOneofCase {
            None = 0,
            NoviceActivity = 10,
            SiegeData = 20,
            TerritoryWarsData = 30,
            GuildLeagueTotalInfo = 40,
            FlyingDragonProduceInfo = 50,
            SeasonEveInfo = 60,
            Journey = 70,
            PronteraDefense = 80,
            TerritoryWarData = 90,
            RainbowKoiData = 100,
            GveHuntingData = 110,
            CasualBattleData = 120,
            OnePieceInfo = 130,
          }
          private ValOneofCase valCase_;
          /// <summary>Gets the "Val" oneof properties</summary>
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public ValOneofCase ValCase {
            get { return valCase_; }
          }

          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public void ClearVal() {
            valCase_ = ValOneofCase.None;
            val_ = null;
          }

          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public override bool Equals(object other) {
            return Equals(other as DBActivityParamIncrement);
          }

          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public bool Equals(DBActivityParamIncrement other) {
            if (ReferenceEquals(other, null)) {
              return false;
            }
            if (ReferenceEquals(other, this)) {
              return true;
            }
            if (!object.Equals(NoviceActivity, other.NoviceActivity)) return false;
            if (!object.Equals(SiegeData, other.SiegeData)) return false;
            if (!object.Equals(TerritoryWarsData, other.TerritoryWarsData)) return false;
            if (!object.Equals(GuildLeagueTotalInfo, other.GuildLeagueTotalInfo)) return false;
            if (!object.Equals(FlyingDragonProduceInfo, other.FlyingDragonProduceInfo)) return false;
            if (!object.Equals(SeasonEveInfo, other.SeasonEveInfo)) return false;
            if (!object.Equals(Journey, other.Journey)) return false;
            if (!object.Equals(PronteraDefense, other.PronteraDefense)) return false;
            if (!object.Equals(TerritoryWarData, other.TerritoryWarData)) return false;
            if (!object.Equals(RainbowKoiData, other.RainbowKoiData)) return false;
            if (!object.Equals(GveHuntingData, other.GveHuntingData)) return false;
            if (!object.Equals(CasualBattleData, other.CasualBattleData)) return false;
            if (!object.Equals(OnePieceInfo, other.OnePieceInfo)) return false;
            if (ValCase != other.ValCase) return false;
            return Equals(_unknownFields, other._unknownFields);
          }

          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public override int GetHashCode() {
            int hash = 1;
            if (valCase_ == ValOneofCase.NoviceActivity) hash ^= NoviceActivity.GetHashCode();
            if (valCase_ == ValOneofCase.SiegeData) hash ^= SiegeData.GetHashCode();
            if (valCase_ == ValOneofCase.TerritoryWarsData) hash ^= TerritoryWarsData.GetHashCode();
            if (valCase_ == ValOneofCase.GuildLeagueTotalInfo) hash ^= GuildLeagueTotalInfo.GetHashCode();
            if (valCase_ == ValOneofCase.FlyingDragonProduceInfo) hash ^= FlyingDragonProduceInfo.GetHashCode();
            if (valCase_ == ValOneofCase.SeasonEveInfo) hash ^= SeasonEveInfo.GetHashCode();
            if (valCase_ == ValOneofCase.Journey) hash ^= Journey.GetHashCode();
            if (valCase_ == ValOneofCase.PronteraDefense) hash ^= PronteraDefense.GetHashCode();
            if (valCase_ == ValOneofCase.TerritoryWarData) hash ^= TerritoryWarData.GetHashCode();
            if (valCase_ == ValOneofCase.RainbowKoiData) hash ^= RainbowKoiData.GetHashCode();
            if (valCase_ == ValOneofCase.GveHuntingData) hash ^= GveHuntingData.GetHashCode();
            if (valCase_ == ValOneofCase.CasualBattleData) hash ^= CasualBattleData.GetHashCode();
            if (valCase_ == ValOneofCase.OnePieceInfo) hash ^= OnePieceInfo.GetHashCode();
            hash ^= (int) valCase_;
            if (_unknownFields != null) {
              hash ^= _unknownFields.GetHashCode();
            }
            return hash;
          }

          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public override string ToString() {
            return pb::JsonFormatter.ToDiagnosticString(this);
          }

          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public void WriteTo(pb::CodedOutputStream output) {
            output.WriteRawMessage(this);
          }

      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
            if (valCase_ == ValOneofCase.NoviceActivity) {
              output.WriteRawTag(82);
              output.WriteMessage(NoviceActivity);
            }
            if (valCase_ == ValOneofCase.SiegeData) {
              output.WriteRawTag(162, 1);
              output.WriteMessage(SiegeData);
            }
            if (valCase_ == ValOneofCase.TerritoryWarsData) {
              output.WriteRawTag(242, 1);
              output.WriteMessage(TerritoryWarsData);
            }
            if (valCase_ == ValOneofCase.GuildLeagueTotalInfo) {
              output.WriteRawTag(194, 2);
              output.WriteMessage(GuildLeagueTotalInfo);
            }
            if (valCase_ == ValOneofCase.FlyingDragonProduceInfo) {
              output.WriteRawTag(146, 3);
              output.WriteMessage(FlyingDragonProduceInfo);
            }
            if (valCase_ == ValOneofCase.SeasonEveInfo) {
              output.WriteRawTag(226, 3);
              output.WriteMessage(SeasonEveInfo);
            }
            if (valCase_ == ValOneofCase.Journey) {
              output.WriteRawTag(178, 4);
              output.WriteMessage(Journey);
            }
            if (valCase_ == ValOneofCase.PronteraDefense) {
              output.WriteRawTag(130, 5);
              output.WriteMessage(PronteraDefense);
            }
            if (valCase_ == ValOneofCase.TerritoryWarData) {
              output.WriteRawTag(210, 5);
              output.WriteMessage(TerritoryWarData);
            }
            if (valCase_ == ValOneofCase.RainbowKoiData) {
              output.WriteRawTag(162, 6);
              output.WriteMessage(RainbowKoiData);
            }
            if (valCase_ == ValOneofCase.GveHuntingData) {
              output.WriteRawTag(242, 6);
              output.WriteMessage(GveHuntingData);
            }
            if (valCase_ == ValOneofCase.CasualBattleData) {
              output.WriteRawTag(194, 7);
              output.WriteMessage(CasualBattleData);
            }
            if (valCase_ == ValOneofCase.OnePieceInfo) {
              output.WriteRawTag(146, 8);
              output.WriteMessage(OnePieceInfo);
            }
            if (_unknownFields != null) {
              _unknownFields.WriteTo(ref output);
            }
          }
      #endif

          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public int CalculateSize() {
            int size = 0;
            if (valCase_ == ValOneofCase.NoviceActivity) {
              size += 1 + pb::CodedOutputStream.ComputeMessageSize(NoviceActivity);
            }
            if (valCase_ == ValOneofCase.SiegeData) {
              size += 2 + pb::CodedOutputStream.ComputeMessageSize(SiegeData);
            }
            if (valCase_ == ValOneofCase.TerritoryWarsData) {
              size += 2 + pb::CodedOutputStream.ComputeMessageSize(TerritoryWarsData);
            }
            if (valCase_ == ValOneofCase.GuildLeagueTotalInfo) {
              size += 2 + pb::CodedOutputStream.ComputeMessageSize(GuildLeagueTotalInfo);
            }
            if (valCase_ == ValOneofCase.FlyingDragonProduceInfo) {
              size += 2 + pb::CodedOutputStream.ComputeMessageSize(FlyingDragonProduceInfo);
            }
            if (valCase_ == ValOneofCase.SeasonEveInfo) {
              size += 2 + pb::CodedOutputStream.ComputeMessageSize(SeasonEveInfo);
            }
            if (valCase_ == ValOneofCase.Journey) {
              size += 2 + pb::CodedOutputStream.ComputeMessageSize(Journey);
            }
            if (valCase_ == ValOneofCase.PronteraDefense) {
              size += 2 + pb::CodedOutputStream.ComputeMessageSize(PronteraDefense);
            }
            if (valCase_ == ValOneofCase.TerritoryWarData) {
              size += 2 + pb::CodedOutputStream.ComputeMessageSize(TerritoryWarData);
            }
            if (valCase_ == ValOneofCase.RainbowKoiData) {
              size += 2 + pb::CodedOutputStream.ComputeMessageSize(RainbowKoiData);
            }
            if (valCase_ == ValOneofCase.GveHuntingData) {
              size += 2 + pb::CodedOutputStream.ComputeMessageSize(GveHuntingData);
            }
            if (valCase_ == ValOneofCase.CasualBattleData) {
              size += 2 + pb::CodedOutputStream.ComputeMessageSize(CasualBattleData);
            }
            if (valCase_ == ValOneofCase.OnePieceInfo) {
              size += 2 + pb::CodedOutputStream.ComputeMessageSize(OnePieceInfo);
            }
            if (_unknownFields != null) {
              size += _unknownFields.CalculateSize();
            }
            return size;
          }

          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public void MergeFrom(DBActivityParamIncrement other) {
            if (other == null) {
              return;
            }
            switch (other.ValCase) {
              case ValOneofCase.NoviceActivity:
                if (NoviceActivity == null) {
                  NoviceActivity = new global::Romsg.DBActivityParamIncrement.Types.noviceActivityFieldIncrement();
                }
                NoviceActivity.MergeFrom(other.NoviceActivity);
                break;
              case ValOneofCase.SiegeData:
                if (SiegeData == null) {
                  SiegeData = new global::Romsg.DBActivityParamIncrement.Types.siegeDataFieldIncrement();
                }
                SiegeData.MergeFrom(other.SiegeData);
                break;
              case ValOneofCase.TerritoryWarsData:
                if (TerritoryWarsData == null) {
                  TerritoryWarsData = new global::Romsg.DBActivityParamIncrement.Types.territoryWarsDataFieldIncrement();
                }
                TerritoryWarsData.MergeFrom(other.TerritoryWarsData);
                break;
              case ValOneofCase.GuildLeagueTotalInfo:
                if (GuildLeagueTotalInfo == null) {
                  GuildLeagueTotalInfo = new global::Romsg.DBActivityParamIncrement.Types.guildLeagueTotalInfoFieldIncrement();
                }
                GuildLeagueTotalInfo.MergeFrom(other.GuildLeagueTotalInfo);
                break;
              case ValOneofCase.FlyingDragonProduceInfo:
                if (FlyingDragonProduceInfo == null) {
                  FlyingDragonProduceInfo = new global::Romsg.DBActivityParamIncrement.Types.flyingDragonProduceInfoFieldIncrement();
                }
                FlyingDragonProduceInfo.MergeFrom(other.FlyingDragonProduceInfo);
                break;
              case ValOneofCase.SeasonEveInfo:
                if (SeasonEveInfo == null) {
                  SeasonEveInfo = new global::Romsg.DBActivityParamIncrement.Types.seasonEveInfoFieldIncrement();
                }
                SeasonEveInfo.MergeFrom(other.SeasonEveInfo);
                break;
              case ValOneofCase.Journey:
                if (Journey == null) {
                  Journey = new global::Romsg.DBActivityParamIncrement.Types.journeyFieldIncrement();
                }
                Journey.MergeFrom(other.Journey);
                break;
              case ValOneofCase.PronteraDefense:
                if (PronteraDefense == null) {
                  PronteraDefense = new global::Romsg.DBActivityParamIncrement.Types.pronteraDefenseFieldIncrement();
                }
                PronteraDefense.MergeFrom(other.PronteraDefense);
                break;
              case ValOneofCase.TerritoryWarData:
                if (TerritoryWarData == null) {
                  TerritoryWarData = new global::Romsg.DBActivityParamIncrement.Types.territoryWarDataFieldIncrement();
                }
                TerritoryWarData.MergeFrom(other.TerritoryWarData);
                break;
              case ValOneofCase.RainbowKoiData:
                if (RainbowKoiData == null) {
                  RainbowKoiData = new global::Romsg.DBActivityParamIncrement.Types.rainbowKoiDataFieldIncrement();
                }
                RainbowKoiData.MergeFrom(other.RainbowKoiData);
                break;
              case ValOneofCase.GveHuntingData:
                if (GveHuntingData == null) {
                  GveHuntingData = new global::Romsg.DBActivityParamIncrement.Types.gveHuntingDataFieldIncrement();
                }
                GveHuntingData.MergeFrom(other.GveHuntingData);
                break;
              case ValOneofCase.CasualBattleData:
                if (CasualBattleData == null) {
                  CasualBattleData = new global::Romsg.DBActivityParamIncrement.Types.casualBattleDataFieldIncrement();
                }
                CasualBattleData.MergeFrom(other.CasualBattleData);
                break;
              case ValOneofCase.OnePieceInfo:
                if (OnePieceInfo == null) {
                  OnePieceInfo = new global::Romsg.DBActivityParamIncrement.Types.OnePieceInfoFieldIncrement();
                }
                OnePieceInfo.MergeFrom(other.OnePieceInfo);
                break;
            }

            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
          }

          [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
          [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
          public void MergeFrom(pb::CodedInputStream input) {
            input.ReadRawMessage(this);
          }
        }

}
