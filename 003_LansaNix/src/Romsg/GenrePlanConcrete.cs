/*
 * Defines a protocol buffer message that bundles eight optional sub-message plans into one set, as
 * fields 1 to 8, on top of Google.Protobuf. Each plan sits in a private field that is null when
 * absent, and every method checks those same fields, so null means not written, not sized, not
 * hashed and not merged. Writing runs from WriteTo into InternalWriteTo. Reading runs from
 * MergeFrom(CodedInputStream) into InternalMergeFrom. CalculateSize must agree byte for byte with
 * what InternalWriteTo emits, and tags the reader does not recognise are kept in _unknownFields
 * and written back out, so they survive a read-write round trip.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>
  /// @brief 방안세트
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class GenrePlanConcrete : pb::IMessage<GenrePlanConcrete>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory lambda supplies a fresh empty instance for each parse, which the
    /// reader then fills through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<GenrePlanConcrete> _parser = new pb::MessageParser<GenrePlanConcrete>(() => new GenrePlanConcrete());
    /// <summary>
    /// Holds wire fields whose tags match none of the eight cases in InternalMergeFrom. It stays
    /// null until such a tag is read, and is then copied, compared, hashed, sized and written
    /// alongside the known fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<GenrePlanConcrete> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Finds this message's schema by position, taking entry 9 of the message list in the
      // MGDBReflection file descriptor, so this index has to follow the order of messages in that
      // descriptor.
      get { return global::Romsg.MGDBReflection.Descriptor.MessageTypes[9]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Lets code that only holds a pb::IMessage reach the same static descriptor.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GenrePlanConcrete() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GenrePlanConcrete(GenrePlanConcrete other) : this() {
      // Deep copy: each present plan is cloned, so the copy and the original never share a
      // sub-message, while an absent plan stays null rather than becoming an empty instance.
      equipPlan_ = other.equipPlan_ != null ? other.equipPlan_.Clone() : null;
      totemPlan_ = other.totemPlan_ != null ? other.totemPlan_.Clone() : null;
      cardPlan_ = other.cardPlan_ != null ? other.cardPlan_.Clone() : null;
      emblePlan_ = other.emblePlan_ != null ? other.emblePlan_.Clone() : null;
      petPlan_ = other.petPlan_ != null ? other.petPlan_.Clone() : null;
      skillPlan_ = other.skillPlan_ != null ? other.skillPlan_.Clone() : null;
      attrPointPlan_ = other.attrPointPlan_ != null ? other.attrPointPlan_.Clone() : null;
      seasonTalentPlan_ = other.seasonTalentPlan_ != null ? other.seasonTalentPlan_.Clone() : null;
      // Unknown fields are copied as well, so the clone writes the same extra bytes as the
      // original.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GenrePlanConcrete Clone() {
      // Returns an independent deep copy through the copy constructor; changing the copy's plans
      // leaves this instance untouched.
      return new GenrePlanConcrete(this);
    }

    /// <summary>Field number for the "equipPlan" field.</summary>
    public const int EquipPlanFieldNumber = 1;
    /// <summary>
    /// Null means field 1 is absent, and the same rule holds for each of the seven plan fields
    /// below.
    /// </summary>
    private global::Romsg.DBEquipPlan equipPlan_;
    /// <summary>
    /// @brief 装备方案
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBEquipPlan EquipPlan {
      get { return equipPlan_; }
      set {
        // No null check and no copy: the caller's object is stored by reference, so later changes
        // to it show up in this message, and assigning null clears the field.
        equipPlan_ = value;
      }
    }

    /// <summary>Field number for the "totemPlan" field.</summary>
    public const int TotemPlanFieldNumber = 2;
    private global::Romsg.TotemPlan totemPlan_;
    /// <summary>
    /// @brief 器灵方案
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.TotemPlan TotemPlan {
      get { return totemPlan_; }
      set {
        totemPlan_ = value;
      }
    }

    /// <summary>Field number for the "cardPlan" field.</summary>
    public const int CardPlanFieldNumber = 3;
    private global::Romsg.DBStoragePack cardPlan_;
    /// <summary>
    /// @brief 符文方案
    /// </summary> 
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBStoragePack CardPlan {
      get { return cardPlan_; }
      set {
        cardPlan_ = value;
      }
    }

    /// <summary>Field number for the "emblePlan" field.</summary>
    public const int EmblePlanFieldNumber = 4;
    private global::Romsg.DBEmblemPlan emblePlan_;
    /// <summary>
    /// @brief 印记方案
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBEmblemPlan EmblePlan {
      get { return emblePlan_; }
      set {
        emblePlan_ = value;
      }
    }

    /// <summary>Field number for the "petPlan" field.</summary>
    public const int PetPlanFieldNumber = 5;
    private global::Romsg.DBPetSetUpPlan petPlan_;
    /// <summary>
    /// @brief 소환물방안
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.DBPetSetUpPlan PetPlan {
      get { return petPlan_; }
      set {
        petPlan_ = value;
      }
    }

    /// <summary>Field number for the "skillPlan" field.</summary>
    public const int SkillPlanFieldNumber = 6;
    private global::Romsg.SkillPlan skillPlan_;
    /// <summary>
    /// @brief 技能方案
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.SkillPlan SkillPlan {
      get { return skillPlan_; }
      set {
        skillPlan_ = value;
      }
    }

    /// <summary>Field number for the "attrPointPlan" field.</summary>
    public const int AttrPointPlanFieldNumber = 7;
    private global::Romsg.PlanBaseProperty attrPointPlan_;
    /// <summary>
    /// @brief 角色属性方案
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PlanBaseProperty AttrPointPlan {
      get { return attrPointPlan_; }
      set {
        attrPointPlan_ = value;
      }
    }

    /// <summary>Field number for the "seasonTalentPlan" field.</summary>
    public const int SeasonTalentPlanFieldNumber = 8;
    private global::Romsg.SeasonTalentPlan seasonTalentPlan_;
    /// <summary>
    /// @brief 赛季天赋方案
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.SeasonTalentPlan SeasonTalentPlan {
      get { return seasonTalentPlan_; }
      set {
        seasonTalentPlan_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Any argument that is not a GenrePlanConcrete, including null, becomes null through the
      // cast and so compares unequal.
      return Equals(other as GenrePlanConcrete);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GenrePlanConcrete other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The same instance is equal to itself without comparing any fields.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two absent plans as equal and one absent plan as unequal, and
      // otherwise calls the sub-message's own Equals, so plans are compared by value rather than
      // by reference.
      if (!object.Equals(EquipPlan, other.EquipPlan)) return false;
      if (!object.Equals(TotemPlan, other.TotemPlan)) return false;
      if (!object.Equals(CardPlan, other.CardPlan)) return false;
      if (!object.Equals(EmblePlan, other.EmblePlan)) return false;
      if (!object.Equals(PetPlan, other.PetPlan)) return false;
      if (!object.Equals(SkillPlan, other.SkillPlan)) return false;
      if (!object.Equals(AttrPointPlan, other.AttrPointPlan)) return false;
      if (!object.Equals(SeasonTalentPlan, other.SeasonTalentPlan)) return false;
      // Unknown fields count too: two messages with identical plans but different unread tags are
      // unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each present plan and of the unknown fields, so absent
      // fields leave the value unchanged; a message with nothing set hashes to 1. Equal messages
      // have the same present fields and so get the same hash, as Equals requires.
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

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON text for diagnostics, which is also what the DebuggerDisplay
      // attribute on the class shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the stream to the library, which calls InternalWriteTo below with a write context.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field-number order and absent ones are skipped entirely,
      // so an empty message writes zero bytes.
      if (equipPlan_ != null) {
        // Each tag is the field number shifted left three bits, plus wire type 2 for a
        // length-delimited sub-message: field 1 gives (1 << 3) | 2 = 10, and field 8 gives (8 <<
        // 3) | 2 = 66. WriteMessage then writes a length prefix followed by the sub-message bytes.
        output.WriteRawTag(10);
        output.WriteMessage(EquipPlan);
      }
      if (totemPlan_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(TotemPlan);
      }
      if (cardPlan_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(CardPlan);
      }
      if (emblePlan_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(EmblePlan);
      }
      if (petPlan_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(PetPlan);
      }
      if (skillPlan_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(SkillPlan);
      }
      if (attrPointPlan_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(AttrPointPlan);
      }
      if (seasonTalentPlan_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(SeasonTalentPlan);
      }
      if (_unknownFields != null) {
        // Unknown fields are appended after all known fields.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Checks the same fields in the same order as InternalWriteTo, so any field added there must
      // be counted here too.
      int size = 0;
      if (equipPlan_ != null) {
        // The 1 is the tag byte, since tags for field numbers 1 to 15 fit in one varint byte.
        // ComputeMessageSize adds the length prefix to the sub-message's own size; a 200-byte plan
        // costs 1 + 2 + 200 = 203, because 200 needs a two-byte varint length.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EquipPlan);
      }
      if (totemPlan_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TotemPlan);
      }
      if (cardPlan_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CardPlan);
      }
      if (emblePlan_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EmblePlan);
      }
      if (petPlan_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PetPlan);
      }
      if (skillPlan_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SkillPlan);
      }
      if (attrPointPlan_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AttrPointPlan);
      }
      if (seasonTalentPlan_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SeasonTalentPlan);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GenrePlanConcrete other) {
      // A null source is ignored, leaving this message unchanged.
      if (other == null) {
        return;
      }
      if (other.equipPlan_ != null) {
        // A plan that is present in other but absent here is first created empty and then merged
        // into, so this message never shares other's instance. A plan already present is merged
        // field by field rather than replaced.
        if (equipPlan_ == null) {
          EquipPlan = new global::Romsg.DBEquipPlan();
        }
        EquipPlan.MergeFrom(other.EquipPlan);
      }
      if (other.totemPlan_ != null) {
        if (totemPlan_ == null) {
          TotemPlan = new global::Romsg.TotemPlan();
        }
        TotemPlan.MergeFrom(other.TotemPlan);
      }
      if (other.cardPlan_ != null) {
        if (cardPlan_ == null) {
          CardPlan = new global::Romsg.DBStoragePack();
        }
        CardPlan.MergeFrom(other.CardPlan);
      }
      if (other.emblePlan_ != null) {
        if (emblePlan_ == null) {
          EmblePlan = new global::Romsg.DBEmblemPlan();
        }
        EmblePlan.MergeFrom(other.EmblePlan);
      }
      if (other.petPlan_ != null) {
        if (petPlan_ == null) {
          PetPlan = new global::Romsg.DBPetSetUpPlan();
        }
        PetPlan.MergeFrom(other.PetPlan);
      }
      if (other.skillPlan_ != null) {
        if (skillPlan_ == null) {
          SkillPlan = new global::Romsg.SkillPlan();
        }
        SkillPlan.MergeFrom(other.SkillPlan);
      }
      if (other.attrPointPlan_ != null) {
        if (attrPointPlan_ == null) {
          AttrPointPlan = new global::Romsg.PlanBaseProperty();
        }
        AttrPointPlan.MergeFrom(other.AttrPointPlan);
      }
      if (other.seasonTalentPlan_ != null) {
        if (seasonTalentPlan_ == null) {
          SeasonTalentPlan = new global::Romsg.SeasonTalentPlan();
        }
        SeasonTalentPlan.MergeFrom(other.SeasonTalentPlan);
      }
      // Unknown fields from both messages are combined into this one's set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Delegates to InternalMergeFrom through the library, so reading into a message that already
      // has data merges rather than resets.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length-limited sub-message,
      // which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of a group, so reading of this message stops here and control
        // returns to the caller.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag not listed, including a known field number sent with a different wire type,
            // is kept rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Tag 10 is field 1 with wire type 2, matching the tag written for EquipPlan.
          case 10: {
            // If a field appears twice in the input, the second occurrence merges into the
            // instance made by the first instead of replacing it, which matches
            // MergeFrom(GenrePlanConcrete).
            if (equipPlan_ == null) {
              EquipPlan = new global::Romsg.DBEquipPlan();
            }
            input.ReadMessage(EquipPlan);
            break;
          }
          case 18: {
            if (totemPlan_ == null) {
              TotemPlan = new global::Romsg.TotemPlan();
            }
            input.ReadMessage(TotemPlan);
            break;
          }
          case 26: {
            if (cardPlan_ == null) {
              CardPlan = new global::Romsg.DBStoragePack();
            }
            input.ReadMessage(CardPlan);
            break;
          }
          case 34: {
            if (emblePlan_ == null) {
              EmblePlan = new global::Romsg.DBEmblemPlan();
            }
            input.ReadMessage(EmblePlan);
            break;
          }
          case 42: {
            if (petPlan_ == null) {
              PetPlan = new global::Romsg.DBPetSetUpPlan();
            }
            input.ReadMessage(PetPlan);
            break;
          }
          case 50: {
            if (skillPlan_ == null) {
              SkillPlan = new global::Romsg.SkillPlan();
            }
            input.ReadMessage(SkillPlan);
            break;
          }
          case 58: {
            if (attrPointPlan_ == null) {
              AttrPointPlan = new global::Romsg.PlanBaseProperty();
            }
            input.ReadMessage(AttrPointPlan);
            break;
          }
          case 66: {
            // Field 8, tag 66, follows the same create-then-read pattern as the cases above.
            if (seasonTalentPlan_ == null) {
              SeasonTalentPlan = new global::Romsg.SeasonTalentPlan();
            }
            input.ReadMessage(SeasonTalentPlan);
            break;
          }
        }
      }
    }

  }

  #endregion

}

#pragma warning restore 1591, 0612, 3021, 8981
