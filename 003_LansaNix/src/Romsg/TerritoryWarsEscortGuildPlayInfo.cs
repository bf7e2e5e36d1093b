/*
 * Holds one guild's state in the escort play of territory wars as a protobuf message with eighteen
 * numbered fields and a set of unrecognised fields. Reading goes through Parser or
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which switches on wire tags. Writing goes
 * through WriteTo into InternalWriteTo, and CalculateSize must predict that byte count exactly.
 * Each field uses proto3 default rules: zero, false, an empty string or a null HeadIcon is skipped
 * by writing, merging and hashing alike. A new field has to be added in step to the copy
 * constructor, Equals, GetHashCode, both write and size paths, and both merge paths.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg {

    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class TerritoryWarsEscortGuildPlayInfo : pb::IMessage<TerritoryWarsEscortGuildPlayInfo>
#pragma warning disable CS0612, CS1591, CS3021, CS8981
    , pb::IBufferMessage
#pragma warning restore CS0612, CS1591, CS3021, CS8981
      {
        /// <summary>
        /// The factory lambda gives the parser a fresh, all-default instance for each parse, which
        /// it then fills through MergeFrom.
        /// </summary>
        private static readonly pb::MessageParser<TerritoryWarsEscortGuildPlayInfo> _parser = new pb::MessageParser<TerritoryWarsEscortGuildPlayInfo>(() => new TerritoryWarsEscortGuildPlayInfo());
        /// <summary>
        /// Stays null until a tag missing from the InternalMergeFrom switch is read or merged in.
        /// Keeping these fields lets a message from a newer schema be written back out without
        /// losing data.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<TerritoryWarsEscortGuildPlayInfo> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // The index 50 must match this message's position among the message types of the
          // reflection descriptor. If it pointed elsewhere, reflection and the JSON used by
          // ToString would see the wrong fields.
          get { return global::Romsg.MGTerritoryWarsReflection.Descriptor.MessageTypes[50]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          // The explicit interface member returns the same static descriptor, so callers holding
          // only an IMessage get identical metadata.
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TerritoryWarsEscortGuildPlayInfo() {
        }

        /// <summary>
        /// Copies every field and then clones the unknown-field set, so later changes to either
        /// message's unknown fields leave the other untouched.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TerritoryWarsEscortGuildPlayInfo(TerritoryWarsEscortGuildPlayInfo other) : this() {
          guildId_ = other.guildId_;
          isBuyer_ = other.isBuyer_;
          buyNum_ = other.buyNum_;
          sellNum_ = other.sellNum_;
          startPlayTime_ = other.startPlayTime_;
          transportNum_ = other.transportNum_;
          robNum_ = other.robNum_;
          toTransportNum_ = other.toTransportNum_;
          startCartNum_ = other.startCartNum_;
          transportCartNum_ = other.transportCartNum_;
          destoryCartNum_ = other.destoryCartNum_;
          pointId_ = other.pointId_;
          lostNum_ = other.lostNum_;
          pickNum_ = other.pickNum_;
          // Sharing the string reference is enough, because .NET strings are immutable.
          guildName_ = other.guildName_;
          // HeadIcon gets the result of Clone() rather than the source's reference, while a null
          // source stays null. Setting a field on the copy's HeadIcon therefore goes to a separate
          // object.
          headIcon_ = other.headIcon_ != null ? other.headIcon_.Clone() : null;
          startAdvancedCartNum_ = other.startAdvancedCartNum_;
          transportAdvancedCartNum_ = other.transportAdvancedCartNum_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TerritoryWarsEscortGuildPlayInfo Clone() {
          // Delegates to the copy constructor, so Clone and that constructor cannot drift apart.
          return new TerritoryWarsEscortGuildPlayInfo(this);
        }

        /// <summary>Field number for the "guildId" field.</summary>
        public const int GuildIdFieldNumber = 1;
        /// <summary>
        /// Written as an int64 varint, so an id of 300 takes two value bytes and a negative id
        /// takes ten.
        /// </summary>
        private long guildId_;
        /// <summary>
        /// 公会Id
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long GuildId {
          get { return guildId_; }
          set {
            guildId_ = value;
          }
        }

        /// <summary>Field number for the "isBuyer" field.</summary>
        public const int IsBuyerFieldNumber = 2;
        /// <summary>
        /// False is the default, so false is never written and a reader cannot tell it from an
        /// absent field.
        /// </summary>
        private bool isBuyer_;
        /// <summary>
        /// 是否是采购方（采购方只能读取订单，押运方才能读取路线、路线点、车辆信息等）
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool IsBuyer {
          get { return isBuyer_; }
          set {
            isBuyer_ = value;
          }
        }

        /// <summary>Field number for the "buyNum" field.</summary>
        public const int BuyNumFieldNumber = 3;
        private long buyNum_;
        /// <summary>
        ///当是采购方时候的已采购材料数
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long BuyNum {
          get { return buyNum_; }
          set {
            buyNum_ = value;
          }
        }

        /// <summary>Field number for the "sellNum" field.</summary>
        public const int SellNumFieldNumber = 4;
        private long sellNum_;
        /// <summary>
        ///当是押运方时候的已押运材料数
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long SellNum {
          get { return sellNum_; }
          set {
            sellNum_ = value;
          }
        }

        /// <summary>Field number for the "startPlayTime" field.</summary>
        public const int StartPlayTimeFieldNumber = 5;
        /// <summary>
        /// Any value other than zero is written, negatives included. Zero and a missing field both
        /// decode to 0, which still counts as not started under the rule in the comment below.
        /// </summary>
        private long startPlayTime_;
        /// <summary>
        /// 开始押运时间（此值<=0代表还没有开始）
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long StartPlayTime {
          get { return startPlayTime_; }
          set {
            startPlayTime_ = value;
          }
        }

        /// <summary>Field number for the "transportNum" field.</summary>
        public const int TransportNumFieldNumber = 6;
        private long transportNum_;
        /// <summary>
        /// 已押运的材料数
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long TransportNum {
          get { return transportNum_; }
          set {
            transportNum_ = value;
          }
        }

        /// <summary>Field number for the "robNum" field.</summary>
        public const int RobNumFieldNumber = 7;
        private long robNum_;
        /// <summary>
        /// 被劫走的材料数
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long RobNum {
          get { return robNum_; }
          set {
            robNum_ = value;
          }
        }

        /// <summary>Field number for the "toTransportNum" field.</summary>
        public const int ToTransportNumFieldNumber = 8;
        private long toTransportNum_;
        /// <summary>
        /// 实际需要押运的材料总数
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long ToTransportNum {
          get { return toTransportNum_; }
          set {
            toTransportNum_ = value;
          }
        }

        /// <summary>Field number for the "startCartNum" field.</summary>
        public const int StartCartNumFieldNumber = 9;
        /// <summary>
        /// The cart counts are int32 where the material counts are int64. A negative int32 is still
        /// sign-extended to ten bytes on the wire.
        /// </summary>
        private int startCartNum_;
        /// <summary>
        /// 采购方已经派出的【运送】（普通）马车辆现存数
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int StartCartNum {
          get { return startCartNum_; }
          set {
            startCartNum_ = value;
          }
        }

        /// <summary>Field number for the "transportCartNum" field.</summary>
        public const int TransportCartNumFieldNumber = 10;
        private int transportCartNum_;
        /// <summary>
        /// 押运方已经收到的【运送】（普通）马车辆现存数
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int TransportCartNum {
          get { return transportCartNum_; }
          set {
            transportCartNum_ = value;
          }
        }

        /// <summary>Field number for the "destoryCartNum" field.</summary>
        public const int DestoryCartNumFieldNumber = 11;
        private int destoryCartNum_;
        /// <summary>
        /// 已经被损毁的【运送】（普通）马车辆现存数
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int DestoryCartNum {
          get { return destoryCartNum_; }
          set {
            destoryCartNum_ = value;
          }
        }

        /// <summary>Field number for the "pointId" field.</summary>
        public const int PointIdFieldNumber = 12;
        /// <summary>
        /// A value reset to 0 produces no bytes, so a receiver sees the reset only when it starts
        /// from a fresh or cleared instance, not when merging into an old one.
        /// </summary>
        private int pointId_;
        /// <summary>
        /// 玩家当前经过的路点Id，此值会在玩家到达目的地服务器报告后更新为0
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int PointId {
          get { return pointId_; }
          set {
            pointId_ = value;
          }
        }

        /// <summary>Field number for the "lostNum" field.</summary>
        public const int LostNumFieldNumber = 13;
        private long lostNum_;
        /// <summary>
        /// 损失的材料数
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long LostNum {
          get { return lostNum_; }
          set {
            lostNum_ = value;
          }
        }

        /// <summary>Field number for the "pickNum" field.</summary>
        public const int PickNumFieldNumber = 14;
        private long pickNum_;
        /// <summary>
        /// 被偷窃走的材料数
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long PickNum {
          get { return pickNum_; }
          set {
            pickNum_ = value;
          }
        }

        /// <summary>Field number for the "guildName" field.</summary>
        public const int GuildNameFieldNumber = 15;
        /// <summary>
        /// Starting at "" rather than null lets GetHashCode, InternalWriteTo, CalculateSize and
        /// MergeFrom call GuildName.Length without a null check.
        /// </summary>
        private string guildName_ = "";
        /// <summary>
        /// 公会名称
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string GuildName {
          get { return guildName_; }
          set {
            // CheckNotNull throws ArgumentNullException on null, which keeps the field non-null
            // for the Length checks elsewhere.
            guildName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "headIcon" field.</summary>
        public const int HeadIconFieldNumber = 16;
        /// <summary>
        /// Unlike the scalar fields, presence here is tracked by null. A non-null but empty
        /// GuildHeadIcon is still written as a tag with zero length.
        /// </summary>
        private global::Romsg.GuildHeadIcon headIcon_;
        /// <summary>
        /// 公会头像
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.GuildHeadIcon HeadIcon {
          get { return headIcon_; }
          set {
            // Null is accepted and clears the field, after which it is skipped on write.
            headIcon_ = value;
          }
        }

        /// <summary>Field number for the "startAdvancedCartNum" field.</summary>
        public const int StartAdvancedCartNumFieldNumber = 17;
        private int startAdvancedCartNum_;
        /// <summary>
        /// 采购方已经派出的【运送】（高级）马车辆现存数
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int StartAdvancedCartNum {
          get { return startAdvancedCartNum_; }
          set {
            startAdvancedCartNum_ = value;
          }
        }

        /// <summary>Field number for the "transportAdvancedCartNum" field.</summary>
        public const int TransportAdvancedCartNumFieldNumber = 18;
        private int transportAdvancedCartNum_;
        /// <summary>
        /// 押运方已经收到的【运送】（高级）马车辆现存数
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int TransportAdvancedCartNum {
          get { return transportAdvancedCartNum_; }
          set {
            transportAdvancedCartNum_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          // The "as" cast yields null for any other type, so such objects compare unequal through
          // the null check in the typed overload.
          return Equals(other as TerritoryWarsEscortGuildPlayInfo);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(TerritoryWarsEscortGuildPlayInfo other) {
          // Returns early for null and for the same instance before any field comparisons.
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (GuildId != other.GuildId) return false;
          if (IsBuyer != other.IsBuyer) return false;
          if (BuyNum != other.BuyNum) return false;
          if (SellNum != other.SellNum) return false;
          if (StartPlayTime != other.StartPlayTime) return false;
          if (TransportNum != other.TransportNum) return false;
          if (RobNum != other.RobNum) return false;
          if (ToTransportNum != other.ToTransportNum) return false;
          if (StartCartNum != other.StartCartNum) return false;
          if (TransportCartNum != other.TransportCartNum) return false;
          if (DestoryCartNum != other.DestoryCartNum) return false;
          if (PointId != other.PointId) return false;
          if (LostNum != other.LostNum) return false;
          if (PickNum != other.PickNum) return false;
          // String inequality here is an ordinal comparison, so names that differ only in case or
          // normalisation are unequal.
          if (GuildName != other.GuildName) return false;
          // object.Equals handles null on either side: two null icons are equal, and a null beside
          // a non-null icon is not.
          if (!object.Equals(HeadIcon, other.HeadIcon)) return false;
          if (StartAdvancedCartNum != other.StartAdvancedCartNum) return false;
          if (TransportAdvancedCartNum != other.TransportAdvancedCartNum) return false;
          // Unknown fields take part in equality, so two messages whose known fields match but
          // whose unrecognised data differs are not equal.
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          // Starts at 1 and XORs in the hash of each field that is not at its default. A message
          // with every field at default and no unknown fields hashes to 1. Skipping defaults keeps
          // the hash consistent with Equals, because default fields add nothing on either side.
          int hash = 1;
          if (GuildId != 0L) hash ^= GuildId.GetHashCode();
          if (IsBuyer != false) hash ^= IsBuyer.GetHashCode();
          if (BuyNum != 0L) hash ^= BuyNum.GetHashCode();
          if (SellNum != 0L) hash ^= SellNum.GetHashCode();
          if (StartPlayTime != 0L) hash ^= StartPlayTime.GetHashCode();
          if (TransportNum != 0L) hash ^= TransportNum.GetHashCode();
          if (RobNum != 0L) hash ^= RobNum.GetHashCode();
          if (ToTransportNum != 0L) hash ^= ToTransportNum.GetHashCode();
          if (StartCartNum != 0) hash ^= StartCartNum.GetHashCode();
          if (TransportCartNum != 0) hash ^= TransportCartNum.GetHashCode();
          if (DestoryCartNum != 0) hash ^= DestoryCartNum.GetHashCode();
          if (PointId != 0) hash ^= PointId.GetHashCode();
          if (LostNum != 0L) hash ^= LostNum.GetHashCode();
          if (PickNum != 0L) hash ^= PickNum.GetHashCode();
          if (GuildName.Length != 0) hash ^= GuildName.GetHashCode();
          if (headIcon_ != null) hash ^= HeadIcon.GetHashCode();
          if (StartAdvancedCartNum != 0) hash ^= StartAdvancedCartNum.GetHashCode();
          if (TransportAdvancedCartNum != 0) hash ^= TransportAdvancedCartNum.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          // Produces JSON text through the descriptor, for logs and the debugger display on the
          // class.
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          // WriteRawMessage calls back into InternalWriteTo through IBufferMessage, so all field
          // writing lives in that one method.
          output.WriteRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Fields go out in ascending field number. Each tag is the field number shifted left
          // three bits, ORed with the wire type: GuildId is field 1, varint type 0, giving 1<<3|0
          // = 8.
          if (GuildId != 0L) {
            output.WriteRawTag(8);
            output.WriteInt64(GuildId);
          }
          if (IsBuyer != false) {
            output.WriteRawTag(16);
            output.WriteBool(IsBuyer);
          }
          if (BuyNum != 0L) {
            output.WriteRawTag(24);
            output.WriteInt64(BuyNum);
          }
          if (SellNum != 0L) {
            output.WriteRawTag(32);
            output.WriteInt64(SellNum);
          }
          if (StartPlayTime != 0L) {
            output.WriteRawTag(40);
            output.WriteInt64(StartPlayTime);
          }
          if (TransportNum != 0L) {
            output.WriteRawTag(48);
            output.WriteInt64(TransportNum);
          }
          if (RobNum != 0L) {
            output.WriteRawTag(56);
            output.WriteInt64(RobNum);
          }
          if (ToTransportNum != 0L) {
            output.WriteRawTag(64);
            output.WriteInt64(ToTransportNum);
          }
          if (StartCartNum != 0) {
            output.WriteRawTag(72);
            output.WriteInt32(StartCartNum);
          }
          if (TransportCartNum != 0) {
            output.WriteRawTag(80);
            output.WriteInt32(TransportCartNum);
          }
          if (DestoryCartNum != 0) {
            output.WriteRawTag(88);
            output.WriteInt32(DestoryCartNum);
          }
          if (PointId != 0) {
            output.WriteRawTag(96);
            output.WriteInt32(PointId);
          }
          if (LostNum != 0L) {
            output.WriteRawTag(104);
            output.WriteInt64(LostNum);
          }
          if (PickNum != 0L) {
            output.WriteRawTag(112);
            output.WriteInt64(PickNum);
          }
          if (GuildName.Length != 0) {
            // Field 15 with length-delimited wire type 2 gives 15<<3|2 = 122, which still fits in
            // one tag byte.
            output.WriteRawTag(122);
            output.WriteString(GuildName);
          }
          if (headIcon_ != null) {
            // Field 16 gives 16<<3|2 = 130, which is above 127, so the varint takes two bytes. The
            // low seven bits 2 with the continuation bit set give 130, then 130>>7 gives 1.
            output.WriteRawTag(130, 1);
            output.WriteMessage(HeadIcon);
          }
          if (StartAdvancedCartNum != 0) {
            // Field 17 with varint type gives 136, encoded as the low bits 8 plus the continuation
            // bit (136) and then 1.
            output.WriteRawTag(136, 1);
            output.WriteInt32(StartAdvancedCartNum);
          }
          if (TransportAdvancedCartNum != 0) {
            // Field 18 gives 144, encoded as 16 plus the continuation bit (144) and then 1.
            output.WriteRawTag(144, 1);
            output.WriteInt32(TransportAdvancedCartNum);
          }
          if (_unknownFields != null) {
            // Unknown fields always follow the known ones, so the byte order after a round trip
            // may differ from the input even though the content is kept.
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          // Must add up to exactly what InternalWriteTo emits, because nested writes and length
          // prefixes depend on it. Fields 1 to 15 cost one tag byte and fields 16 to 18 cost two.
          int size = 0;
          if (GuildId != 0L) {
            // For example, GuildId 300 needs nine bits, so two varint bytes, and one tag byte
            // makes 3. GuildId -1 costs 1 + 10 = 11.
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(GuildId);
          }
          if (IsBuyer != false) {
            // One tag byte plus one byte for the bool, which is always encoded as a single varint
            // byte.
            size += 1 + 1;
          }
          if (BuyNum != 0L) {
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(BuyNum);
          }
          if (SellNum != 0L) {
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(SellNum);
          }
          if (StartPlayTime != 0L) {
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(StartPlayTime);
          }
          if (TransportNum != 0L) {
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(TransportNum);
          }
          if (RobNum != 0L) {
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(RobNum);
          }
          if (ToTransportNum != 0L) {
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(ToTransportNum);
          }
          if (StartCartNum != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(StartCartNum);
          }
          if (TransportCartNum != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(TransportCartNum);
          }
          if (DestoryCartNum != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(DestoryCartNum);
          }
          if (PointId != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(PointId);
          }
          if (LostNum != 0L) {
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(LostNum);
          }
          if (PickNum != 0L) {
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(PickNum);
          }
          if (GuildName.Length != 0) {
            // ComputeStringSize counts the length prefix plus the UTF-8 bytes. "ab" gives 1 + 2,
            // and with the tag byte the field costs 4.
            size += 1 + pb::CodedOutputStream.ComputeStringSize(GuildName);
          }
          if (headIcon_ != null) {
            // ComputeMessageSize includes the nested message's length prefix, so the total here is
            // two tag bytes, that prefix, and the icon's own size.
            size += 2 + pb::CodedOutputStream.ComputeMessageSize(HeadIcon);
          }
          if (StartAdvancedCartNum != 0) {
            size += 2 + pb::CodedOutputStream.ComputeInt32Size(StartAdvancedCartNum);
          }
          if (TransportAdvancedCartNum != 0) {
            size += 2 + pb::CodedOutputStream.ComputeInt32Size(TransportAdvancedCartNum);
          }
          if (_unknownFields != null) {
            // Adds the bytes of the unrecognised fields that InternalWriteTo appends last.
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(TerritoryWarsEscortGuildPlayInfo other) {
          // A null source makes the merge a no-op rather than an error.
          if (other == null) {
            return;
          }
          // Only values other than the default overwrite, so a merge can never reset a field to
          // its default. If this BuyNum is 5, a source with 0 leaves it at 5, while a source with
          // 7 sets it to 7.
          if (other.GuildId != 0L) {
            GuildId = other.GuildId;
          }
          if (other.IsBuyer != false) {
            IsBuyer = other.IsBuyer;
          }
          if (other.BuyNum != 0L) {
            BuyNum = other.BuyNum;
          }
          if (other.SellNum != 0L) {
            SellNum = other.SellNum;
          }
          if (other.StartPlayTime != 0L) {
            StartPlayTime = other.StartPlayTime;
          }
          if (other.TransportNum != 0L) {
            TransportNum = other.TransportNum;
          }
          if (other.RobNum != 0L) {
            RobNum = other.RobNum;
          }
          if (other.ToTransportNum != 0L) {
            ToTransportNum = other.ToTransportNum;
          }
          if (other.StartCartNum != 0) {
            StartCartNum = other.StartCartNum;
          }
          if (other.TransportCartNum != 0) {
            TransportCartNum = other.TransportCartNum;
          }
          if (other.DestoryCartNum != 0) {
            DestoryCartNum = other.DestoryCartNum;
          }
          if (other.PointId != 0) {
            PointId = other.PointId;
          }
          if (other.LostNum != 0L) {
            LostNum = other.LostNum;
          }
          if (other.PickNum != 0L) {
            PickNum = other.PickNum;
          }
          // An empty source name never replaces a non-empty one, by the same default rule.
          if (other.GuildName.Length != 0) {
            GuildName = other.GuildName;
          }
          // The nested icon is merged field by field rather than replaced. An empty icon is
          // created first when this side has none, so data set only on this side survives.
          if (other.headIcon_ != null) {
            if (headIcon_ == null) {
              HeadIcon = new global::Romsg.GuildHeadIcon();
            }
            HeadIcon.MergeFrom(other.HeadIcon);
          }
          if (other.StartAdvancedCartNum != 0) {
            StartAdvancedCartNum = other.StartAdvancedCartNum;
          }
          if (other.TransportAdvancedCartNum != 0) {
            TransportAdvancedCartNum = other.TransportAdvancedCartNum;
          }
          // Unknown fields from both sides are combined, and the result is assigned back because
          // this side may have started as null.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          // This merges into the current contents rather than clearing first. Parsing into a
          // populated instance keeps every field that the input does not carry.
          input.ReadRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // ReadTag returns 0 at the end of the input or of the current length limit, which ends
          // the loop.
          while ((tag = input.ReadTag()) != 0) {
            // The low three bits of a tag are the wire type, and 4 marks an end group. Returning
            // here leaves that tag for the parser of the enclosing group.
            if ((tag & 7) == 4) {
              // Abort on any end group tag.
              return;
            }
            switch(tag) {
              default: {
                // Any tag not listed below is kept rather than rejected, including a known field
                // number with an unexpected wire type. For example, 9 (field 1 as fixed64) does
                // not match case 8 and lands here.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              }
              case 8: {
                // If a field occurs more than once in the input, the last value read wins.
                GuildId = input.ReadInt64();
                break;
              }
              case 16: {
                IsBuyer = input.ReadBool();
                break;
              }
              case 24: {
                BuyNum = input.ReadInt64();
                break;
              }
              case 32: {
                SellNum = input.ReadInt64();
                break;
              }
              case 40: {
                StartPlayTime = input.ReadInt64();
                break;
              }
              case 48: {
                TransportNum = input.ReadInt64();
                break;
              }
              case 56: {
                RobNum = input.ReadInt64();
                break;
              }
              case 64: {
                ToTransportNum = input.ReadInt64();
                break;
              }
              case 72: {
                StartCartNum = input.ReadInt32();
                break;
              }
              case 80: {
                TransportCartNum = input.ReadInt32();
                break;
              }
              case 88: {
                DestoryCartNum = input.ReadInt32();
                break;
              }
              case 96: {
                PointId = input.ReadInt32();
                break;
              }
              case 104: {
                LostNum = input.ReadInt64();
                break;
              }
              case 112: {
                PickNum = input.ReadInt64();
                break;
              }
              case 122: {
                // ReadString decodes a length-prefixed UTF-8 value, and the setter's null check
                // cannot fail here.
                GuildName = input.ReadString();
                break;
              }
              case 130: {
                // Repeated occurrences of field 16 merge into the same icon instead of replacing
                // it, which matches how MergeFrom treats the nested message.
                if (headIcon_ == null) {
                  HeadIcon = new global::Romsg.GuildHeadIcon();
                }
                input.ReadMessage(HeadIcon);
                break;
              }
              case 136: {
                StartAdvancedCartNum = input.ReadInt32();
                break;
              }
              case 144: {
                // Field 18 is the highest known tag (144). Larger field numbers fall to the
                // default case and are kept as unknown fields.
                TransportAdvancedCartNum = input.ReadInt32();
                break;
              }
            }
          }
        }

    }

}
