/*
 * Holds, as protobuf messages, four repeated lists of nested Segment messages plus eleven optional
 * uint32 counters, and a nested Segment message with seven optional uint32 values and two optional
 * byte fields. Each message records which optional scalars were set in a private bit mask, and
 * records set byte fields by a non-null reference; that presence decides what is written, sized,
 * hashed and merged. Output runs from WriteTo into InternalWriteTo, and CalculateSize must predict
 * exactly the bytes InternalWriteTo emits. Input runs from Parser or MergeFrom(CodedInputStream)
 * into InternalMergeFrom, which switches on the raw wire tag. Unrecognised fields are kept in an
 * unknown-field set and written back out after the known ones, so a parse-and-write round trip
 * keeps them.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Velrozo.Proto {
/// <summary>
/// The debugger shows the result of ToString, which is the JSON diagnostic text built by the
/// protobuf JsonFormatter, rather than the type name.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class ReliableQueue : pb::IMessage<ReliableQueue>, pb::IBufferMessage
{
	/// <summary>
	/// One shared parser for all callers; its factory builds a fresh empty ReliableQueue for each
	/// parse, and the parser then merges the input into that instance.
	/// </summary>
	private static readonly pb::MessageParser<ReliableQueue> _parser = new pb::MessageParser<ReliableQueue>(() => new ReliableQueue());
	/// <summary>
	/// Stays null until an unrecognised field is read or merged in, which is why every use below
	/// checks it for null before writing, sizing or hashing.
	/// </summary>
	private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)] public static pb::MessageParser<ReliableQueue> Parser { get { return _parser; } }
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)] public static pbr::MessageDescriptor Descriptor {
	  // Index 18 picks this message's descriptor out of the message types listed by
	  // CommonReflection's file descriptor, so that list's order and this index must agree.
	  get { return global::Velrozo.Proto.CommonReflection.Descriptor.MessageTypes[18]; }
	}
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
	}
	/// <summary>
	/// Tag 10 is field 1 shifted left three bits with wire type 2 (length-delimited), so each
	/// Segment in the list is written as its own tag, length and body.
	/// </summary>
	private readonly static pb::FieldCodec<global::Velrozo.Proto.ReliableQueue.Types.Segment> _repeated_sndQueue_codec
        = pb::FieldCodec.ForMessage(10, global::Velrozo.Proto.ReliableQueue.Types.Segment.Parser);
	/// <summary>
	/// The list is never null and callers cannot replace it; they change its contents through the
	/// SndQueue getter, and an empty list is simply not written.
	/// </summary>
	private readonly pbc::RepeatedField<global::Velrozo.Proto.ReliableQueue.Types.Segment> sndQueue_ = new pbc::RepeatedField<global::Velrozo.Proto.ReliableQueue.Types.Segment>();
	/// <summary>
	/// Tag 18 is field 2 with wire type 2, using the same Segment parser as the other lists.
	/// </summary>
	private readonly static pb::FieldCodec<global::Velrozo.Proto.ReliableQueue.Types.Segment> _repeated_rcvQueue_codec
        = pb::FieldCodec.ForMessage(18, global::Velrozo.Proto.ReliableQueue.Types.Segment.Parser);
	private readonly pbc::RepeatedField<global::Velrozo.Proto.ReliableQueue.Types.Segment> rcvQueue_ = new pbc::RepeatedField<global::Velrozo.Proto.ReliableQueue.Types.Segment>();
	/// <summary>
	/// Tag 26 is field 3 with wire type 2.
	/// </summary>
	private readonly static pb::FieldCodec<global::Velrozo.Proto.ReliableQueue.Types.Segment> _repeated_sndBuf_codec
        = pb::FieldCodec.ForMessage(26, global::Velrozo.Proto.ReliableQueue.Types.Segment.Parser);
	private readonly pbc::RepeatedField<global::Velrozo.Proto.ReliableQueue.Types.Segment> sndBuf_ = new pbc::RepeatedField<global::Velrozo.Proto.ReliableQueue.Types.Segment>();
	/// <summary>
	/// Tag 34 is field 4 with wire type 2.
	/// </summary>
	private readonly static pb::FieldCodec<global::Velrozo.Proto.ReliableQueue.Types.Segment> _repeated_rcvBuf_codec
        = pb::FieldCodec.ForMessage(34, global::Velrozo.Proto.ReliableQueue.Types.Segment.Parser);
	private readonly pbc::RepeatedField<global::Velrozo.Proto.ReliableQueue.Types.Segment> rcvBuf_ = new pbc::RepeatedField<global::Velrozo.Proto.ReliableQueue.Types.Segment>();
	/// <summary>
	/// Field numbers 1 to 4 belong to the four Segment lists; each of their wire tags is the field
	/// number times 8 plus 2.
	/// </summary>
	public const int SndQueueFieldNumber = 1;
	public const int RcvQueueFieldNumber = 2;
	public const int SndBufFieldNumber = 3;
	public const int RcvBufFieldNumber = 4;
	/// <summary>
	/// Field numbers 5 to 15 are the uint32 scalars; each of their wire tags is the field number
	/// times 8 with wire type 0 (varint), so field 5 gets tag 40 and field 15 gets tag 120.
	/// </summary>
	public const int NsndQueFieldNumber = 5;
	/// <summary>
	/// Value the getter reports while the field is unset; the backing field may still hold an older
	/// value after a Clear call.
	/// </summary>
	private readonly static uint NsndQueDefaultValue = 0;
	private uint nsndQue_;
	public const int NsndBufFieldNumber = 6;
	private readonly static uint NsndBufDefaultValue = 0;
	private uint nsndBuf_;
	public const int NrcvBufFieldNumber = 7;
	private readonly static uint NrcvBufDefaultValue = 0;
	private uint nrcvBuf_;
	public const int DeadLinkFieldNumber = 8;
	private readonly static uint DeadLinkDefaultValue = 0;
	private uint deadLink_;
	public const int RxRtoFieldNumber = 9;
	private readonly static uint RxRtoDefaultValue = 0;
	private uint rxRto_;
	public const int ResentFieldNumber = 10;
	private readonly static uint ResentDefaultValue = 0;
	private uint resent_;
	public const int SndUnaFieldNumber = 11;
	private readonly static uint SndUnaDefaultValue = 0;
	private uint sndUna_;
	public const int SndNxtFieldNumber = 12;
	private readonly static uint SndNxtDefaultValue = 0;
	private uint sndNxt_;
	public const int RcvNxtFieldNumber = 13;
	private readonly static uint RcvNxtDefaultValue = 0;
	private uint rcvNxt_;
	public const int SndWndFieldNumber = 14;
	private readonly static uint SndWndDefaultValue = 0;
	private uint sndWnd_;
	public const int RcvWndFieldNumber = 15;
	private readonly static uint RcvWndDefaultValue = 0;
	private uint rcvWnd_;
    /// <summary>
    /// Presence mask for the eleven scalars, one bit each: 1 NsndQue, 2 NsndBuf, 4 NrcvBuf, 8
    /// DeadLink, 16 RxRto, 32 Resent, 64 SndUna, 128 SndNxt, 256 RcvNxt, 512 SndWnd, 1024 RcvWnd. A
    /// new scalar field needs the next free bit, 2048.
    /// </summary>
    private int _hasBits0;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public ReliableQueue() {
	}
	/// <summary>
	/// Copy constructor behind Clone; the readonly list fields may be reassigned here because this
	/// is still construction.
	/// </summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public ReliableQueue(ReliableQueue other) : this() {
      // Presence bits are copied along with the values, so a field unset in the source stays unset
      // in the copy even where its stored value is nonzero.
      _hasBits0 = other._hasBits0;
      // Each list goes into a separate RepeatedField, so adding to or removing from the copy's
      // list leaves the source's list unchanged.
      sndQueue_ = other.sndQueue_.Clone();
      rcvQueue_ = other.rcvQueue_.Clone();
      sndBuf_ = other.sndBuf_.Clone();
      rcvBuf_ = other.rcvBuf_.Clone();
      nsndQue_ = other.nsndQue_;
      nsndBuf_ = other.nsndBuf_;
      nrcvBuf_ = other.nrcvBuf_;
      deadLink_ = other.deadLink_;
      rxRto_ = other.rxRto_;
      resent_ = other.resent_;
      sndUna_ = other.sndUna_;
      sndNxt_ = other.sndNxt_;
      rcvNxt_ = other.rcvNxt_;
      sndWnd_ = other.sndWnd_;
      rcvWnd_ = other.rcvWnd_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public ReliableQueue Clone() {
	  // Returns a new instance through the copy constructor, so the two messages can afterwards be
	  // changed independently at the list and scalar level.
	  return new ReliableQueue(this);
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public pbc::RepeatedField<global::Velrozo.Proto.ReliableQueue.Types.Segment> SndQueue {
	  // Getter only: the list object stays the same for the whole life of the message, and any
	  // writes go through Add, Clear or similar calls on it.
	  get { return sndQueue_; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public pbc::RepeatedField<global::Velrozo.Proto.ReliableQueue.Types.Segment> RcvQueue {
	  get { return rcvQueue_; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public pbc::RepeatedField<global::Velrozo.Proto.ReliableQueue.Types.Segment> SndBuf {
	  get { return sndBuf_; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public pbc::RepeatedField<global::Velrozo.Proto.ReliableQueue.Types.Segment> RcvBuf {
	  get { return rcvBuf_; }
	}
	/// <summary>
	/// The getter checks bit 1 before returning the stored value. Setting any value, 0 included,
	/// marks the field present, so a set 0 is written as tag 40 plus one zero byte, while an unset
	/// field writes nothing.
	/// </summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint NsndQue {
	  get { if ((_hasBits0 & 1) != 0) { return nsndQue_; } else { return NsndQueDefaultValue; } }
	  set {
        _hasBits0 |= 1;
        nsndQue_ = value;
	  }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasNsndQue {
      // Tells a set 0 apart from an unset field, which the NsndQue getter alone cannot do because
      // both read back as 0.
      get { return (_hasBits0 & 1) != 0; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearNsndQue() {
      // Only the bit is cleared and nsndQue_ keeps its old number. For example, after setting 7
      // and clearing, the getter returns 0 and nothing is serialized; setting 7 again overwrites
      // and re-marks it.
      _hasBits0 &= ~1;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint NsndBuf {
	  // Works like NsndQue but uses bit 2.
	  get { if ((_hasBits0 & 2) != 0) { return nsndBuf_; } else { return NsndBufDefaultValue; } }
	  set {
        _hasBits0 |= 2;
        nsndBuf_ = value;
	  }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasNsndBuf {
      get { return (_hasBits0 & 2) != 0; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearNsndBuf() {
      _hasBits0 &= ~2;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint NrcvBuf {
	  // Uses bit 4.
	  get { if ((_hasBits0 & 4) != 0) { return nrcvBuf_; } else { return NrcvBufDefaultValue; } }
	  set {
        _hasBits0 |= 4;
        nrcvBuf_ = value;
	  }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasNrcvBuf {
      get { return (_hasBits0 & 4) != 0; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearNrcvBuf() {
      _hasBits0 &= ~4;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint DeadLink {
	  // Uses bit 8.
	  get { if ((_hasBits0 & 8) != 0) { return deadLink_; } else { return DeadLinkDefaultValue; } }
	  set {
        _hasBits0 |= 8;
        deadLink_ = value;
	  }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasDeadLink {
      get { return (_hasBits0 & 8) != 0; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearDeadLink() {
      _hasBits0 &= ~8;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint RxRto {
	  // Uses bit 16.
	  get { if ((_hasBits0 & 16) != 0) { return rxRto_; } else { return RxRtoDefaultValue; } }
	  set {
        _hasBits0 |= 16;
        rxRto_ = value;
	  }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasRxRto {
      get { return (_hasBits0 & 16) != 0; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearRxRto() {
      _hasBits0 &= ~16;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint Resent {
	  // Uses bit 32.
	  get { if ((_hasBits0 & 32) != 0) { return resent_; } else { return ResentDefaultValue; } }
	  set {
        _hasBits0 |= 32;
        resent_ = value;
	  }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasResent {
      get { return (_hasBits0 & 32) != 0; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearResent() {
      _hasBits0 &= ~32;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint SndUna {
	  // Uses bit 64.
	  get { if ((_hasBits0 & 64) != 0) { return sndUna_; } else { return SndUnaDefaultValue; } }
	  set {
        _hasBits0 |= 64;
        sndUna_ = value;
	  }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasSndUna {
      get { return (_hasBits0 & 64) != 0; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearSndUna() {
      _hasBits0 &= ~64;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint SndNxt {
	  // Uses bit 128.
	  get { if ((_hasBits0 & 128) != 0) { return sndNxt_; } else { return SndNxtDefaultValue; } }
	  set {
        _hasBits0 |= 128;
        sndNxt_ = value;
	  }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasSndNxt {
      get { return (_hasBits0 & 128) != 0; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearSndNxt() {
      _hasBits0 &= ~128;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint RcvNxt {
	  // Uses bit 256.
	  get { if ((_hasBits0 & 256) != 0) { return rcvNxt_; } else { return RcvNxtDefaultValue; } }
	  set {
        _hasBits0 |= 256;
        rcvNxt_ = value;
	  }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasRcvNxt {
      get { return (_hasBits0 & 256) != 0; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearRcvNxt() {
      _hasBits0 &= ~256;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint SndWnd {
	  // Uses bit 512.
	  get { if ((_hasBits0 & 512) != 0) { return sndWnd_; } else { return SndWndDefaultValue; } }
	  set {
        _hasBits0 |= 512;
        sndWnd_ = value;
	  }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasSndWnd {
      get { return (_hasBits0 & 512) != 0; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearSndWnd() {
      _hasBits0 &= ~512;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint RcvWnd {
	  // Uses bit 1024, the highest bit in use in this mask.
	  get { if ((_hasBits0 & 1024) != 0) { return rcvWnd_; } else { return RcvWndDefaultValue; } }
	  set {
        _hasBits0 |= 1024;
        rcvWnd_ = value;
	  }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasRcvWnd {
      get { return (_hasBits0 & 1024) != 0; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearRcvWnd() {
      _hasBits0 &= ~1024;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override bool Equals(object other) {
	  // The as-cast yields null for any object that is not a ReliableQueue, and the typed overload
	  // then returns false.
	  return Equals(other as ReliableQueue);
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool Equals(ReliableQueue other) {
	  if (ReferenceEquals(other, null)) {
	    return false;
	  }
	  if (ReferenceEquals(other, this)) {
	    return true;
	  }
	  // Order matters: a list holding segments A then B is not equal to one holding B then A.
	  if(!sndQueue_.Equals(other.sndQueue_)) return false;
	  if(!rcvQueue_.Equals(other.rcvQueue_)) return false;
	  if(!sndBuf_.Equals(other.sndBuf_)) return false;
	  if(!rcvBuf_.Equals(other.rcvBuf_)) return false;
	  if (NsndQue != other.NsndQue) return false;
	  if (NsndBuf != other.NsndBuf) return false;
	  if (NrcvBuf != other.NrcvBuf) return false;
	  if (DeadLink != other.DeadLink) return false;
	  if (RxRto != other.RxRto) return false;
	  if (Resent != other.Resent) return false;
	  if (SndUna != other.SndUna) return false;
	  if (SndNxt != other.SndNxt) return false;
	  if (RcvNxt != other.RcvNxt) return false;
	  if (SndWnd != other.SndWnd) return false;
	  if (RcvWnd != other.RcvWnd) return false;
      // The unknown fields take part as well, so two messages parsed from inputs that differ only
      // in unrecognised fields compare unequal.
      return Equals(_unknownFields, other._unknownFields);
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override int GetHashCode() {
	  // The hash is built from set fields only, XOR-ing in each present scalar and each list's
	  // hash on top of a seed of 1.
	  int hash = 1;
	  hash ^= sndQueue_.GetHashCode();
	  hash ^= rcvQueue_.GetHashCode();
	  hash ^= sndBuf_.GetHashCode();
	  hash ^= rcvBuf_.GetHashCode();
      // Unset scalars are skipped, so their stale backing values have no effect on the hash.
      if (HasNsndQue) hash ^= NsndQue.GetHashCode();
      if (HasNsndBuf) hash ^= NsndBuf.GetHashCode();
      if (HasNrcvBuf) hash ^= NrcvBuf.GetHashCode();
      if (HasDeadLink) hash ^= DeadLink.GetHashCode();
      if (HasRxRto) hash ^= RxRto.GetHashCode();
      if (HasResent) hash ^= Resent.GetHashCode();
      if (HasSndUna) hash ^= SndUna.GetHashCode();
      if (HasSndNxt) hash ^= SndNxt.GetHashCode();
      if (HasRcvNxt) hash ^= RcvNxt.GetHashCode();
      if (HasSndWnd) hash ^= SndWnd.GetHashCode();
      if (HasRcvWnd) hash ^= RcvWnd.GetHashCode();
	  if (_unknownFields != null) {
	    hash ^= _unknownFields.GetHashCode();
	  }
	  return hash;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override string ToString() {
	  // Produces the JSON diagnostic text; this is meant for logs and debugging, not as the wire
	  // format.
	  return pb::JsonFormatter.ToDiagnosticString(this);
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void WriteTo(pb::CodedOutputStream output) {
      // The stream's WriteRawMessage calls back into InternalWriteTo below, so all the
      // field-writing logic lives in that one method.
      output.WriteRawMessage(this);
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
	  // Fields go out in ascending field-number order, with the four lists first; each element is
	  // written with the list's tag and its own length prefix, and empty lists write nothing.
	  sndQueue_.WriteTo(ref output, _repeated_sndQueue_codec);
	  rcvQueue_.WriteTo(ref output, _repeated_rcvQueue_codec);
	  sndBuf_.WriteTo(ref output, _repeated_sndBuf_codec);
	  rcvBuf_.WriteTo(ref output, _repeated_rcvBuf_codec);
      // Tag 40 is field 5 with wire type 0, followed by the value as a varint; this block and the
      // ten after it run only when the matching presence bit is set.
      if (HasNsndQue) {
        output.WriteRawTag(40);
        output.WriteUInt32(NsndQue);
      }
      if (HasNsndBuf) {
        output.WriteRawTag(48);
        output.WriteUInt32(NsndBuf);
      }
      if (HasNrcvBuf) {
        output.WriteRawTag(56);
        output.WriteUInt32(NrcvBuf);
      }
      if (HasDeadLink) {
        output.WriteRawTag(64);
        output.WriteUInt32(DeadLink);
      }
      if (HasRxRto) {
        // Tag 72 is field 9 (9 × 8 = 72).
        output.WriteRawTag(72);
        output.WriteUInt32(RxRto);
      }
      if (HasResent) {
        output.WriteRawTag(80);
        output.WriteUInt32(Resent);
      }
      if (HasSndUna) {
        output.WriteRawTag(88);
        output.WriteUInt32(SndUna);
      }
      if (HasSndNxt) {
        output.WriteRawTag(96);
        output.WriteUInt32(SndNxt);
      }
      if (HasRcvNxt) {
        output.WriteRawTag(104);
        output.WriteUInt32(RcvNxt);
      }
      if (HasSndWnd) {
        output.WriteRawTag(112);
        output.WriteUInt32(SndWnd);
      }
      if (HasRcvWnd) {
        // Tag 120 is field 15, the last known field.
        output.WriteRawTag(120);
        output.WriteUInt32(RcvWnd);
      }
      // Unknown fields are appended after all known fields, in the form they were read.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public int CalculateSize() {
	  int size = 0;
	  // Each list contributes, for every element, one tag byte plus a length prefix plus the
	  // element's own CalculateSize.
	  size += sndQueue_.CalculateSize(_repeated_sndQueue_codec);
	  size += rcvQueue_.CalculateSize(_repeated_rcvQueue_codec);
	  size += sndBuf_.CalculateSize(_repeated_sndBuf_codec);
	  size += rcvBuf_.CalculateSize(_repeated_rcvBuf_codec);
      if (HasNsndQue) {
        // The leading 1 is the tag byte: every tag used here is below 128, so it fits in a single
        // varint byte. For example, NsndQue = 300 needs 9 bits, so it takes two varint bytes, and
        // the field costs 3 bytes in all.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(NsndQue);
      }
      if (HasNsndBuf) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(NsndBuf);
      }
      if (HasNrcvBuf) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(NrcvBuf);
      }
      if (HasDeadLink) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(DeadLink);
      }
      if (HasRxRto) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(RxRto);
      }
      if (HasResent) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Resent);
      }
      if (HasSndUna) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SndUna);
      }
      if (HasSndNxt) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SndNxt);
      }
      if (HasRcvNxt) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(RcvNxt);
      }
      if (HasSndWnd) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SndWnd);
      }
      if (HasRcvWnd) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(RcvWnd);
      }
      // Counted last, the same as in InternalWriteTo.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
	  return size;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(ReliableQueue other) {
	  if (other == null) {
	    return;
	  }
	  // Appends rather than replaces: if this SndQueue holds 2 segments and the other's holds 3,
	  // this one holds 5 afterwards, in that order.
	  sndQueue_.Add(other.sndQueue_);
	  rcvQueue_.Add(other.rcvQueue_);
	  sndBuf_.Add(other.sndBuf_);
	  rcvBuf_.Add(other.rcvBuf_);
      // An unset field in the other message leaves this value and its presence bit alone, while a
      // set field, even 0, overwrites this value and marks it present.
      if (other.HasNsndQue) {
        NsndQue = other.NsndQue;
      }
      if (other.HasNsndBuf) {
        NsndBuf = other.NsndBuf;
      }
      if (other.HasNrcvBuf) {
        NrcvBuf = other.NrcvBuf;
      }
      if (other.HasDeadLink) {
        DeadLink = other.DeadLink;
      }
      if (other.HasRxRto) {
        RxRto = other.RxRto;
      }
      if (other.HasResent) {
        Resent = other.Resent;
      }
      if (other.HasSndUna) {
        SndUna = other.SndUna;
      }
      if (other.HasSndNxt) {
        SndNxt = other.SndNxt;
      }
      if (other.HasRcvNxt) {
        RcvNxt = other.RcvNxt;
      }
      if (other.HasSndWnd) {
        SndWnd = other.SndWnd;
      }
      if (other.HasRcvWnd) {
        RcvWnd = other.RcvWnd;
      }
      // Unknown fields from both messages are combined, so neither set is dropped.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(pb::CodedInputStream input) {
      // Reads into the current instance without clearing it first, so parsing into a message that
      // already holds data behaves like MergeFrom: lists grow and scalars are overwritten.
      input.ReadRawMessage(this);
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 when the input or the current length limit is used up, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group, so this message was nested inside a group and
      // parsing stops here, leaving the closing tag to the caller.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not listed below, including a known field number read with an unexpected
            // wire type, is kept in the unknown-field set instead of being thrown away.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Each occurrence of tag 10 reads one length-prefixed Segment and appends it, so the
            // list's order follows the order in the input.
            sndQueue_.AddEntriesFrom(ref input, _repeated_sndQueue_codec);
            break;
          }
          case 18: {
            rcvQueue_.AddEntriesFrom(ref input, _repeated_rcvQueue_codec);
            break;
          }
          case 26: {
            sndBuf_.AddEntriesFrom(ref input, _repeated_sndBuf_codec);
            break;
          }
          case 34: {
            rcvBuf_.AddEntriesFrom(ref input, _repeated_rcvBuf_codec);
            break;
          }
          case 40: {
            // Goes through the setter, so the presence bit is set; if field 5 appears twice in the
            // input, the later value wins.
            NsndQue = input.ReadUInt32();
            break;
          }
          case 48: {
            NsndBuf = input.ReadUInt32();
            break;
          }
          case 56: {
            NrcvBuf = input.ReadUInt32();
            break;
          }
          case 64: {
            DeadLink = input.ReadUInt32();
            break;
          }
          case 72: {
            // Tag 72 holds field 9, read as a varint.
            RxRto = input.ReadUInt32();
            break;
          }
          case 80: {
            Resent = input.ReadUInt32();
            break;
          }
          case 88: {
            SndUna = input.ReadUInt32();
            break;
          }
          case 96: {
            SndNxt = input.ReadUInt32();
            break;
          }
          case 104: {
            RcvNxt = input.ReadUInt32();
            break;
          }
          case 112: {
            SndWnd = input.ReadUInt32();
            break;
          }
          case 120: {
            // Tag 120 holds field 15.
            RcvWnd = input.ReadUInt32();
            break;
          }
        }
      }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static class Types {
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class Segment : pb::IMessage<Segment>, pb::IBufferMessage
      {
        /// <summary>
        /// Shared parser that the four list codecs above also use to read each element.
        /// </summary>
        private static readonly pb::MessageParser<Segment> _parser = new pb::MessageParser<Segment>(() => new Segment());
        private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)] public static pb::MessageParser<Segment> Parser { get { return _parser; } }
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)] public static pbr::MessageDescriptor Descriptor {
	  // Segment's descriptor is the first nested type of ReliableQueue's descriptor, so reaching
	  // it loads the outer descriptor as well.
	  get { return global::Velrozo.Proto.ReliableQueue.Descriptor.NestedTypes[0]; }
	}
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
	}
	/// <summary>
	/// Field numbers 1 to 7 are varint uint32 values with tags 8, 16, 24, 32, 40, 48 and 56; fields
	/// 8 and 9 are length-delimited bytes with tags 66 and 74.
	/// </summary>
	public const int TsFieldNumber = 1;
	private readonly static uint TsDefaultValue = 0;
	private uint ts_;
	public const int SnFieldNumber = 2;
	private readonly static uint SnDefaultValue = 0;
	private uint sn_;
	public const int UnaFieldNumber = 3;
	private readonly static uint UnaDefaultValue = 0;
	private uint una_;
	public const int ResendtsFieldNumber = 4;
	private readonly static uint ResendtsDefaultValue = 0;
	private uint resendts_;
	public const int RtoFieldNumber = 5;
	private readonly static uint RtoDefaultValue = 0;
	private uint rto_;
	public const int FastackFieldNumber = 6;
	private readonly static uint FastackDefaultValue = 0;
	private uint fastack_;
	public const int XmitFieldNumber = 7;
	private readonly static uint XmitDefaultValue = 0;
	private uint xmit_;
	public const int ContextFieldNumber = 8;
	/// <summary>
	/// An empty ByteString is what the Context getter returns while the field is unset.
	/// </summary>
	private readonly static pb::ByteString ContextDefaultValue = pb::ByteString.Empty;
	/// <summary>
	/// Null means unset; unlike the uint32 fields, presence here is tracked by the reference rather
	/// than by a bit.
	/// </summary>
	private pb::ByteString context_;
	public const int MessageFieldNumber = 9;
	private readonly static pb::ByteString MessageDefaultValue = pb::ByteString.Empty;
	private pb::ByteString message_;
    /// <summary>
    /// Presence mask for the seven uint32 fields: 1 Ts, 2 Sn, 4 Una, 8 Resendts, 16 Rto, 32
    /// Fastack, 64 Xmit.
    /// </summary>
    private int _hasBits0;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Segment() {
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Segment(Segment other) : this() {
      // Copies the presence bits together with the values, as in the outer copy constructor.
      _hasBits0 = other._hasBits0;
      ts_ = other.ts_;
      sn_ = other.sn_;
      una_ = other.una_;
      resendts_ = other.resendts_;
      rto_ = other.rto_;
      fastack_ = other.fastack_;
      xmit_ = other.xmit_;
      // ByteString instances are immutable, so the copy and the original can share the same
      // reference.
      context_ = other.context_;
      message_ = other.message_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Segment Clone() {
	  // Used by the outer message when it clones its lists.
	  return new Segment(this);
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint Ts {
	  // Returns 0 while bit 1 is clear; setting any value, 0 included, marks the field present.
	  get { if ((_hasBits0 & 1) != 0) { return ts_; } else { return TsDefaultValue; } }
	  set {
        _hasBits0 |= 1;
        ts_ = value;
	  }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasTs {
      get { return (_hasBits0 & 1) != 0; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearTs() {
      // Clears only the bit, so Ts reads 0 again and is no longer written.
      _hasBits0 &= ~1;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint Sn {
	  // Works like Ts but uses bit 2.
	  get { if ((_hasBits0 & 2) != 0) { return sn_; } else { return SnDefaultValue; } }
	  set {
        _hasBits0 |= 2;
        sn_ = value;
	  }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasSn {
      get { return (_hasBits0 & 2) != 0; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearSn() {
      _hasBits0 &= ~2;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint Una {
	  // Uses bit 4.
	  get { if ((_hasBits0 & 4) != 0) { return una_; } else { return UnaDefaultValue; } }
	  set {
        _hasBits0 |= 4;
        una_ = value;
	  }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasUna {
      get { return (_hasBits0 & 4) != 0; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearUna() {
      _hasBits0 &= ~4;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint Resendts {
	  // Uses bit 8.
	  get { if ((_hasBits0 & 8) != 0) { return resendts_; } else { return ResendtsDefaultValue; } }
	  set {
        _hasBits0 |= 8;
        resendts_ = value;
	  }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasResendts {
      get { return (_hasBits0 & 8) != 0; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearResendts() {
      _hasBits0 &= ~8;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint Rto {
	  // Uses bit 16.
	  get { if ((_hasBits0 & 16) != 0) { return rto_; } else { return RtoDefaultValue; } }
	  set {
        _hasBits0 |= 16;
        rto_ = value;
	  }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasRto {
      get { return (_hasBits0 & 16) != 0; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearRto() {
      _hasBits0 &= ~16;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint Fastack {
	  // Uses bit 32.
	  get { if ((_hasBits0 & 32) != 0) { return fastack_; } else { return FastackDefaultValue; } }
	  set {
        _hasBits0 |= 32;
        fastack_ = value;
	  }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasFastack {
      get { return (_hasBits0 & 32) != 0; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearFastack() {
      _hasBits0 &= ~32;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint Xmit {
	  // Uses bit 64.
	  get { if ((_hasBits0 & 64) != 0) { return xmit_; } else { return XmitDefaultValue; } }
	  set {
        _hasBits0 |= 64;
        xmit_ = value;
	  }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasXmit {
      get { return (_hasBits0 & 64) != 0; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearXmit() {
      _hasBits0 &= ~64;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public pb::ByteString Context {
	  // Never returns null: an unset field reads back as an empty ByteString.
	  get { return context_ ?? ContextDefaultValue; }
	  set {
	    // Null is rejected with an exception, and ClearContext is the way to unset. Assigning an
	    // empty ByteString marks the field present, so it is written as tag 66 with length 0,
	    // which is two bytes.
	    context_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
	  }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasContext {
	  // Tells an unset field apart from one set to empty, which the getter cannot do because both
	  // read back as empty.
	  get { return context_ != null; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearContext() {
	  // Resets to null, so the getter falls back to the empty default and nothing is written.
	  context_ = null;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public pb::ByteString Message {
	  // Same rules as Context: an empty default while unset, null rejected by the setter.
	  get { return message_ ?? MessageDefaultValue; }
	  set {
	    message_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
	  }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasMessage {
	  get { return message_ != null; }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearMessage() {
	  message_ = null;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override bool Equals(object other) {
	  // Any object that is not a Segment compares unequal.
	  return Equals(other as Segment);
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool Equals(Segment other) {
	  if (ReferenceEquals(other, null)) {
	    return false;
	  }
	  if (ReferenceEquals(other, this)) {
	    return true;
	  }
	  // Compared through the getters, so an unset field equals one set to 0.
	  if (Ts != other.Ts) return false;
	  if (Sn != other.Sn) return false;
	  if (Una != other.Una) return false;
	  if (Resendts != other.Resendts) return false;
	  if (Rto != other.Rto) return false;
	  if (Fastack != other.Fastack) return false;
	  if (Xmit != other.Xmit) return false;
	  // ByteString equality compares contents, so two separately built ByteStrings with the same
	  // bytes are equal, and an unset field equals one set to empty.
	  if (Context != other.Context) return false;
	  if (Message != other.Message) return false;
      return Equals(_unknownFields, other._unknownFields);
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override int GetHashCode() {
	  // Set fields only, XOR-ed onto a seed of 1, as in the outer message.
	  int hash = 1;
      if (HasTs) hash ^= Ts.GetHashCode();
      if (HasSn) hash ^= Sn.GetHashCode();
      if (HasUna) hash ^= Una.GetHashCode();
      if (HasResendts) hash ^= Resendts.GetHashCode();
      if (HasRto) hash ^= Rto.GetHashCode();
      if (HasFastack) hash ^= Fastack.GetHashCode();
      if (HasXmit) hash ^= Xmit.GetHashCode();
      if (HasContext) hash ^= Context.GetHashCode();
      if (HasMessage) hash ^= Message.GetHashCode();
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
      // Hands off to InternalWriteTo through the stream's WriteRawMessage.
      output.WriteRawMessage(this);
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order, each only if present.
      if (HasTs) {
        // Tag 8 is field 1 with wire type 0.
        output.WriteRawTag(8);
        output.WriteUInt32(Ts);
      }
      if (HasSn) {
        output.WriteRawTag(16);
        output.WriteUInt32(Sn);
      }
      if (HasUna) {
        output.WriteRawTag(24);
        output.WriteUInt32(Una);
      }
      if (HasResendts) {
        output.WriteRawTag(32);
        output.WriteUInt32(Resendts);
      }
      if (HasRto) {
        output.WriteRawTag(40);
        output.WriteUInt32(Rto);
      }
      if (HasFastack) {
        output.WriteRawTag(48);
        output.WriteUInt32(Fastack);
      }
      if (HasXmit) {
        output.WriteRawTag(56);
        output.WriteUInt32(Xmit);
      }
      if (HasContext) {
        // Tag 66 is field 8 with wire type 2, so WriteBytes emits a varint length followed by the
        // raw bytes.
        output.WriteRawTag(66);
        output.WriteBytes(Context);
      }
      if (HasMessage) {
        // Tag 74 is field 9, length-delimited like Context.
        output.WriteRawTag(74);
        output.WriteBytes(Message);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public int CalculateSize() {
	  int size = 0;
      if (HasTs) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Ts);
      }
      if (HasSn) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Sn);
      }
      if (HasUna) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Una);
      }
      if (HasResendts) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Resendts);
      }
      if (HasRto) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Rto);
      }
      if (HasFastack) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Fastack);
      }
      if (HasXmit) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Xmit);
      }
      if (HasContext) {
        // ComputeBytesSize covers the length prefix and the content: a 10-byte Context costs 1 tag
        // byte plus 1 length byte plus 10, which is 12 bytes.
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(Context);
      }
      if (HasMessage) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(Message);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
	  return size;
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(Segment other) {
	  if (other == null) {
	    return;
	  }
      if (other.HasTs) {
        Ts = other.Ts;
      }
      if (other.HasSn) {
        Sn = other.Sn;
      }
      if (other.HasUna) {
        Una = other.Una;
      }
      if (other.HasResendts) {
        Resendts = other.Resendts;
      }
      if (other.HasRto) {
        Rto = other.Rto;
      }
      if (other.HasFastack) {
        Fastack = other.Fastack;
      }
      if (other.HasXmit) {
        Xmit = other.Xmit;
      }
      if (other.HasContext) {
        Context = other.Context;
      }
      if (other.HasMessage) {
        Message = other.Message;
      }
      // Combines both unknown-field sets.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(pb::CodedInputStream input) {
      // Merges into this instance without resetting it first.
      input.ReadRawMessage(this);
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Stops at tag 0, which marks the end of the input or of this element's length-delimited
      // body.
      while ((tag = input.ReadTag()) != 0) {
      // An end-group tag ends this message's parsing early, as in the outer parser.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Tags not listed below are kept so that they are written back out later.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // Goes through the setter, so the bit is marked; a repeated field 1 in the input keeps
            // the later value.
            Ts = input.ReadUInt32();
            break;
          }
          case 16: {
            Sn = input.ReadUInt32();
            break;
          }
          case 24: {
            Una = input.ReadUInt32();
            break;
          }
          case 32: {
            Resendts = input.ReadUInt32();
            break;
          }
          case 40: {
            Rto = input.ReadUInt32();
            break;
          }
          case 48: {
            Fastack = input.ReadUInt32();
            break;
          }
          case 56: {
            Xmit = input.ReadUInt32();
            break;
          }
          case 66: {
            // Tag 66 reads a length-prefixed byte string; if field 8 appears more than once, the
            // later one replaces the earlier one.
            Context = input.ReadBytes();
            break;
          }
          case 74: {
            // Tag 74 works the same way for field 9.
            Message = input.ReadBytes();
            break;
          }
        }
      }
	}
      }
	}
}
}
