/*
 * Holds player-activity update messages that each carry one value: either a full snapshot in All
 * (field 1) or an increment in Inc (field 2). Both members share the value_ slot, and valueCase_
 * records which one is active. They must change together, which the property setters and
 * ClearValue ensure. Writing goes from WriteTo through the buffer path into InternalWriteTo, and
 * CalculateSize must match its byte count. Parsing goes from Parser or MergeFrom(CodedInputStream)
 * into InternalMergeFrom, which merges into what is already held. MergeFrom(other) combines two
 * instances under the same one-member rule.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg {

public sealed partial class PlayerActivityParamIncrement :
    pb::IMessage<PlayerActivityParamIncrement>
{
    public static partial class Types {
        public sealed partial class sevenDayFieldIncrement :
            pb::IMessage<PlayerActivityParamIncrement.Types.sevenDayFieldIncrement>, pb::IBufferMessage
        {
            /// <summary>
            /// Each non-None value equals its member's field number, and None (0) means neither
            /// member is set. GetHashCode casts the current value to int and mixes it into the
            /// hash.
            /// </summary>
            public enum ValueOneofCase {
                None = 0,
                All = 1,
                Inc = 2
            }

            /// <summary>
            /// The `as` cast yields null for any object of another type, so the typed overload
            /// returns false for it.
            /// </summary>
            public override bool Equals(object other) => Equals(other as sevenDayFieldIncrement);
            /// <summary>
            /// The All and Inc getters return null for whichever member is not active, so comparing
            /// both covers the active value whatever it is. Unknown fields are compared last, so
            /// two instances with the same value but different unrecognized data are not equal.
            /// </summary>
            public bool Equals(sevenDayFieldIncrement other) {
                if(other == null)
                {
                    return false;
                }
                if(ReferenceEquals(other, this))
                {
                    return true;
                }
                if(!object.Equals(All, other.All)) return false;
                if(!object.Equals(Inc, other.Inc)) return false;
                if(ValueCase != other.ValueCase)
                {
                    return false;
                }
                return object.Equals(_unknownFields, other._unknownFields);
            }

            /// <summary>
            /// Only the active member adds to the hash, which keeps it consistent with Equals. For
            /// example, with Inc active and no unknown fields, the hash is 1 ^ Inc.GetHashCode() ^
            /// 2. With nothing set it is 1 ^ 0 = 1.
            /// </summary>
            public override int GetHashCode() {
                int hash = 1;
                if (valueCase_ == ValueOneofCase.All)
                {
                    hash ^= All.GetHashCode();
                }
                if (valueCase_ == ValueOneofCase.Inc)
                {
                    hash ^= Inc.GetHashCode();
                }
                hash ^= (int)valueCase_;
                if (_unknownFields != null)
                {
                    hash ^= _unknownFields.GetHashCode();
                }
                return hash;
            }

            /// <summary>
            /// Renders the message as diagnostic JSON for logs and the debugger display.
            /// </summary>
            public override string ToString() => pb::JsonFormatter.ToDiagnosticString(this);

            /// <summary>
            /// WriteRawMessage runs the library's buffer-based write path, which calls
            /// InternalWriteTo below on this instance.
            /// </summary>
            public void WriteTo(pb::CodedOutputStream output) =>
                output.WriteRawMessage(this);

            /// <summary>
            /// At most one of the two branches runs, because valueCase_ holds a single case. Tag 10
            /// is field 1 with wire type 2 (length-delimited), since (1 &lt;&lt; 3) | 2 = 10, and
            /// tag 18 is (2 &lt;&lt; 3) | 2. WriteMessage writes a length prefix and then the
            /// sub-message bytes.
            /// </summary>
            void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
                if (valueCase_ == ValueOneofCase.All)
                {
                    output.WriteRawTag(10);
                    output.WriteMessage(All);
                }
                if (valueCase_ == ValueOneofCase.Inc)
                {
                    output.WriteRawTag(18);
                    output.WriteMessage(Inc);
                }
                // Unknown fields are written after the known value, so data this type does not
                // recognize survives a parse-and-write round trip.
                if (_unknownFields != null)
                {
                    _unknownFields.WriteTo(ref output);
                }
            }

            /// <summary>
            /// Mirrors InternalWriteTo byte for byte, so the two must change together. The 1 is the
            /// tag, because 10 and 18 each fit in one varint byte. ComputeMessageSize already
            /// includes the length prefix.
            /// </summary>
            public int CalculateSize() {
                var tmp = 0;
                if (valueCase_ == ValueOneofCase.All)
                {
                    tmp += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
                }
                if (valueCase_ == ValueOneofCase.Inc)
                {
                    tmp += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
                }
                if (_unknownFields != null)
                {
                    tmp += _unknownFields.CalculateSize();
                }
                return tmp;
            }

            /// <summary>
            /// Passing null does nothing. Only the source's active member is merged. If the source
            /// holds None, only its unknown fields are carried over.
            /// </summary>
            public void MergeFrom(sevenDayFieldIncrement other) {
                if (other == null)
                {
                    return;
                }
                switch(other.ValueCase)
                {
                    case ValueOneofCase.All:
                        // The getter returns null whenever All is not the active member, including
                        // when Inc is set. Creating a new All here switches the case and drops any
                        // Inc already held, so merging a snapshot into an increment replaces the
                        // increment.
                        if (All == null)
                        {
                            All = new PlayerActivitySevenDay();
                        }
                        All.MergeFrom(other.All);
                        break;
                    case ValueOneofCase.Inc:
                        // Same rule as the All branch: an existing All is discarded when an Inc
                        // arrives from the source.
                        if (Inc == null)
                        {
                            Inc = new PlayerActivitySevenDayIncrement();
                        }
                        Inc.MergeFrom(other.Inc);
                        break;
                }
                // Combines both unknown-field sets, and the result is stored back because the
                // field may have been null before.
                _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
            }

            /// <summary>
            /// Parses into the current contents without clearing them first. Call ClearValue
            /// beforehand if earlier state must not leak into the result.
            /// </summary>
            public void MergeFrom(pb::CodedInputStream input) =>
                input.ReadRawMessage(this);
            void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
                uint tag;
                // ReadTag returns 0 at end of input, which ends the loop.
                while((tag = input.ReadTag()) != 0){
                    // The low three bits of a tag are the wire type, and 4 marks the end of a
                    // group. Returning here leaves that tag for the enclosing group parser to
                    // handle.
                    if ((tag & 7) == 4)
                    {
                        return;
                    }
                    switch (tag)
                    {
                        case 10: {
                            // The new sub-message is seeded with the current All only when All is
                            // active. A repeated field 1 in the input therefore merges into the
                            // earlier occurrence instead of replacing it. If Inc was active, the
                            // seed is skipped and assigning All discards the Inc.
                            var subBuilder = new PlayerActivitySevenDay();
                            if (valueCase_ == ValueOneofCase.All)
                            {
                                subBuilder.MergeFrom(All);
                            }
                            input.ReadMessage(subBuilder);
                            All = subBuilder;
                            break;
                        }
                        case 18: {
                            // Same seeding as field 1: a second field 2 merges into the first, and
                            // an All parsed earlier is dropped when this Inc is assigned.
                            var subBuilder = new PlayerActivitySevenDayIncrement();
                            if (valueCase_ == ValueOneofCase.Inc)
                            {
                                subBuilder.MergeFrom(Inc);
                            }
                            input.ReadMessage(subBuilder);
                            Inc = subBuilder;
                            break;
                        }
                        default:
                            // Any other tag is kept in the unknown fields, so it is written out
                            // again by InternalWriteTo.
                            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                            break;
                    }
                }
            }

            /// <summary>
            /// The factory gives every parse a fresh, empty instance to merge bytes into.
            /// </summary>
            private static readonly pb::MessageParser<sevenDayFieldIncrement> _parser = new pb::MessageParser<sevenDayFieldIncrement>(() => new sevenDayFieldIncrement());
        }

        [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
        public sealed partial class seasonEveFieldIncrement :
            pb::IMessage<PlayerActivityParamIncrement.Types.seasonEveFieldIncrement>, pb::IBufferMessage
        {
            /// <summary>
            /// Stays null until unrecognized data is read or merged in, which is why each method
            /// checks it for null before use.
            /// </summary>
            private pb::UnknownFieldSet _unknownFields;

            /// <summary>
            /// A static entry point for parsing instances from bytes or streams. It returns the
            /// shared parser defined near the end of the class.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public static pb::MessageParser<seasonEveFieldIncrement> Parser { get { return _parser; } }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public static pbr::MessageDescriptor Descriptor {
                // Looks up the descriptor by position: this type is entry 2 in the parent's nested
                // types. The index must match the order of nested messages in the parent's
                // descriptor.
                get { return PlayerActivityParamIncrement.Descriptor.NestedTypes[2]; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            pbr::MessageDescriptor pb::IMessage.Descriptor {
                // The interface property returns the same static descriptor, so reflection sees
                // one descriptor for every instance.
                get { return Descriptor; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public seasonEveFieldIncrement() {
            }

            /// <summary>
            /// Makes a deep copy: the active member is cloned rather than shared, so later edits to
            /// the copy do not reach the source. When the source holds None, no setter runs and the
            /// copy stays None. A null argument throws a NullReferenceException on other.ValueCase.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public seasonEveFieldIncrement(seasonEveFieldIncrement other) : this() {
                switch (other.ValueCase) {
                    case ValueOneofCase.All:
                        All = other.All.Clone();
                        break;
                    case ValueOneofCase.Inc:
                        Inc = other.Inc.Clone();
                        break;
                }

                // The unknown fields are copied too, so the copy writes the same bytes as its
                // source.
                _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public seasonEveFieldIncrement Clone() {
                // Delegates to the copy constructor, so Clone has the same deep-copy behaviour.
                return new seasonEveFieldIncrement(this);
            }

            /// <summary>Field number for the "all" field.</summary>
            public const int AllFieldNumber = 1;
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public PlayerActivitySeasonEve All {
                // The cast cannot fail, because valueCase_ is All only after the setter stored a
                // PlayerActivitySeasonEve in value_.
                get { return valueCase_ == ValueOneofCase.All ? (PlayerActivitySeasonEve) value_ : null; }
                set {
                    // Assigning null sets the case to None and clears whatever was held, even an
                    // active Inc. For example, a message holding Inc is left empty after All =
                    // null.
                    value_ = value;
                    valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
                }
            }

            /// <summary>Field number for the "inc" field.</summary>
            public const int IncFieldNumber = 2;
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public PlayerActivitySeasonEveIncrement Inc {
                get { return valueCase_ == ValueOneofCase.Inc ? (PlayerActivitySeasonEveIncrement) value_ : null; }
                set {
                    value_ = value;
                    valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
                }
            }

            /// <summary>
            /// A single slot shared by All and Inc. The runtime type of its contents depends on
            /// valueCase_, so it is written only through the setters and ClearValue.
            /// </summary>
            private object value_;
            private ValueOneofCase valueCase_;
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public ValueOneofCase ValueCase {
                
                get { return valueCase_; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void ClearValue() {
                // After this call, serialization writes no value field, and CalculateSize counts
                // only unknown fields.
                valueCase_ = ValueOneofCase.None;
                value_ = null;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public override bool Equals(object other) {
                // A null result from the cast falls through to the typed overload, which returns
                // false.
                return Equals(other as seasonEveFieldIncrement);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public bool Equals(seasonEveFieldIncrement other) {
                if (ReferenceEquals(other, null)) {
                    return false;
                }
                if (ReferenceEquals(other, this)) {
                    return true;
                }
                if (!object.Equals(All, other.All)) return false;
                if (!object.Equals(Inc, other.Inc)) return false;
                // The active case is compared as well, alongside the values returned by the two
                // getters.
                if (ValueCase != other.ValueCase) return false;
                return object.Equals(_unknownFields, other._unknownFields);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public override int GetHashCode() {
                int hash = 1;
                // Only the active member's hash is used. An inactive member reads as null and
                // would throw if its GetHashCode were called.
                if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
                if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
                hash ^= (int) valueCase_;
                if (_unknownFields != null) {
                    hash ^= _unknownFields.GetHashCode();
                }
                return hash;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public override string ToString() {
                return pb::JsonFormatter.ToDiagnosticString(this);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void WriteTo(pb::CodedOutputStream output) {
              // Goes through the same buffer-based path that ends in InternalWriteTo.
              output.WriteRawMessage(this);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
                // Field 1 is written before field 2, but only one of the two can be present at a
                // time.
                if (valueCase_ == ValueOneofCase.All) {
                    output.WriteRawTag(10);
                    output.WriteMessage(All);
                }
                if (valueCase_ == ValueOneofCase.Inc) {
                    output.WriteRawTag(18);
                    output.WriteMessage(Inc);
                }
                // Unknown fields go last, so their bytes follow the known value in the output.
                if (_unknownFields != null) {
                    _unknownFields.WriteTo(ref output);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public int CalculateSize() {
                var size = 0;
                if (valueCase_ == ValueOneofCase.All) {
                    // One byte for tag 10 or 18, plus the length-prefixed size of the sub-message.
                    size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
                }
                if (valueCase_ == ValueOneofCase.Inc) {
                    size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
                }
                if (_unknownFields != null) {
                    size += _unknownFields.CalculateSize();
                }
                return size;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void MergeFrom(seasonEveFieldIncrement other) {
                // A null source is ignored and leaves this instance unchanged.
                if (other == null) {
                    return;
                }
                switch (other.ValueCase) {
                    case ValueOneofCase.All:
                        // A null All here can also mean Inc is active. Creating All then drops the
                        // Inc.
                        if (All == null) {
                            All = new PlayerActivitySeasonEve();
                        }
                        All.MergeFrom(other.All);
                        break;
                    case ValueOneofCase.Inc:
                        if (Inc == null) {
                            Inc = new PlayerActivitySeasonEveIncrement();
                        }
                        Inc.MergeFrom(other.Inc);
                        break;
                }
                // UnknownFieldSet.MergeFrom may return a new set, so its result is assigned back.
                _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void MergeFrom(pb::CodedInputStream input) {
              // Merges the parsed input into the existing value instead of resetting it.
              input.ReadRawMessage(this);
          }
          
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
                uint tag;
                while ((tag = input.ReadTag()) != 0) {
                if ((tag & 7) == 4) {
                  // Abort on any end group tag.
                  return;
                }
                // Listing default first does not change matching: C# selects the case label that
                // equals the tag whatever its position.
                switch(tag) {
                    default:
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10: {
                        // Seeding from the current All makes a repeated field 1 merge into the
                        // earlier one. When Inc was active, the seed is skipped and the assignment
                        // below replaces the Inc.
                        PlayerActivitySeasonEve subBuilder = new PlayerActivitySeasonEve();
                        if (valueCase_ == ValueOneofCase.All) {
                            subBuilder.MergeFrom(All);
                        }
                        input.ReadMessage(subBuilder);
                        All = subBuilder;
                        break;
                    }
                    case 18: {
                        // Same seeding for field 2. A previously parsed All is discarded when this
                        // Inc is assigned.
                        PlayerActivitySeasonEveIncrement subBuilder = new PlayerActivitySeasonEveIncrement();
                        if (valueCase_ == ValueOneofCase.Inc) {
                            subBuilder.MergeFrom(Inc);
                        }
                        input.ReadMessage(subBuilder);
                        Inc = subBuilder;
                        break;
                    }
                }
              }
           }
          
            /// <summary>
            /// One parser is shared by all callers. Its factory creates an empty instance for each
            /// parse.
            /// </summary>
            private static readonly pb::MessageParser<seasonEveFieldIncrement> _parser = new pb::MessageParser<seasonEveFieldIncrement>(() => new seasonEveFieldIncrement());

            /// <summary>
            /// The values equal the field numbers, and None (0) is the state after construction or
            /// ClearValue.
            /// </summary>
            public enum ValueOneofCase {
                None = 0,
                All = 1,
                Inc = 2,
            }
        }

        #region Messages
        [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
        public sealed partial class pronteraDefenseFieldIncrement :
            pb::IMessage<PlayerActivityParamIncrement.Types.pronteraDefenseFieldIncrement>, pb::IBufferMessage
        {
            /// <summary>
            /// Null until unrecognized input is read or merged, which is why callers check it
            /// before use.
            /// </summary>
            private pb::UnknownFieldSet _unknownFields;

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public static pb::MessageParser<pronteraDefenseFieldIncrement> Parser { get { return _parser; } }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public static pbr::MessageDescriptor Descriptor {
                // This type is entry 3 in the parent's nested types, found by position. Reordering
                // the parent's nested messages would break the lookup.
                get { return PlayerActivityParamIncrement.Descriptor.NestedTypes[3]; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            pbr::MessageDescriptor pb::IMessage.Descriptor {
                get { return Descriptor; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public pronteraDefenseFieldIncrement() {
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public pronteraDefenseFieldIncrement(pronteraDefenseFieldIncrement other) : this() {
                // Clones only the active member, so the copy shares no sub-message with its
                // source. A null argument throws when other.ValueCase is read.
                switch (other.ValueCase) {
                    case ValueOneofCase.All:
                        All = other.All.Clone();
                        break;
                    case ValueOneofCase.Inc:
                        Inc = other.Inc.Clone();
                        break;
                }

                // Copies the unknown fields, so a cloned message re-serializes to the same bytes.
                _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public pronteraDefenseFieldIncrement Clone() {
                return new pronteraDefenseFieldIncrement(this);
            }

            /// <summary>Field number for the "all" field.</summary>
            public const int AllFieldNumber = 1;
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public PlayerActivityPronteraDefense All {
                // Returns null unless All is the active member. The cast matches what the setter
                // stored.
                get { return valueCase_ == ValueOneofCase.All ? (PlayerActivityPronteraDefense) value_ : null; }
                set {
                    // Storing into the shared slot replaces any Inc. A null value sets the case to
                    // None, leaving the message empty.
                    value_ = value;
                    valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
                }
            }

            /// <summary>Field number for the "inc" field.</summary>
            public const int IncFieldNumber = 2;
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public PlayerActivityPronteraDefenseIncrement Inc {
                get { return valueCase_ == ValueOneofCase.Inc ? (PlayerActivityPronteraDefenseIncrement) value_ : null; }
                set {
                    // Shares value_ with All, so setting Inc discards an existing All.
                    value_ = value;
                    valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
                }
            }

            /// <summary>
            /// Holds either a PlayerActivityPronteraDefense or a
            /// PlayerActivityPronteraDefenseIncrement, as selected by valueCase_.
            /// </summary>
            private object value_;
            private ValueOneofCase valueCase_;
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public ValueOneofCase ValueCase {
                
                get { return valueCase_; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void ClearValue() {
                // Both fields are reset together, so the getters and valueCase_ cannot disagree.
                valueCase_ = ValueOneofCase.None;
                value_ = null;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public override bool Equals(object other) {
                return Equals(other as pronteraDefenseFieldIncrement);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public bool Equals(pronteraDefenseFieldIncrement other) {
                // ReferenceEquals checks for null without calling any equality operator.
                if (ReferenceEquals(other, null)) {
                    return false;
                }
                if (ReferenceEquals(other, this)) {
                    return true;
                }
                if (!object.Equals(All, other.All)) return false;
                if (!object.Equals(Inc, other.Inc)) return false;
                // The active case is compared along with the two getter results.
                if (ValueCase != other.ValueCase) return false;
                return object.Equals(_unknownFields, other._unknownFields);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public override int GetHashCode() {
                int hash = 1;
                // The hash follows the same parts Equals compares, so equal instances give equal
                // hashes.
                if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
                if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
                hash ^= (int) valueCase_;
                if (_unknownFields != null) {
                    hash ^= _unknownFields.GetHashCode();
                }
                return hash;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public override string ToString() {
                return pb::JsonFormatter.ToDiagnosticString(this);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void WriteTo(pb::CodedOutputStream output) {
              output.WriteRawMessage(this);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
                // Tag 10 marks field 1 as length-delimited, and WriteMessage adds the length
                // prefix before the body.
                if (valueCase_ == ValueOneofCase.All) {
                    output.WriteRawTag(10);
                    output.WriteMessage(All);
                }
                if (valueCase_ == ValueOneofCase.Inc) {
                    output.WriteRawTag(18);
                    output.WriteMessage(Inc);
                }
                // Unrecognized data is written back unchanged after the known value.
                if (_unknownFields != null) {
                    _unknownFields.WriteTo(ref output);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public int CalculateSize() {
                var size = 0;
                // Must stay in step with InternalWriteTo: a one-byte tag plus the sub-message's
                // length-prefixed size.
                if (valueCase_ == ValueOneofCase.All) {
                    size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
                }
                if (valueCase_ == ValueOneofCase.Inc) {
                    size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
                }
                if (_unknownFields != null) {
                    size += _unknownFields.CalculateSize();
                }
                return size;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void MergeFrom(pronteraDefenseFieldIncrement other) {
                // Merging from null is a no-op.
                if (other == null) {
                    return;
                }
                switch (other.ValueCase) {
                    case ValueOneofCase.All:
                        // The getter is null when Inc is active, so this branch replaces an Inc
                        // with a new All before merging.
                        if (All == null) {
                            All = new PlayerActivityPronteraDefense();
                        }
                        All.MergeFrom(other.All);
                        break;
                    case ValueOneofCase.Inc:
                        if (Inc == null) {
                            Inc = new PlayerActivityPronteraDefenseIncrement();
                        }
                        Inc.MergeFrom(other.Inc);
                        break;
                }
                // The merged set is assigned back because it may be newly created.
                _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            public void MergeFrom(pb::CodedInputStream input) {
              // Parses through the IBufferMessage path and merges into the current contents
              // without clearing them first.
              input.ReadRawMessage(this);
          }
        }
        #endregion
    }
}

}
