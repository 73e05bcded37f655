/*
 * Defines three Google.Protobuf message classes for battle loading: two hero lists with an
 * optional advisor per side, one character creation with team, id and model, and one projectile
 * creation with ids, damage, skill type, target and lifetime. Each class follows the same cycle:
 * the static Parser builds an empty instance and fills it through MergeFrom(CodedInputStream), and
 * WriteTo emits only fields that differ from their defaults. CalculateSize must predict exactly
 * the bytes WriteTo emits. Tags a class does not recognise are kept in _unknownFields, which
 * Equals, GetHashCode, WriteTo and CalculateSize all take into account, so such data survives a
 * read-write round trip.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using System=global::System;
namespace PB {

  #region Messages
  public sealed partial class RLoadBattle : pb::IMessage<RLoadBattle> {
    /// <summary>
    /// Shared parser whose factory hands out a fresh empty message; parsing then fills that message
    /// through MergeFrom(CodedInputStream).
    /// </summary>
    private static readonly pb::MessageParser<RLoadBattle> _parser = new pb::MessageParser<RLoadBattle>(() => new RLoadBattle());
    /// <summary>
    /// Holds fields read with tags this class does not recognise; it stays null until one is met,
    /// and each method that uses it checks for null first or passes it to UnknownFieldSet.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RLoadBattle() {
      // Runs an OnConstruction body from another part of this partial class if one exists; without
      // one the call has no effect.
      OnConstruction();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RLoadBattle(RLoadBattle other) : this() {
      // Both hero lists are cloned rather than shared, so adding to or removing from the copy's
      // lists leaves the source's lists unchanged.
      playerHeroes_ = other.playerHeroes_.Clone();
      enemyHeroes_ = other.enemyHeroes_.Clone();
      // Advisors are cloned when present and stay null when absent, so the copy's 'not set' state
      // matches the source's.
      playerAdvisor_ = other.playerAdvisor_ != null ? other.playerAdvisor_.Clone() : null;
      enemyAdvisor_ = other.enemyAdvisor_ != null ? other.enemyAdvisor_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<RLoadBattle> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // The descriptor is found by its position in the message list of
      // ObjectsReflection.Descriptor, so this index ties the class to that entry.
      get { return global::PB.ObjectsReflection.Descriptor.MessageTypes[9]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RLoadBattle Clone() {
      // Goes through the copy constructor, so the clone owns its own lists and advisor instances.
      return new RLoadBattle(this);
    }

    /// <summary>Field number for the "playerHeroes" field.</summary>
    public const int PlayerHeroesFieldNumber = 1;
    /// <summary>
    /// Tag 10 is (1 &lt;&lt; 3) | 2, field 1 with wire type 2 (length-delimited), so each hero is
    /// written as its own tagged, length-prefixed entry and parsed back with RHeroData.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::PB.RHeroData> _repeated_playerHeroes_codec
        = pb::FieldCodec.ForMessage(10, global::PB.RHeroData.Parser);
    /// <summary>
    /// Readonly and created with the instance, so the list is never null; callers change its
    /// contents through PlayerHeroes but cannot replace it.
    /// </summary>
    private readonly pbc::RepeatedField<global::PB.RHeroData> playerHeroes_ = new pbc::RepeatedField<global::PB.RHeroData>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::PB.RHeroData> PlayerHeroes {
      get { return playerHeroes_; }
    }

    /// <summary>Field number for the "enemyHeroes" field.</summary>
    public const int EnemyHeroesFieldNumber = 2;
    /// <summary>
    /// Tag 18 is (2 &lt;&lt; 3) | 2: field 2, again one length-delimited entry per hero.
    /// </summary>
    private static readonly pb::FieldCodec<global::PB.RHeroData> _repeated_enemyHeroes_codec
        = pb::FieldCodec.ForMessage(18, global::PB.RHeroData.Parser);
    private readonly pbc::RepeatedField<global::PB.RHeroData> enemyHeroes_ = new pbc::RepeatedField<global::PB.RHeroData>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::PB.RHeroData> EnemyHeroes {
      get { return enemyHeroes_; }
    }

    /// <summary>Field number for the "playerAdvisor" field.</summary>
    public const int PlayerAdvisorFieldNumber = 3;
    /// <summary>
    /// Null means the advisor is absent; WriteTo, CalculateSize, GetHashCode and MergeFrom all skip
    /// it in that case.
    /// </summary>
    private global::PB.RAdvisorData playerAdvisor_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::PB.RAdvisorData PlayerAdvisor {
      get { return playerAdvisor_; }
      set {
        // Stores the reference as given, with no null check, so null clears the field and a
        // non-null value is shared with the caller rather than copied.
        playerAdvisor_ = value;
      }
    }

    /// <summary>Field number for the "enemyAdvisor" field.</summary>
    public const int EnemyAdvisorFieldNumber = 4;
    private global::PB.RAdvisorData enemyAdvisor_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::PB.RAdvisorData EnemyAdvisor {
      get { return enemyAdvisor_; }
      set {
        enemyAdvisor_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // The 'as' cast gives null for any other type, which the typed overload reports as unequal.
      return Equals(other as RLoadBattle);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(RLoadBattle other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // List equality compares element by element in order, so the same heroes in a different
      // order make the messages unequal.
      if(!playerHeroes_.Equals(other.playerHeroes_)) return false;
      if(!enemyHeroes_.Equals(other.enemyHeroes_)) return false;
      // object.Equals treats two null advisors as equal and a null against a set one as unequal
      // before it calls the advisor's own Equals.
      if (!object.Equals(PlayerAdvisor, other.PlayerAdvisor)) return false;
      if (!object.Equals(EnemyAdvisor, other.EnemyAdvisor)) return false;
      // Unknown fields count too, so two messages that differ only in unrecognised data are
      // unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each part; the lists are always included even when empty, while a
      // null advisor or a null unknown-field set adds nothing.
      int hash = 1;
      hash ^= playerHeroes_.GetHashCode();
      hash ^= enemyHeroes_.GetHashCode();
      if (playerAdvisor_ != null) hash ^= PlayerAdvisor.GetHashCode();
      if (enemyAdvisor_ != null) hash ^= EnemyAdvisor.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Returns a JSON rendering of the message for logs and debugging.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Fields go out in field-number order: each hero entry with its own tag, then the advisors,
      // then any unknown fields saved from parsing.
      playerHeroes_.WriteTo(output, _repeated_playerHeroes_codec);
      enemyHeroes_.WriteTo(output, _repeated_enemyHeroes_codec);
      if (playerAdvisor_ != null) {
        // 26 is field 3 with wire type 2; WriteMessage then writes the advisor's length and bytes.
        output.WriteRawTag(26);
        output.WriteMessage(PlayerAdvisor);
      }
      if (enemyAdvisor_ != null) {
        // 34 is (4 << 3) | 2: field 4, length-delimited.
        output.WriteRawTag(34);
        output.WriteMessage(EnemyAdvisor);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // The total must equal what WriteTo emits, because an outer message uses this value as the
      // length prefix when it nests this one.
      int size = 0;
      size += playerHeroes_.CalculateSize(_repeated_playerHeroes_codec);
      size += enemyHeroes_.CalculateSize(_repeated_enemyHeroes_codec);
      if (playerAdvisor_ != null) {
        // One byte covers the tag because field numbers 1 to 15 fit in a single varint byte with
        // any wire type; ComputeMessageSize adds the length prefix and the advisor's own size.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PlayerAdvisor);
      }
      if (enemyAdvisor_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EnemyAdvisor);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(RLoadBattle other) {
      // A null source leaves this message unchanged instead of throwing.
      if (other == null) {
        return;
      }
      // Appends the source's heroes after the existing ones, so merging a message with 2 player
      // heroes into one with 3 gives 5; nothing is deduplicated.
      playerHeroes_.Add(other.playerHeroes_);
      enemyHeroes_.Add(other.enemyHeroes_);
      // A set advisor in the source is merged field by field into this one, and an empty advisor
      // is created first if none exists; an absent advisor in the source leaves this one
      // untouched.
      if (other.playerAdvisor_ != null) {
        if (playerAdvisor_ == null) {
          playerAdvisor_ = new global::PB.RAdvisorData();
        }
        PlayerAdvisor.MergeFrom(other.PlayerAdvisor);
      }
      if (other.enemyAdvisor_ != null) {
        if (enemyAdvisor_ == null) {
          enemyAdvisor_ = new global::PB.RAdvisorData();
        }
        EnemyAdvisor.MergeFrom(other.EnemyAdvisor);
      }
      // Unknown fields from the source are added to this message's own, so they also survive the
      // merge.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 when the input is used up or the current length limit is reached, which
      // ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed below, including a known field number with an unexpected wire
            // type, is kept in _unknownFields so WriteTo can emit it again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            // Each occurrence of tag 10 appends the hero it carries, so entries spread across the
            // stream all end up in the list in stream order.
            playerHeroes_.AddEntriesFrom(input, _repeated_playerHeroes_codec);
            break;
          }
          case 18: {
            enemyHeroes_.AddEntriesFrom(input, _repeated_enemyHeroes_codec);
            break;
          }
          case 26: {
            // Reading into an existing advisor merges with it, so if tag 26 appears twice the two
            // parts are combined rather than the second replacing the first.
            if (playerAdvisor_ == null) {
              playerAdvisor_ = new global::PB.RAdvisorData();
            }
            input.ReadMessage(playerAdvisor_);
            break;
          }
          case 34: {
            if (enemyAdvisor_ == null) {
              enemyAdvisor_ = new global::PB.RAdvisorData();
            }
            input.ReadMessage(enemyAdvisor_);
            break;
          }
        }
      }
    }

  }

  public sealed partial class RLoadBattle_CreateChar : pb::IMessage<RLoadBattle_CreateChar> {
    private static readonly pb::MessageParser<RLoadBattle_CreateChar> _parser = new pb::MessageParser<RLoadBattle_CreateChar>(() => new RLoadBattle_CreateChar());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RLoadBattle_CreateChar() {
      OnConstruction();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RLoadBattle_CreateChar(RLoadBattle_CreateChar other) : this() {
      // Team is an enum value and CharId a string, so plain assignment is enough; only the nested
      // hero model needs Clone to avoid sharing.
      team_ = other.team_;
      charId_ = other.charId_;
      heroModel_ = other.heroModel_ != null ? other.heroModel_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<RLoadBattle_CreateChar> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::PB.ObjectsReflection.Descriptor.MessageTypes[10]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RLoadBattle_CreateChar Clone() {
      return new RLoadBattle_CreateChar(this);
    }

    /// <summary>Field number for the "team" field.</summary>
    public const int TeamFieldNumber = 1;
    /// <summary>
    /// RTeam.None is treated as the default: a message holding it omits field 1 on the wire and
    /// reads back as None.
    /// </summary>
    private global::PB.RTeam team_ = global::PB.RTeam.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::PB.RTeam Team {
      get { return team_; }
      set {
        team_ = value;
      }
    }

    /// <summary>Field number for the "charId" field.</summary>
    public const int CharIdFieldNumber = 2;
    private string charId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string CharId {
      get { return charId_; }
      set {
        // Rejects null with an exception, which keeps charId_ non-null so the CharId.Length checks
        // elsewhere cannot fail; an empty string stands for 'no id'.
        charId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "heroModel" field.</summary>
    public const int HeroModelFieldNumber = 3;
    private global::PB.RHeroModel heroModel_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::PB.RHeroModel HeroModel {
      get { return heroModel_; }
      set {
        heroModel_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as RLoadBattle_CreateChar);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(RLoadBattle_CreateChar other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Enum values and strings compare by value, so two separate but equal strings match.
      if (Team != other.Team) return false;
      if (CharId != other.CharId) return false;
      if (!object.Equals(HeroModel, other.HeroModel)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Fields at their default (None, empty string, null model) add nothing, which matches how
      // they are left out on the wire.
      if (Team != global::PB.RTeam.None) hash ^= Team.GetHashCode();
      if (CharId.Length != 0) hash ^= CharId.GetHashCode();
      if (heroModel_ != null) hash ^= HeroModel.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Team != global::PB.RTeam.None) {
        // Tag 8 is field 1 with wire type 0 (varint); the enum is written as its integer value.
        output.WriteRawTag(8);
        output.WriteEnum((int) Team);
      }
      if (CharId.Length != 0) {
        // Tag 18 is field 2 with wire type 2: a length prefix followed by the string's UTF-8
        // bytes.
        output.WriteRawTag(18);
        output.WriteString(CharId);
      }
      if (heroModel_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(HeroModel);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Team != global::PB.RTeam.None) {
        // ComputeEnumSize gives the varint size of the enum's integer, the same size WriteEnum
        // produces.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Team);
      }
      if (CharId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(CharId);
      }
      if (heroModel_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HeroModel);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(RLoadBattle_CreateChar other) {
      if (other == null) {
        return;
      }
      // Only non-default source values overwrite: merging a source with Team None and an empty
      // CharId leaves this message's team and id as they were, so a merge cannot reset a field to
      // its default.
      if (other.Team != global::PB.RTeam.None) {
        Team = other.Team;
      }
      if (other.CharId.Length != 0) {
        CharId = other.CharId;
      }
      if (other.heroModel_ != null) {
        if (heroModel_ == null) {
          heroModel_ = new global::PB.RHeroModel();
        }
        HeroModel.MergeFrom(other.HeroModel);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            // The cast keeps whatever number was read, even one that no RTeam member names, and
            // writes it straight to the field.
            team_ = (global::PB.RTeam) input.ReadEnum();
            break;
          }
          case 18: {
            // Goes through the CharId setter; a repeated tag 18 overwrites the earlier id.
            CharId = input.ReadString();
            break;
          }
          case 26: {
            // As in RLoadBattle, a second tag 26 merges into the model already read.
            if (heroModel_ == null) {
              heroModel_ = new global::PB.RHeroModel();
            }
            input.ReadMessage(heroModel_);
            break;
          }
        }
      }
    }

  }

  public sealed partial class RChar_CreateProj : pb::IMessage<RChar_CreateProj> {
    private static readonly pb::MessageParser<RChar_CreateProj> _parser = new pb::MessageParser<RChar_CreateProj>(() => new RChar_CreateProj());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RChar_CreateProj() {
      OnConstruction();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RChar_CreateProj(RChar_CreateProj other) : this() {
      // All six fields are value types, so copying them is enough.
      projtileId_ = other.projtileId_;
      charId_ = other.charId_;
      damage_ = other.damage_;
      skillType_ = other.skillType_;
      targetId_ = other.targetId_;
      lifeTime_ = other.lifeTime_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<RChar_CreateProj> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::PB.ObjectsReflection.Descriptor.MessageTypes[11]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RChar_CreateProj Clone() {
      return new RChar_CreateProj(this);
    }

    /// <summary>Field number for the "projtileId" field.</summary>
    public const int ProjtileIdFieldNumber = 1;
    /// <summary>
    /// Ints default to 0; that value is never written and reads back as 0 when the field is absent.
    /// </summary>
    private int projtileId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int ProjtileId {
      get { return projtileId_; }
      set {
        projtileId_ = value;
      }
    }

    /// <summary>Field number for the "charId" field.</summary>
    public const int CharIdFieldNumber = 2;
    private int charId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CharId {
      get { return charId_; }
      set {
        charId_ = value;
      }
    }

    /// <summary>Field number for the "damage" field.</summary>
    public const int DamageFieldNumber = 3;
    private int damage_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Damage {
      get { return damage_; }
      set {
        damage_ = value;
      }
    }

    /// <summary>Field number for the "skillType" field.</summary>
    public const int SkillTypeFieldNumber = 4;
    /// <summary>
    /// RSkillType.Active is treated as the default: it is left out of the output, and a message
    /// without field 4 reads back as Active.
    /// </summary>
    private global::PB.RSkillType skillType_ = global::PB.RSkillType.Active;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::PB.RSkillType SkillType {
      get { return skillType_; }
      set {
        skillType_ = value;
      }
    }

    /// <summary>Field number for the "targetId" field.</summary>
    public const int TargetIdFieldNumber = 5;
    private int targetId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int TargetId {
      get { return targetId_; }
      set {
        targetId_ = value;
      }
    }

    /// <summary>Field number for the "lifeTime" field.</summary>
    public const int LifeTimeFieldNumber = 6;
    /// <summary>
    /// Serialised as a 4-byte fixed-width value, not a varint.
    /// </summary>
    private float lifeTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public float LifeTime {
      get { return lifeTime_; }
      set {
        lifeTime_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as RChar_CreateProj);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(RChar_CreateProj other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ProjtileId != other.ProjtileId) return false;
      if (CharId != other.CharId) return false;
      if (Damage != other.Damage) return false;
      if (SkillType != other.SkillType) return false;
      if (TargetId != other.TargetId) return false;
      // LifeTime is compared bit for bit, so a NaN equals a NaN with the same bits, while 0.0 and
      // -0.0 are unequal even though == calls them equal.
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(LifeTime, other.LifeTime)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (ProjtileId != 0) hash ^= ProjtileId.GetHashCode();
      if (CharId != 0) hash ^= CharId.GetHashCode();
      if (Damage != 0) hash ^= Damage.GetHashCode();
      if (SkillType != global::PB.RSkillType.Active) hash ^= SkillType.GetHashCode();
      if (TargetId != 0) hash ^= TargetId.GetHashCode();
      // Hashing through the same bitwise comparer keeps GetHashCode consistent with the bitwise
      // Equals above.
      if (LifeTime != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(LifeTime);
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (ProjtileId != 0) {
        output.WriteRawTag(8);
        // WriteInt32 uses a varint; a negative value such as -1 takes 10 bytes because it is
        // sign-extended to 64 bits.
        output.WriteInt32(ProjtileId);
      }
      if (CharId != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(CharId);
      }
      if (Damage != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Damage);
      }
      if (SkillType != global::PB.RSkillType.Active) {
        // 32 is (4 << 3) | 0: field 4 as a varint.
        output.WriteRawTag(32);
        output.WriteEnum((int) SkillType);
      }
      if (TargetId != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(TargetId);
      }
      // -0.0 == 0F holds, so a negative-zero lifetime is not written and reads back as positive
      // zero.
      if (LifeTime != 0F) {
        // 53 is (6 << 3) | 5: field 6 with wire type 5, the fixed 32-bit form.
        output.WriteRawTag(53);
        output.WriteFloat(LifeTime);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (ProjtileId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ProjtileId);
      }
      if (CharId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(CharId);
      }
      if (Damage != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Damage);
      }
      if (SkillType != global::PB.RSkillType.Active) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) SkillType);
      }
      if (TargetId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(TargetId);
      }
      if (LifeTime != 0F) {
        // One tag byte plus four bytes of float, whatever the value.
        size += 1 + 4;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(RChar_CreateProj other) {
      if (other == null) {
        return;
      }
      // Example: merging {Damage = 0, TargetId = 7} into {Damage = 12, TargetId = 3} gives Damage
      // 12 and TargetId 7, because a zero in the source never overwrites.
      if (other.ProjtileId != 0) {
        ProjtileId = other.ProjtileId;
      }
      if (other.CharId != 0) {
        CharId = other.CharId;
      }
      if (other.Damage != 0) {
        Damage = other.Damage;
      }
      if (other.SkillType != global::PB.RSkillType.Active) {
        SkillType = other.SkillType;
      }
      if (other.TargetId != 0) {
        TargetId = other.TargetId;
      }
      // A negative-zero lifetime in the source also compares equal to zero here and is not copied.
      if (other.LifeTime != 0F) {
        LifeTime = other.LifeTime;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            // A later tag 8 in the same stream replaces the earlier value; the last one read wins.
            ProjtileId = input.ReadInt32();
            break;
          }
          case 16: {
            CharId = input.ReadInt32();
            break;
          }
          case 24: {
            Damage = input.ReadInt32();
            break;
          }
          case 32: {
            // Written to the field directly, which keeps numbers that no RSkillType member names.
            skillType_ = (global::PB.RSkillType) input.ReadEnum();
            break;
          }
          case 40: {
            TargetId = input.ReadInt32();
            break;
          }
          // Only wire type 5 matches here; a lifetime sent with another wire type falls to the
          // default case and ends up in _unknownFields.
          case 53: {
            LifeTime = input.ReadFloat();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
