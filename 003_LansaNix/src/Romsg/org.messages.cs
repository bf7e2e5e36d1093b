/*
 * Defines a protobuf message with eight optional plan sections, each held in a nested wrapper
 * message. Each wrapper's "value" oneof carries either an All value or an Inc value of a related
 * Romsg type. Bytes come in through Parser or MergeFrom(CodedInputStream): the library calls
 * InternalMergeFrom, which matches each tag to a section and reads into that section's wrapper.
 * Output goes through WriteTo and CalculateSize, which must agree on the same tags and lengths. In
 * each wrapper an object slot and a case enum are changed together by the property setters.
 * MergeFrom(other) combines two instances section by section and follows the incoming oneof case.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  #region Messages
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class GenrePlanConcreteIncrement : pb::IMessage<GenrePlanConcreteIncrement>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The parser's factory calls the parameterless constructor and then merges wire data into the
    /// result. A freshly parsed instance therefore starts with every section null and only gains
    /// the sections actually present in the bytes.
    /// </summary>
    private static readonly pb::MessageParser<GenrePlanConcreteIncrement> _parser = new pb::MessageParser<GenrePlanConcreteIncrement>(() => new GenrePlanConcreteIncrement());
    /// <summary>
    /// Holds fields whose tags this class does not match. It stays null until such a field is read
    /// or merged in, and it is written back after the known fields, so unrecognised data survives a
    /// read-then-write round trip.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Use Parser.ParseFrom to decode into a new instance; MergeFrom(CodedInputStream) instead adds
    /// to an existing one.
    /// </summary>
    public static pb::MessageParser<GenrePlanConcreteIncrement> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Position 21 in the file descriptor's message list. It must keep matching the declaration
      // order in the schema, or reflection and JSON formatting will describe the wrong message.
      get { return global::Romsg.MGDBIncrementReflection.Descriptor.MessageTypes[21]; }
    }

    /// <summary>
    /// Explicit interface implementation, so code holding only an IMessage reaches the same static
    /// descriptor.
    /// </summary>
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>Field number for the "equipPlan" field.</summary>
    public const int EquipPlanFieldNumber = 10;
    /// <summary>
    /// A section is absent exactly when its field is null; there is no separate presence flag.
    /// Field numbers step by ten, and any field number of 16 or more needs a two-byte tag. So
    /// equipPlan (10) costs one tag byte and each later section costs two.
    /// </summary>
    private global::Romsg.GenrePlanConcreteIncrement.Types.equipPlanFieldIncrement equipPlan_;
    /// <summary>Field number for the "totemPlan" field.</summary>
    public const int TotemPlanFieldNumber = 20;
    /// <summary>
    /// Null means the totem section is absent; field number 20 gives the two-byte tag 162,1 on the
    /// wire.
    /// </summary>
    private global::Romsg.GenrePlanConcreteIncrement.Types.totemPlanFieldIncrement totemPlan_;
    /// <summary>Field number for the "cardPlan" field.</summary>
    public const int CardPlanFieldNumber = 30;
    /// <summary>
    /// Null means the card section is absent; its wrapper's oneof holds storage-pack types, not a
    /// plan type of its own.
    /// </summary>
    private global::Romsg.GenrePlanConcreteIncrement.Types.cardPlanFieldIncrement cardPlan_;
    /// <summary>Field number for the "emblePlan" field.</summary>
    public const int EmblePlanFieldNumber = 40;
    /// <summary>
    /// Null means the emble section is absent; it is encoded under field number 40.
    /// </summary>
    private global::Romsg.GenrePlanConcreteIncrement.Types.emblePlanFieldIncrement emblePlan_;
    /// <summary>Field number for the "petPlan" field.</summary>
    public const int PetPlanFieldNumber = 50;
    /// <summary>
    /// Null means the pet section is absent; it is encoded under field number 50.
    /// </summary>
    private global::Romsg.GenrePlanConcreteIncrement.Types.petPlanFieldIncrement petPlan_;
    /// <summary>Field number for the "skillPlan" field.</summary>
    public const int SkillPlanFieldNumber = 60;
    /// <summary>
    /// Null means the skill section is absent; it is encoded under field number 60.
    /// </summary>
    private global::Romsg.GenrePlanConcreteIncrement.Types.skillPlanFieldIncrement skillPlan_;
    /// <summary>Field number for the "attrPointPlan" field.</summary>
    public const int AttrPointPlanFieldNumber = 70;
    /// <summary>
    /// Null means the attrPoint section is absent; it is encoded under field number 70.
    /// </summary>
    private global::Romsg.GenrePlanConcreteIncrement.Types.attrPointPlanFieldIncrement attrPointPlan_;
    /// <summary>Field number for the "seasonTalentPlan" field.</summary>
    public const int SeasonTalentPlanFieldNumber = 80;
    /// <summary>
    /// Null means the seasonTalent section is absent; at field number 80 it is the highest-numbered
    /// section and is always written last among the known fields.
    /// </summary>
    private global::Romsg.GenrePlanConcreteIncrement.Types.seasonTalentPlanFieldIncrement seasonTalentPlan_;

    /// <summary>
    /// Leaves every section and the unknown set null, so a new instance serialises to zero bytes
    /// and equals any other empty instance.
    /// </summary>
    public GenrePlanConcreteIncrement() {
    }

    /// <summary>
    /// Each present section is replaced by its wrapper's own Clone, so the copy does not share
    /// wrapper objects with other; absent sections stay null. Unknown fields are copied through
    /// UnknownFieldSet.Clone.
    /// </summary>
    public GenrePlanConcreteIncrement(GenrePlanConcreteIncrement other) : this() {
      equipPlan_ = other.equipPlan_ != null ? other.equipPlan_.Clone() : null;
      totemPlan_ = other.totemPlan_ != null ? other.totemPlan_.Clone() : null;
      cardPlan_ = other.cardPlan_ != null ? other.cardPlan_.Clone() : null;
      emblePlan_ = other.emblePlan_ != null ? other.emblePlan_.Clone() : null;
      petPlan_ = other.petPlan_ != null ? other.petPlan_.Clone() : null;
      skillPlan_ = other.skillPlan_ != null ? other.skillPlan_.Clone() : null;
      attrPointPlan_ = other.attrPointPlan_ != null ? other.attrPointPlan_.Clone() : null;
      seasonTalentPlan_ = other.seasonTalentPlan_ != null ? other.seasonTalentPlan_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Delegates to the copy constructor above.
    /// </summary>
    public GenrePlanConcreteIncrement Clone() {
      return new GenrePlanConcreteIncrement(this);
    }

    /// <summary>
    /// The setter stores the given reference without copying or checking it. A caller that keeps
    /// the wrapper and changes it later also changes this message. Assigning null removes the
    /// section from output, equality and hashing.
    /// </summary>
    public global::Romsg.GenrePlanConcreteIncrement.Types.equipPlanFieldIncrement EquipPlan {
      get { return equipPlan_; }
      set {
        equipPlan_ = value;
      }
    }

    /// <summary>
    /// Same store-by-reference rule as EquipPlan; null drops the totem section.
    /// </summary>
    public global::Romsg.GenrePlanConcreteIncrement.Types.totemPlanFieldIncrement TotemPlan {
      get { return totemPlan_; }
      set {
        totemPlan_ = value;
      }
    }

    /// <summary>
    /// Same store-by-reference rule; null drops the card section.
    /// </summary>
    public global::Romsg.GenrePlanConcreteIncrement.Types.cardPlanFieldIncrement CardPlan {
      get { return cardPlan_; }
      set {
        cardPlan_ = value;
      }
    }

    /// <summary>
    /// Same store-by-reference rule; null drops the emble section.
    /// </summary>
    public global::Romsg.GenrePlanConcreteIncrement.Types.emblePlanFieldIncrement EmblePlan {
      get { return emblePlan_; }
      set {
        emblePlan_ = value;
      }
    }

    /// <summary>
    /// Same store-by-reference rule; null drops the pet section.
    /// </summary>
    public global::Romsg.GenrePlanConcreteIncrement.Types.petPlanFieldIncrement PetPlan {
      get { return petPlan_; }
      set {
        petPlan_ = value;
      }
    }

    /// <summary>
    /// Same store-by-reference rule; null drops the skill section.
    /// </summary>
    public global::Romsg.GenrePlanConcreteIncrement.Types.skillPlanFieldIncrement SkillPlan {
      get { return skillPlan_; }
      set {
        skillPlan_ = value;
      }
    }

    /// <summary>
    /// Same store-by-reference rule; null drops the attrPoint section.
    /// </summary>
    public global::Romsg.GenrePlanConcreteIncrement.Types.attrPointPlanFieldIncrement AttrPointPlan {
      get { return attrPointPlan_; }
      set {
        attrPointPlan_ = value;
      }
    }

    /// <summary>
    /// Same store-by-reference rule; null drops the seasonTalent section.
    /// </summary>
    public global::Romsg.GenrePlanConcreteIncrement.Types.seasonTalentPlanFieldIncrement SeasonTalentPlan {
      get { return seasonTalentPlan_; }
      set {
        seasonTalentPlan_ = value;
      }
    }

    /// <summary>
    /// Routes through the typed overload. The as cast yields null for any other type, and that
    /// overload then answers false.
    /// </summary>
    public override bool Equals(object other) {
      return Equals(other as GenrePlanConcreteIncrement);
    }
    /// <summary>
    /// Equality is structural. Every section is compared with object.Equals, under which null
    /// equals only null and two present wrappers use their own Equals. The unknown sets must match
    /// too. The checks stop at the first differing section.
    /// </summary>
    public bool Equals(GenrePlanConcreteIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(EquipPlan, other.EquipPlan)) return false;
      if (!object.Equals(TotemPlan, other.TotemPlan)) return false;
      if (!object.Equals(CardPlan, other.CardPlan)) return false;
      if (!object.Equals(EmblePlan, other.EmblePlan)) return false;
      if (!object.Equals(PetPlan, other.PetPlan)) return false;
      if (!object.Equals(SkillPlan, other.SkillPlan)) return false;
      if (!object.Equals(AttrPointPlan, other.AttrPointPlan)) return false;
      if (!object.Equals(SeasonTalentPlan, other.SeasonTalentPlan)) return false;
      // The static Equals makes two null unknown sets equal. A message carrying unknown data
      // therefore never equals an otherwise identical one without it.
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in the hash of each present section and of the unknown set. Absent
    /// sections add nothing, which matches Equals, where two nulls compare equal. Equal messages
    /// thus hash alike.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (equipPlan_ != null) hash ^= EquipPlan.GetHashCode();
      if (totemPlan_ != null) hash ^= TotemPlan.GetHashCode();
      if (cardPlan_ != null) hash ^= CardPlan.GetHashCode();
      if (emblePlan_ != null) hash ^= EmblePlan.GetHashCode();
      if (petPlan_ != null) hash ^= PetPlan.GetHashCode();
      if (skillPlan_ != null) hash ^= SkillPlan.GetHashCode();
      if (attrPointPlan_ != null) hash ^= AttrPointPlan.GetHashCode();
      if (seasonTalentPlan_ != null) hash ^= SeasonTalentPlan.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// Produces JSON text through the library's diagnostic formatter. The DebuggerDisplay attribute
    /// on the class shows this text, so it is meant for logs and debugging, not for storage.
    /// </summary>
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// WriteRawMessage calls back into InternalWriteTo below through the IBufferMessage interface.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    /// <summary>
    /// Sections are written in ascending field-number order, each as a tag followed by a
    /// length-prefixed sub-message; null sections are skipped. A tag is the field number shifted
    /// left three bits, ORed with wire type 2 (length-delimited), and written as a varint.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (equipPlan_ != null) {
        // (10 << 3) | 2 = 82, which is below 128 and so fits in one varint byte.
        output.WriteRawTag(82);
        output.WriteMessage(EquipPlan);
      }
      if (totemPlan_ != null) {
        // (20 << 3) | 2 = 162. As a varint this becomes the low seven bits (34) with the
        // continuation bit set, giving 162, followed by 162 >> 7 = 1.
        output.WriteRawTag(162, 1);
        output.WriteMessage(TotemPlan);
      }
      if (cardPlan_ != null) {
        // (30 << 3) | 2 = 242, written as the varint bytes 242, 1.
        output.WriteRawTag(242, 1);
        output.WriteMessage(CardPlan);
      }
      if (emblePlan_ != null) {
        // (40 << 3) | 2 = 322. The low seven bits are 66, plus the continuation bit gives 194;
        // then 322 >> 7 = 2.
        output.WriteRawTag(194, 2);
        output.WriteMessage(EmblePlan);
      }
      if (petPlan_ != null) {
        // (50 << 3) | 2 = 402, written as 146, 3.
        output.WriteRawTag(146, 3);
        output.WriteMessage(PetPlan);
      }
      if (skillPlan_ != null) {
        // (60 << 3) | 2 = 482, written as 226, 3.
        output.WriteRawTag(226, 3);
        output.WriteMessage(SkillPlan);
      }
      if (attrPointPlan_ != null) {
        // (70 << 3) | 2 = 562, written as 178, 4.
        output.WriteRawTag(178, 4);
        output.WriteMessage(AttrPointPlan);
      }
      if (seasonTalentPlan_ != null) {
        // (80 << 3) | 2 = 642, written as 130, 5.
        output.WriteRawTag(130, 5);
        output.WriteMessage(SeasonTalentPlan);
      }
      // Unknown fields go after every known section. Input whose unknown fields sat between known
      // ones is therefore re-encoded with those fields moved to the end.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must match InternalWriteTo byte for byte. The constants 1 and 2 are the tag lengths written
    /// there, and ComputeMessageSize adds the varint length prefix to the sub-message body. For
    /// example, an equipPlan body of 5 bytes costs 1 + 1 + 5 = 7, and an empty wrapper still costs
    /// 1 + 1 = 2.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (equipPlan_ != null) {
        // Even an empty wrapper adds bytes here, so on the wire a present-but-empty section
        // differs from an absent one.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EquipPlan);
      }
      if (totemPlan_ != null) {
        // Two tag bytes, matching WriteRawTag(162, 1). Renumbering this field below 16 would
        // require changing both this constant and the tag written above.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(TotemPlan);
      }
      if (cardPlan_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(CardPlan);
      }
      if (emblePlan_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(EmblePlan);
      }
      if (petPlan_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PetPlan);
      }
      if (skillPlan_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SkillPlan);
      }
      if (attrPointPlan_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(AttrPointPlan);
      }
      if (seasonTalentPlan_ != null) {
        // Two tag bytes for field 80, matching WriteRawTag(130, 5).
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SeasonTalentPlan);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// A null other leaves this unchanged. For each section present in other, an absent local
    /// section is first created empty and then merged into, so existing local wrappers keep their
    /// identity. Sections absent in other are left untouched, so merging can only add or update,
    /// never remove.
    /// </summary>
    public void MergeFrom(GenrePlanConcreteIncrement other) {
      if (other == null) {
        return;
      }
      if (other.equipPlan_ != null) {
        if (equipPlan_ == null) {
          // Creating the wrapper before merging lets the wrapper's MergeFrom apply its oneof rules
          // against an empty starting state.
          EquipPlan = new global::Romsg.GenrePlanConcreteIncrement.Types.equipPlanFieldIncrement();
        }
        // The wrapper decides per oneof case whether to combine with or replace the local value.
        EquipPlan.MergeFrom(other.EquipPlan);
      }
      if (other.totemPlan_ != null) {
        if (totemPlan_ == null) {
          TotemPlan = new global::Romsg.GenrePlanConcreteIncrement.Types.totemPlanFieldIncrement();
        }
        TotemPlan.MergeFrom(other.TotemPlan);
      }
      if (other.cardPlan_ != null) {
        if (cardPlan_ == null) {
          CardPlan = new global::Romsg.GenrePlanConcreteIncrement.Types.cardPlanFieldIncrement();
        }
        CardPlan.MergeFrom(other.CardPlan);
      }
      if (other.emblePlan_ != null) {
        if (emblePlan_ == null) {
          EmblePlan = new global::Romsg.GenrePlanConcreteIncrement.Types.emblePlanFieldIncrement();
        }
        EmblePlan.MergeFrom(other.EmblePlan);
      }
      if (other.petPlan_ != null) {
        if (petPlan_ == null) {
          PetPlan = new global::Romsg.GenrePlanConcreteIncrement.Types.petPlanFieldIncrement();
        }
        PetPlan.MergeFrom(other.PetPlan);
      }
      if (other.skillPlan_ != null) {
        if (skillPlan_ == null) {
          SkillPlan = new global::Romsg.GenrePlanConcreteIncrement.Types.skillPlanFieldIncrement();
        }
        SkillPlan.MergeFrom(other.SkillPlan);
      }
      if (other.attrPointPlan_ != null) {
        if (attrPointPlan_ == null) {
          AttrPointPlan = new global::Romsg.GenrePlanConcreteIncrement.Types.attrPointPlanFieldIncrement();
        }
        AttrPointPlan.MergeFrom(other.AttrPointPlan);
      }
      if (other.seasonTalentPlan_ != null) {
        if (seasonTalentPlan_ == null) {
          SeasonTalentPlan = new global::Romsg.GenrePlanConcreteIncrement.Types.seasonTalentPlanFieldIncrement();
        }
        SeasonTalentPlan.MergeFrom(other.SeasonTalentPlan);
      }
      // Combines other's unknown fields into this set, creating the set if this one had none.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// ReadRawMessage drives InternalMergeFrom. It merges into the current state rather than
    /// clearing it first, so plain decoding should start from a new instance, as Parser does.
    /// </summary>
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0, which marks the end of this message's bytes. Each case
    /// value is the whole decoded varint tag, so the two-byte encodings written above arrive as
    /// single numbers: bytes 162,1 decode to 162.
    /// </summary>
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag are the wire type, and type 4 closes a group. Returning here
      // stops parsing at that point instead of reading past it.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      // Only a known field number paired with wire type 2 matches a case. The same field number
      // with another wire type falls to default and is kept as an unknown field rather than
      // raising an error.
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // ReadMessage merges into the existing wrapper, so a field 10 that appears twice in one
          // stream combines both occurrences instead of keeping only the last.
          case 82: {
            if (equipPlan_ == null) {
              EquipPlan = new global::Romsg.GenrePlanConcreteIncrement.Types.equipPlanFieldIncrement();
            }
            input.ReadMessage(EquipPlan);
            break;
          }
          // 162 = (20 << 3) | 2; repeated occurrences merge into the same totem wrapper.
          case 162: {
            if (totemPlan_ == null) {
              TotemPlan = new global::Romsg.GenrePlanConcreteIncrement.Types.totemPlanFieldIncrement();
            }
            input.ReadMessage(TotemPlan);
            break;
          }
          // 242 = (30 << 3) | 2, the card section.
          case 242: {
            if (cardPlan_ == null) {
              CardPlan = new global::Romsg.GenrePlanConcreteIncrement.Types.cardPlanFieldIncrement();
            }
            input.ReadMessage(CardPlan);
            break;
          }
          // 322 = (40 << 3) | 2, the emble section.
          case 322: {
            if (emblePlan_ == null) {
              EmblePlan = new global::Romsg.GenrePlanConcreteIncrement.Types.emblePlanFieldIncrement();
            }
            input.ReadMessage(EmblePlan);
            break;
          }
          // 402 = (50 << 3) | 2, the pet section.
          case 402: {
            if (petPlan_ == null) {
              PetPlan = new global::Romsg.GenrePlanConcreteIncrement.Types.petPlanFieldIncrement();
            }
            input.ReadMessage(PetPlan);
            break;
          }
          // 482 = (60 << 3) | 2, the skill section.
          case 482: {
            if (skillPlan_ == null) {
              SkillPlan = new global::Romsg.GenrePlanConcreteIncrement.Types.skillPlanFieldIncrement();
            }
            input.ReadMessage(SkillPlan);
            break;
          }
          // 562 = (70 << 3) | 2, the attrPoint section.
          case 562: {
            if (attrPointPlan_ == null) {
              AttrPointPlan = new global::Romsg.GenrePlanConcreteIncrement.Types.attrPointPlanFieldIncrement();
            }
            input.ReadMessage(AttrPointPlan);
            break;
          }
          // 642 = (80 << 3) | 2, the seasonTalent section.
          case 642: {
            if (seasonTalentPlan_ == null) {
              SeasonTalentPlan = new global::Romsg.GenrePlanConcreteIncrement.Types.seasonTalentPlanFieldIncrement();
            }
            input.ReadMessage(SeasonTalentPlan);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the GenrePlanConcreteIncrement message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class equipPlanFieldIncrement : pb::IMessage<equipPlanFieldIncrement>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Parser for the equip wrapper on its own; inside the parent it is read through
        /// input.ReadMessage instead.
        /// </summary>
        private static readonly pb::MessageParser<equipPlanFieldIncrement> _parser = new pb::MessageParser<equipPlanFieldIncrement>(() => new equipPlanFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;
        public static pb::MessageParser<equipPlanFieldIncrement> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          // Index 0 among the parent's nested types. The eight wrappers take indices 0 to 7 in
          // declaration order, and that order must match the descriptor.
          get { return global::Romsg.GenrePlanConcreteIncrement.Descriptor.NestedTypes[0]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        /// <summary>
        /// Holds whichever oneof member is set, typed as object; valueCase_ says which type to cast
        /// it to. The All and Inc setters and ClearValue always change both fields together, which
        /// keeps the casts in the getters valid.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          /// <summary>
          /// Zero, so a new wrapper starts in this state with both getters returning null. The
          /// other two values equal the field numbers 1 and 2.
          /// </summary>
          None = 0,
          All = 1,
          Inc = 2,
        }
        private ValueOneofCase valueCase_;
        /// <summary>
        /// Read-only; only the member setters and ClearValue change the case.
        /// </summary>
        public ValueOneofCase ValueCase {
          get { return this.valueCase_; }
        }

        /// <summary>
        /// Afterwards All and Inc both read null, and the wrapper writes no oneof bytes.
        /// </summary>
        public void ClearValue() {
          this.valueCase_ = ValueOneofCase.None;
          this.value_ = null;
        }

        public equipPlanFieldIncrement() {
        }

        /// <summary>
        /// Copies only the active member, by its Clone. For case None nothing is copied, so the
        /// copy is empty apart from unknown fields.
        /// </summary>
        public equipPlanFieldIncrement(equipPlanFieldIncrement other) : this() {
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All.Clone();
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc.Clone();
              break;
          }

          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        public equipPlanFieldIncrement Clone() {
          return new equipPlanFieldIncrement(this);
        }

        /// <summary>
        /// The getter returns null unless All is the active case, so reading All while Inc is set
        /// yields null instead of failing a cast. Setting a non-null value makes All active and
        /// discards any Inc. Setting null clears the whole oneof: after w.Inc = x; w.All = null,
        /// ValueCase is None and w.Inc is null too.
        /// </summary>
        public DBEquipPlan All {
          get { return valueCase_ == ValueOneofCase.All ? (DBEquipPlan) value_ : null; }
          set {
            this.value_ = value;
            this.valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>
        /// Mirror of All for the increment type. A non-null assignment replaces any active All, and
        /// null clears the oneof whichever member was set.
        /// </summary>
        public DBEquipPlanIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (DBEquipPlanIncrement) value_ : null; }
          set {
            this.value_ = value;
            this.valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as equipPlanFieldIncrement);
        }
        /// <summary>
        /// The inactive member reads null on both sides, so only the active values are ever
        /// compared structurally. Unknown fields must also match.
        /// </summary>
        public bool Equals(equipPlanFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// XORs in the active member's hash and the case number. An empty wrapper hashes to 1 ^ 0 =
        /// 1; one with All set hashes to 1 ^ hash(All) ^ 1.
        /// </summary>
        public override int GetHashCode() {
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
        /// <summary>
        /// At most one branch runs because the case holds a single value. All is written under tag
        /// 10 = (1 &lt;&lt; 3) | 2 and Inc under tag 18 = (2 &lt;&lt; 3) | 2, each followed by a
        /// length prefix.
        /// </summary>
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (valueCase_ == ValueOneofCase.All) {
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            output.WriteRawTag(18);
            output.WriteMessage(Inc);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// Each member costs one tag byte plus ComputeMessageSize. An empty wrapper without unknown
        /// fields has size 0.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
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

        /// <summary>
        /// Follows other's case. If both wrappers have All active, other's All is merged into the
        /// existing one. If this wrapper holds Inc or nothing, the All getter returns null, so a
        /// new DBEquipPlan is installed and any previous Inc is discarded. When other is None, only
        /// its unknown fields are merged.
        /// </summary>
        public void MergeFrom(equipPlanFieldIncrement other) {
          if (other == null) {
            return;
          }
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.DBEquipPlan();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.DBEquipPlanIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        /// <summary>
        /// Same loop structure as the parent's parser, with cases for tags 10 and 18.
        /// </summary>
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
              // Builds a fresh DBEquipPlan and seeds it from the current All only while All is
              // active, reads the new bytes on top, then installs it. Two consecutive All records
              // therefore merge. For the stream [All a][Inc b], the result holds only Inc b.
              case 10: {
                global::Romsg.DBEquipPlan subBuilder = new global::Romsg.DBEquipPlan();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              // Mirror for Inc. A preceding All is dropped because the seed is taken only from an
              // active Inc.
              case 18: {
                global::Romsg.DBEquipPlanIncrement subBuilder = new global::Romsg.DBEquipPlanIncrement();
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

      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class totemPlanFieldIncrement : pb::IMessage<totemPlanFieldIncrement>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Parser for the totem wrapper; it follows the same oneof layout as the equip wrapper.
        /// </summary>
        private static readonly pb::MessageParser<totemPlanFieldIncrement> _parser = new pb::MessageParser<totemPlanFieldIncrement>(() => new totemPlanFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;
        public static pb::MessageParser<totemPlanFieldIncrement> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          // Index 1 among the parent's nested types.
          get { return global::Romsg.GenrePlanConcreteIncrement.Descriptor.NestedTypes[1]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        /// <summary>
        /// Same value_/valueCase_ pairing as the other wrappers, holding a TotemPlan or a
        /// TotemPlanIncrement.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
        }
        /// <summary>
        /// Starts at None, so a new totem wrapper has neither member set.
        /// </summary>
        private ValueOneofCase valueCase_;
        public ValueOneofCase ValueCase {
          get { return this.valueCase_; }
        }

        /// <summary>
        /// Clears both slots together; nothing from the oneof is serialised afterwards.
        /// </summary>
        public void ClearValue() {
          this.valueCase_ = ValueOneofCase.None;
          this.value_ = null;
        }

        public totemPlanFieldIncrement() {
        }

        /// <summary>
        /// Clones only the active member; for case None the copy carries only unknown fields.
        /// </summary>
        public totemPlanFieldIncrement(totemPlanFieldIncrement other) : this() {
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All.Clone();
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc.Clone();
              break;
          }

          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        public totemPlanFieldIncrement Clone() {
          return new totemPlanFieldIncrement(this);
        }

        /// <summary>
        /// The type here resolves to the Romsg.TotemPlan message, not the parent's TotemPlan
        /// property, as the fully qualified name in MergeFrom shows. A non-null assignment makes it
        /// active; null clears the oneof.
        /// </summary>
        public TotemPlan All {
          get { return valueCase_ == ValueOneofCase.All ? (TotemPlan) value_ : null; }
          set {
            this.value_ = value;
            this.valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>
        /// Setting this replaces any active All; null clears either member.
        /// </summary>
        public TotemPlanIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (TotemPlanIncrement) value_ : null; }
          set {
            this.value_ = value;
            this.valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as totemPlanFieldIncrement);
        }
        /// <summary>
        /// Only the active member is compared structurally, since the inactive one reads null on
        /// both sides.
        /// </summary>
        public bool Equals(totemPlanFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Includes the case number, so two empty totem wrappers hash equal (both 1).
        /// </summary>
        public override int GetHashCode() {
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
        /// <summary>
        /// Writes tag 10 for All or tag 18 for Inc, never both.
        /// </summary>
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (valueCase_ == ValueOneofCase.All) {
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            output.WriteRawTag(18);
            output.WriteMessage(Inc);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// Each member costs one tag byte plus its length-prefixed body.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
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

        /// <summary>
        /// When the cases differ, the local member is replaced by a new TotemPlan or
        /// TotemPlanIncrement rather than combined with it.
        /// </summary>
        public void MergeFrom(totemPlanFieldIncrement other) {
          if (other == null) {
            return;
          }
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.TotemPlan();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.TotemPlanIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        /// <summary>
        /// Tags other than 10 and 18 are stored as unknown fields.
        /// </summary>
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
              // Seeds the new TotemPlan from the current one only while All is active, so
              // consecutive All records accumulate.
              case 10: {
                global::Romsg.TotemPlan subBuilder = new global::Romsg.TotemPlan();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              // Seeds from Inc only while Inc is active; any earlier All is discarded when Inc is
              // assigned.
              case 18: {
                global::Romsg.TotemPlanIncrement subBuilder = new global::Romsg.TotemPlanIncrement();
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

      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class cardPlanFieldIncrement : pb::IMessage<cardPlanFieldIncrement>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Parser for the card wrapper.
        /// </summary>
        private static readonly pb::MessageParser<cardPlanFieldIncrement> _parser = new pb::MessageParser<cardPlanFieldIncrement>(() => new cardPlanFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;
        public static pb::MessageParser<cardPlanFieldIncrement> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          // Index 2 among the parent's nested types.
          get { return global::Romsg.GenrePlanConcreteIncrement.Descriptor.NestedTypes[2]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        /// <summary>
        /// Holds a DBStoragePack or a DBStoragePackIncrement, as the card section's getters cast
        /// it.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
        }
        /// <summary>
        /// Starts at None.
        /// </summary>
        private ValueOneofCase valueCase_;
        public ValueOneofCase ValueCase {
          get { return this.valueCase_; }
        }

        /// <summary>
        /// Clears both slots together.
        /// </summary>
        public void ClearValue() {
          this.valueCase_ = ValueOneofCase.None;
          this.value_ = null;
        }

        public cardPlanFieldIncrement() {
        }

        /// <summary>
        /// Copies only the active storage-pack member, using its Clone.
        /// </summary>
        public cardPlanFieldIncrement(cardPlanFieldIncrement other) : this() {
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All.Clone();
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc.Clone();
              break;
          }

          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        public cardPlanFieldIncrement Clone() {
          return new cardPlanFieldIncrement(this);
        }

        /// <summary>
        /// The getter returns null unless All is the active case; setting null resets the case to
        /// None.
        /// </summary>
        public DBStoragePack All {
          get { return valueCase_ == ValueOneofCase.All ? (DBStoragePack) value_ : null; }
          set {
            this.value_ = value;
            this.valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>
        /// Assigning a non-null increment replaces any active DBStoragePack.
        /// </summary>
        public DBStoragePackIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (DBStoragePackIncrement) value_ : null; }
          set {
            this.value_ = value;
            this.valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as cardPlanFieldIncrement);
        }
        /// <summary>
        /// Only the active member is compared; the case check follows the member checks.
        /// </summary>
        public bool Equals(cardPlanFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// An empty card wrapper hashes to 1.
        /// </summary>
        public override int GetHashCode() {
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
        /// <summary>
        /// Tag 10 for All, tag 18 for Inc; only the active member is written.
        /// </summary>
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (valueCase_ == ValueOneofCase.All) {
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            output.WriteRawTag(18);
            output.WriteMessage(Inc);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// One tag byte plus the length-prefixed body for the active member.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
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

        /// <summary>
        /// A differing case replaces the local member instead of combining with it, as in the other
        /// wrappers.
        /// </summary>
        public void MergeFrom(cardPlanFieldIncrement other) {
          if (other == null) {
            return;
          }
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.DBStoragePack();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.DBStoragePackIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        /// <summary>
        /// Unknown tags are preserved and not rejected.
        /// </summary>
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
              // Consecutive All records merge through the seeded copy, while an Inc read in
              // between resets the next All to a fresh start.
              case 10: {
                global::Romsg.DBStoragePack subBuilder = new global::Romsg.DBStoragePack();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              // Seeds from the current Inc only while Inc is active.
              case 18: {
                global::Romsg.DBStoragePackIncrement subBuilder = new global::Romsg.DBStoragePackIncrement();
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

      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class emblePlanFieldIncrement : pb::IMessage<emblePlanFieldIncrement>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Parser for the emble wrapper.
        /// </summary>
        private static readonly pb::MessageParser<emblePlanFieldIncrement> _parser = new pb::MessageParser<emblePlanFieldIncrement>(() => new emblePlanFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;
        public static pb::MessageParser<emblePlanFieldIncrement> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          // Index 3 among the parent's nested types.
          get { return global::Romsg.GenrePlanConcreteIncrement.Descriptor.NestedTypes[3]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        /// <summary>
        /// Holds a DBEmblemPlan or a DBEmblemPlanIncrement.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
        }
        /// <summary>
        /// Starts at None.
        /// </summary>
        private ValueOneofCase valueCase_;
        public ValueOneofCase ValueCase {
          get { return this.valueCase_; }
        }

        /// <summary>
        /// Clears both slots together.
        /// </summary>
        public void ClearValue() {
          this.valueCase_ = ValueOneofCase.None;
          this.value_ = null;
        }

        public emblePlanFieldIncrement() {
        }

        /// <summary>
        /// Copies only the active member.
        /// </summary>
        public emblePlanFieldIncrement(emblePlanFieldIncrement other) : this() {
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All.Clone();
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc.Clone();
              break;
          }

          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        public emblePlanFieldIncrement Clone() {
          return new emblePlanFieldIncrement(this);
        }

        /// <summary>
        /// Reads null unless All is active; null assignment clears the oneof.
        /// </summary>
        public DBEmblemPlan All {
          get { return valueCase_ == ValueOneofCase.All ? (DBEmblemPlan) value_ : null; }
          set {
            this.value_ = value;
            this.valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>
        /// A non-null assignment replaces any active DBEmblemPlan.
        /// </summary>
        public DBEmblemPlanIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (DBEmblemPlanIncrement) value_ : null; }
          set {
            this.value_ = value;
            this.valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as emblePlanFieldIncrement);
        }
        /// <summary>
        /// Only the active member is compared structurally.
        /// </summary>
        public bool Equals(emblePlanFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Mixes in the case number, so each state hashes differently even with equal member
        /// hashes.
        /// </summary>
        public override int GetHashCode() {
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
        /// <summary>
        /// Only the active member is written, under tag 10 or 18.
        /// </summary>
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (valueCase_ == ValueOneofCase.All) {
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            output.WriteRawTag(18);
            output.WriteMessage(Inc);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// Must agree with InternalWriteTo, which uses a single-byte tag for either member.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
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

        /// <summary>
        /// Merging an All into a wrapper that holds Inc discards the Inc and starts a new
        /// DBEmblemPlan.
        /// </summary>
        public void MergeFrom(emblePlanFieldIncrement other) {
          if (other == null) {
            return;
          }
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.DBEmblemPlan();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.DBEmblemPlanIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        /// <summary>
        /// Ends at tag 0 or at an end-group tag.
        /// </summary>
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
              // The seeded copy makes repeated All records combine.
              case 10: {
                global::Romsg.DBEmblemPlan subBuilder = new global::Romsg.DBEmblemPlan();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              // The seeded copy makes repeated Inc records combine.
              case 18: {
                global::Romsg.DBEmblemPlanIncrement subBuilder = new global::Romsg.DBEmblemPlanIncrement();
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

      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class petPlanFieldIncrement : pb::IMessage<petPlanFieldIncrement>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Parser for the pet wrapper.
        /// </summary>
        private static readonly pb::MessageParser<petPlanFieldIncrement> _parser = new pb::MessageParser<petPlanFieldIncrement>(() => new petPlanFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;
        public static pb::MessageParser<petPlanFieldIncrement> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          // Index 4 among the parent's nested types.
          get { return global::Romsg.GenrePlanConcreteIncrement.Descriptor.NestedTypes[4]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        /// <summary>
        /// Holds a DBPetSetUpPlan or a DBPetSetUpPlanIncrement.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
        }
        /// <summary>
        /// Starts at None.
        /// </summary>
        private ValueOneofCase valueCase_;
        public ValueOneofCase ValueCase {
          get { return this.valueCase_; }
        }

        /// <summary>
        /// Clears both slots together.
        /// </summary>
        public void ClearValue() {
          this.valueCase_ = ValueOneofCase.None;
          this.value_ = null;
        }

        public petPlanFieldIncrement() {
        }

        /// <summary>
        /// Copies only the active member.
        /// </summary>
        public petPlanFieldIncrement(petPlanFieldIncrement other) : this() {
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All.Clone();
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc.Clone();
              break;
          }

          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        public petPlanFieldIncrement Clone() {
          return new petPlanFieldIncrement(this);
        }

        /// <summary>
        /// Reads null unless All is active; null clears the oneof.
        /// </summary>
        public DBPetSetUpPlan All {
          get { return valueCase_ == ValueOneofCase.All ? (DBPetSetUpPlan) value_ : null; }
          set {
            this.value_ = value;
            this.valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>
        /// A non-null assignment makes Inc active and discards All.
        /// </summary>
        public DBPetSetUpPlanIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (DBPetSetUpPlanIncrement) value_ : null; }
          set {
            this.value_ = value;
            this.valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as petPlanFieldIncrement);
        }
        /// <summary>
        /// Only the active member is compared structurally.
        /// </summary>
        public bool Equals(petPlanFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// An empty pet wrapper hashes to 1.
        /// </summary>
        public override int GetHashCode() {
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
        /// <summary>
        /// Only the active member is written.
        /// </summary>
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (valueCase_ == ValueOneofCase.All) {
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            output.WriteRawTag(18);
            output.WriteMessage(Inc);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// One tag byte plus the body for whichever member is active.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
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

        /// <summary>
        /// A case None in other contributes only its unknown fields.
        /// </summary>
        public void MergeFrom(petPlanFieldIncrement other) {
          if (other == null) {
            return;
          }
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.DBPetSetUpPlan();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.DBPetSetUpPlanIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        /// <summary>
        /// Unknown tags go to the unknown set.
        /// </summary>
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
              // Repeated All records merge through the seeded copy.
              case 10: {
                global::Romsg.DBPetSetUpPlan subBuilder = new global::Romsg.DBPetSetUpPlan();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              // Repeated Inc records merge; any earlier All is dropped.
              case 18: {
                global::Romsg.DBPetSetUpPlanIncrement subBuilder = new global::Romsg.DBPetSetUpPlanIncrement();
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

      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class skillPlanFieldIncrement : pb::IMessage<skillPlanFieldIncrement>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Parser for the skill wrapper.
        /// </summary>
        private static readonly pb::MessageParser<skillPlanFieldIncrement> _parser = new pb::MessageParser<skillPlanFieldIncrement>(() => new skillPlanFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;
        public static pb::MessageParser<skillPlanFieldIncrement> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          // Index 5 among the parent's nested types.
          get { return global::Romsg.GenrePlanConcreteIncrement.Descriptor.NestedTypes[5]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        /// <summary>
        /// Holds a SkillPlan or a SkillPlanIncrement.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
        }
        /// <summary>
        /// Starts at None.
        /// </summary>
        private ValueOneofCase valueCase_;
        public ValueOneofCase ValueCase {
          get { return this.valueCase_; }
        }

        /// <summary>
        /// Clears both slots together.
        /// </summary>
        public void ClearValue() {
          this.valueCase_ = ValueOneofCase.None;
          this.value_ = null;
        }

        public skillPlanFieldIncrement() {
        }

        /// <summary>
        /// Copies only the active member.
        /// </summary>
        public skillPlanFieldIncrement(skillPlanFieldIncrement other) : this() {
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All.Clone();
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc.Clone();
              break;
          }

          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        public skillPlanFieldIncrement Clone() {
          return new skillPlanFieldIncrement(this);
        }

        /// <summary>
        /// Here SkillPlan names the Romsg.SkillPlan message type, not the parent's SkillPlan
        /// property. A null assignment clears the oneof.
        /// </summary>
        public SkillPlan All {
          get { return valueCase_ == ValueOneofCase.All ? (SkillPlan) value_ : null; }
          set {
            this.value_ = value;
            this.valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>
        /// A non-null assignment makes Inc active and discards any SkillPlan.
        /// </summary>
        public SkillPlanIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (SkillPlanIncrement) value_ : null; }
          set {
            this.value_ = value;
            this.valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as skillPlanFieldIncrement);
        }
        /// <summary>
        /// Only the active member is compared structurally.
        /// </summary>
        public bool Equals(skillPlanFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// An empty skill wrapper hashes to 1.
        /// </summary>
        public override int GetHashCode() {
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
        /// <summary>
        /// Only the active member is written.
        /// </summary>
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (valueCase_ == ValueOneofCase.All) {
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            output.WriteRawTag(18);
            output.WriteMessage(Inc);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// One tag byte plus the body for the active member.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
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

        /// <summary>
        /// A differing case replaces the local member.
        /// </summary>
        public void MergeFrom(skillPlanFieldIncrement other) {
          if (other == null) {
            return;
          }
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.SkillPlan();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.SkillPlanIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        /// <summary>
        /// Ends at tag 0 or at an end-group tag.
        /// </summary>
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
              // Seeds from the current SkillPlan only while All is active.
              case 10: {
                global::Romsg.SkillPlan subBuilder = new global::Romsg.SkillPlan();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              // Seeds from the current increment only while Inc is active.
              case 18: {
                global::Romsg.SkillPlanIncrement subBuilder = new global::Romsg.SkillPlanIncrement();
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

      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class attrPointPlanFieldIncrement : pb::IMessage<attrPointPlanFieldIncrement>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Parser for the attrPoint wrapper.
        /// </summary>
        private static readonly pb::MessageParser<attrPointPlanFieldIncrement> _parser = new pb::MessageParser<attrPointPlanFieldIncrement>(() => new attrPointPlanFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;
        public static pb::MessageParser<attrPointPlanFieldIncrement> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          // Index 6 among the parent's nested types.
          get { return global::Romsg.GenrePlanConcreteIncrement.Descriptor.NestedTypes[6]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        /// <summary>
        /// Holds a PlanBaseProperty or a PlanBasePropertyIncrement.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
        }
        /// <summary>
        /// Starts at None.
        /// </summary>
        private ValueOneofCase valueCase_;
        public ValueOneofCase ValueCase {
          get { return this.valueCase_; }
        }

        /// <summary>
        /// Clears both slots together.
        /// </summary>
        public void ClearValue() {
          this.valueCase_ = ValueOneofCase.None;
          this.value_ = null;
        }

        public attrPointPlanFieldIncrement() {
        }

        /// <summary>
        /// Copies only the active member.
        /// </summary>
        public attrPointPlanFieldIncrement(attrPointPlanFieldIncrement other) : this() {
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All.Clone();
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc.Clone();
              break;
          }

          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        public attrPointPlanFieldIncrement Clone() {
          return new attrPointPlanFieldIncrement(this);
        }

        /// <summary>
        /// Reads null unless All is active; null clears the oneof.
        /// </summary>
        public PlanBaseProperty All {
          get { return valueCase_ == ValueOneofCase.All ? (PlanBaseProperty) value_ : null; }
          set {
            this.value_ = value;
            this.valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>
        /// A non-null assignment discards any active PlanBaseProperty.
        /// </summary>
        public PlanBasePropertyIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (PlanBasePropertyIncrement) value_ : null; }
          set {
            this.value_ = value;
            this.valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as attrPointPlanFieldIncrement);
        }
        /// <summary>
        /// Only the active member is compared structurally.
        /// </summary>
        public bool Equals(attrPointPlanFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// An empty attrPoint wrapper hashes to 1.
        /// </summary>
        public override int GetHashCode() {
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
        /// <summary>
        /// Only the active member is written.
        /// </summary>
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (valueCase_ == ValueOneofCase.All) {
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            output.WriteRawTag(18);
            output.WriteMessage(Inc);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// One tag byte plus the body for the active member.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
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

        /// <summary>
        /// A differing case replaces the local member.
        /// </summary>
        public void MergeFrom(attrPointPlanFieldIncrement other) {
          if (other == null) {
            return;
          }
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.PlanBaseProperty();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.PlanBasePropertyIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        /// <summary>
        /// Unknown tags are kept.
        /// </summary>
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
              // Repeated All records merge through the seeded copy.
              case 10: {
                global::Romsg.PlanBaseProperty subBuilder = new global::Romsg.PlanBaseProperty();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              // Repeated Inc records merge; any earlier All is dropped.
              case 18: {
                global::Romsg.PlanBasePropertyIncrement subBuilder = new global::Romsg.PlanBasePropertyIncrement();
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

      }

      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed partial class seasonTalentPlanFieldIncrement : pb::IMessage<seasonTalentPlanFieldIncrement>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Parser for the seasonTalent wrapper, the last of the eight.
        /// </summary>
        private static readonly pb::MessageParser<seasonTalentPlanFieldIncrement> _parser = new pb::MessageParser<seasonTalentPlanFieldIncrement>(() => new seasonTalentPlanFieldIncrement());
        private pb::UnknownFieldSet _unknownFields;
        public static pb::MessageParser<seasonTalentPlanFieldIncrement> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          // Index 7 among the parent's nested types, the last one.
          get { return global::Romsg.GenrePlanConcreteIncrement.Descriptor.NestedTypes[7]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        /// <summary>Field number for the "all" field.</summary>
        public const int AllFieldNumber = 1;
        /// <summary>Field number for the "inc" field.</summary>
        public const int IncFieldNumber = 2;
        /// <summary>
        /// Holds a SeasonTalentPlan or a SeasonTalentPlanIncrement.
        /// </summary>
        private object value_;
        /// <summary>Enum of possible cases for the "value" oneof.</summary>
        public enum ValueOneofCase {
          None = 0,
          All = 1,
          Inc = 2,
        }
        /// <summary>
        /// Starts at None.
        /// </summary>
        private ValueOneofCase valueCase_;
        public ValueOneofCase ValueCase {
          get { return this.valueCase_; }
        }

        /// <summary>
        /// Clears both slots together.
        /// </summary>
        public void ClearValue() {
          this.valueCase_ = ValueOneofCase.None;
          this.value_ = null;
        }

        public seasonTalentPlanFieldIncrement() {
        }

        /// <summary>
        /// Copies only the active member.
        /// </summary>
        public seasonTalentPlanFieldIncrement(seasonTalentPlanFieldIncrement other) : this() {
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              All = other.All.Clone();
              break;
            case ValueOneofCase.Inc:
              Inc = other.Inc.Clone();
              break;
          }

          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        public seasonTalentPlanFieldIncrement Clone() {
          return new seasonTalentPlanFieldIncrement(this);
        }

        /// <summary>
        /// Names the Romsg.SeasonTalentPlan message type, not the parent's property of the same
        /// name. A null assignment clears the oneof.
        /// </summary>
        public SeasonTalentPlan All {
          get { return valueCase_ == ValueOneofCase.All ? (SeasonTalentPlan) value_ : null; }
          set {
            this.value_ = value;
            this.valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
          }
        }

        /// <summary>
        /// A non-null assignment discards any active All.
        /// </summary>
        public SeasonTalentPlanIncrement Inc {
          get { return valueCase_ == ValueOneofCase.Inc ? (SeasonTalentPlanIncrement) value_ : null; }
          set {
            this.value_ = value;
            this.valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as seasonTalentPlanFieldIncrement);
        }
        /// <summary>
        /// Only the active member is compared structurally.
        /// </summary>
        public bool Equals(seasonTalentPlanFieldIncrement other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(All, other.All)) return false;
          if (!object.Equals(Inc, other.Inc)) return false;
          if (ValueCase != other.ValueCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// An empty seasonTalent wrapper hashes to 1.
        /// </summary>
        public override int GetHashCode() {
          int hash = 1;
          if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
          if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
          hash ^= (int) valueCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
        /// <summary>
        /// Only the active member is written.
        /// </summary>
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (valueCase_ == ValueOneofCase.All) {
            output.WriteRawTag(10);
            output.WriteMessage(All);
          }
          if (valueCase_ == ValueOneofCase.Inc) {
            output.WriteRawTag(18);
            output.WriteMessage(Inc);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// One tag byte plus the body for the active member.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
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

        /// <summary>
        /// A differing case replaces the local member; matching cases merge.
        /// </summary>
        public void MergeFrom(seasonTalentPlanFieldIncrement other) {
          if (other == null) {
            return;
          }
          switch (other.ValueCase) {
            case ValueOneofCase.All:
              if (All == null) {
                All = new global::Romsg.SeasonTalentPlan();
              }
              All.MergeFrom(other.All);
              break;
            case ValueOneofCase.Inc:
              if (Inc == null) {
                Inc = new global::Romsg.SeasonTalentPlanIncrement();
              }
              Inc.MergeFrom(other.Inc);
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        /// <summary>
        /// Ends at tag 0 or at an end-group tag.
        /// </summary>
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
              // Repeated All records merge through the seeded copy.
              case 10: {
                global::Romsg.SeasonTalentPlan subBuilder = new global::Romsg.SeasonTalentPlan();
                if (valueCase_ == ValueOneofCase.All) {
                  subBuilder.MergeFrom(All);
                }
                input.ReadMessage(subBuilder);
                All = subBuilder;
                break;
              }
              // Repeated Inc records merge; any earlier All is dropped.
              case 18: {
                global::Romsg.SeasonTalentPlanIncrement subBuilder = new global::Romsg.SeasonTalentPlanIncrement();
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

      }

    }
    #endregion

  }

  #endregion
}

#endregion Designer generated code
