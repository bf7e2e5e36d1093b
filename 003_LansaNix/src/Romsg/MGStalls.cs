#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {
#region Messages
/// <summary>
///摊位配置信息
/// </summary>
public sealed partial class StallsBaseInfo : pb::IMessage<StallsBaseInfo>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "stallsTitle" field.</summary>
  public const int StallsTitleFieldNumber = 1;
  /// <summary>
  /// Proto3 strings default to empty rather than null, so a stall with no title reads back as ""
  /// and is left off the wire.
  /// </summary>
  private string stallsTitle_ = "";
  /// <summary>
  ///摊位标题
  /// </summary>
  public string StallsTitle {
    get { return stallsTitle_; }
    set {
      // Null is refused here with ArgumentNullException, so StallsTitle never holds null; pass ""
      // to clear it.
      stallsTitle_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "StallsID" field.</summary>
  public const int StallsIDFieldNumber = 2;
  /// <summary>
  /// StallsID, SceneID and the other long fields default to 0, and proto3 does not serialize 0. A
  /// receiver cannot tell "unset" from an explicit 0.
  /// </summary>
  private long stallsID_;
  /// <summary>
  ///摊位ID
  /// </summary>
  public long StallsID {
    get { return stallsID_; }
    set {
      stallsID_ = value;
    }
  }

  /// <summary>Field number for the "SceneID" field.</summary>
  public const int SceneIDFieldNumber = 3;
  private long sceneID_;
  /// <summary>
  ///场景ID
  /// </summary>
  public long SceneID {
    get { return sceneID_; }
    set {
      sceneID_ = value;
    }
  }

  /// <summary>Field number for the "openTs" field.</summary>
  public const int OpenTsFieldNumber = 4;
  /// <summary>
  /// OpenTs is a plain long with no unit fixed by the type, so the code that sets and reads it must
  /// agree on the time unit.
  /// </summary>
  private long openTs_;
  /// <summary>
  ///开摊时间
  /// </summary>
  public long OpenTs {
    get { return openTs_; }
    set {
      openTs_ = value;
    }
  }

  /// <summary>Field number for the "sceneEntryID" field.</summary>
  public const int SceneEntryIDFieldNumber = 5;
  private long sceneEntryID_;
  /// <summary>
  ///场景分线入口ID
  /// </summary>
  public long SceneEntryID {
    get { return sceneEntryID_; }
    set {
      sceneEntryID_ = value;
    }
  }

  /// <summary>Field number for the "sceneLineNum" field.</summary>
  public const int SceneLineNumFieldNumber = 6;
  /// <summary>
  /// This is a long here, but StallsSyncToBuyerInfo and PlayerStallsSyncBuyerStallsInfoReq carry
  /// the line number as int. Values above int range would be cut when copied across.
  /// </summary>
  private long sceneLineNum_;
  /// <summary>
  ///场景线路序号
  /// </summary>
  public long SceneLineNum {
    get { return sceneLineNum_; }
    set {
      sceneLineNum_ = value;
    }
  }

  /// <summary>Field number for the "SystemStallID" field.</summary>
  public const int SystemStallIDFieldNumber = 7;
  /// <summary>
  /// SystemStallID sits beside StallsID as a separate key. A message may carry either one, and
  /// unset means 0.
  /// </summary>
  private long systemStallID_;
  /// <summary>
  /// 系统摊位
  /// </summary>
  public long SystemStallID {
    get { return systemStallID_; }
    set {
      systemStallID_ = value;
    }
  }

}

/// <summary>
///摊位记录快照
/// </summary>
public sealed partial class StallsRecord : pb::IMessage<StallsRecord>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "itemEntryID" field.</summary>
  public const int ItemEntryIDFieldNumber = 1;
  /// <summary>
  /// A StallsRecord is one sale entry that accumulates in StallsInfo.Record.
  /// </summary>
  private long itemEntryID_;
  /// <summary>
  ///物品条目ID
  /// </summary>
  public long ItemEntryID {
    get { return itemEntryID_; }
    set {
      itemEntryID_ = value;
    }
  }

  /// <summary>Field number for the "itemNum" field.</summary>
  public const int ItemNumFieldNumber = 2;
  private long itemNum_;
  /// <summary>
  ///物品数量
  /// </summary>
  public long ItemNum {
    get { return itemNum_; }
    set {
      itemNum_ = value;
    }
  }

  /// <summary>Field number for the "buytime" field.</summary>
  public const int BuytimeFieldNumber = 3;
  /// <summary>
  /// Buytime defaults to 0 when it is not set, so 0 marks a record with no time rather than an
  /// epoch sale.
  /// </summary>
  private long buytime_;
  /// <summary>
  /// 购入时间
  /// </summary>
  public long Buytime {
    get { return buytime_; }
    set {
      buytime_ = value;
    }
  }

  /// <summary>Field number for the "tradetax" field.</summary>
  public const int TradetaxFieldNumber = 4;
  private long tradetax_;
  /// <summary>
  /// 交易税
  /// </summary>
  public long Tradetax {
    get { return tradetax_; }
    set {
      tradetax_ = value;
    }
  }

  /// <summary>Field number for the "gainmoney" field.</summary>
  public const int GainmoneyFieldNumber = 5;
  /// <summary>
  /// Gainmoney and Tradetax are separate longs, and nothing here ties one to the other. Whatever
  /// fills them must keep them consistent.
  /// </summary>
  private long gainmoney_;
  /// <summary>
  ///获得金币
  /// </summary>
  public long Gainmoney {
    get { return gainmoney_; }
    set {
      gainmoney_ = value;
    }
  }

  /// <summary>Field number for the "areaid" field.</summary>
  public const int AreaidFieldNumber = 6;
  /// <summary>
  /// Areaid is the only int among the record's IDs. Each of the others is a long.
  /// </summary>
  private int areaid_;
  /// <summary>
  /// 区服ID
  /// </summary>
  public int Areaid {
    get { return areaid_; }
    set {
      areaid_ = value;
    }
  }

  /// <summary>Field number for the "buyerid" field.</summary>
  public const int BuyeridFieldNumber = 7;
  private long buyerid_;
  /// <summary>
  ///买入者ID
  /// </summary>
  public long Buyerid {
    get { return buyerid_; }
    set {
      buyerid_ = value;
    }
  }

  /// <summary>Field number for the "buyername" field.</summary>
  public const int BuyernameFieldNumber = 8;
  /// <summary>
  /// Null is refused, so a record with no buyer name carries "", never null.
  /// </summary>
  private string buyername_ = "";
  /// <summary>
  ///买入者名称
  /// </summary>
  public string Buyername {
    get { return buyername_; }
    set {
      buyername_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "coinEntryID" field.</summary>
  public const int CoinEntryIDFieldNumber = 9;
  /// <summary>
  /// CoinEntryID names the currency that Gainmoney is paid in. It lines up with the int keys of the
  /// Allgainmoney maps only if the producer keeps them equal.
  /// </summary>
  private long coinEntryID_;
  /// <summary>
  ///金币ID
  /// </summary>
  public long CoinEntryID {
    get { return coinEntryID_; }
    set {
      coinEntryID_ = value;
    }
  }

}

/// <summary>
///摊位物品快照
/// </summary>
public sealed partial class StallsItemInfo : pb::IMessage<StallsItemInfo>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "stallsItemID" field.</summary>
  public const int StallsItemIDFieldNumber = 1;
  /// <summary>
  /// StallsItemID identifies the listing within a stall. Remove, update-price and buy requests
  /// refer back to it.
  /// </summary>
  private long stallsItemID_;
  /// <summary>
  ///摊位物品ID
  /// </summary>
  public long StallsItemID {
    get { return stallsItemID_; }
    set {
      stallsItemID_ = value;
    }
  }

  /// <summary>Field number for the "itembase" field.</summary>
  public const int ItembaseFieldNumber = 2;
  /// <summary>
  /// A message-typed field stays null until it is assigned or parsed from the wire. Check Itembase
  /// for null before dereferencing it.
  /// </summary>
  private global::Romsg.ItemBaseInfo itembase_;
  /// <summary>
  /// 物品
  /// </summary>
  public global::Romsg.ItemBaseInfo Itembase {
    get { return itembase_; }
    set {
      itembase_ = value;
    }
  }

  /// <summary>Field number for the "price" field.</summary>
  public const int PriceFieldNumber = 3;
  /// <summary>
  /// Price is an int, so it is capped at Int32.MaxValue. A multiplication such as Price * count can
  /// overflow unless it is widened to long first.
  /// </summary>
  private int price_;
  /// <summary>
  /// 摆摊价格
  /// </summary>
  public int Price {
    get { return price_; }
    set {
      price_ = value;
    }
  }

  /// <summary>Field number for the "pricetype" field.</summary>
  public const int PricetypeFieldNumber = 4;
  /// <summary>
  /// Pricetype is an open int. The type does not limit it to any set of values.
  /// </summary>
  private int pricetype_;
  /// <summary>
  ///摆摊价格类型
  /// </summary>
  public int Pricetype {
    get { return pricetype_; }
    set {
      pricetype_ = value;
    }
  }

  /// <summary>Field number for the "systemStallCfgID" field.</summary>
  public const int SystemStallCfgIDFieldNumber = 5;
  /// <summary>
  /// SystemStallCfgID is a long, while SystemStallID in the other messages is a separate value.
  /// </summary>
  private long systemStallCfgID_;
  /// <summary>
  /// 系统摊位配置id
  /// </summary>
  public long SystemStallCfgID {
    get { return systemStallCfgID_; }
    set {
      systemStallCfgID_ = value;
    }
  }

}

/// <summary>
///摊位快照
/// </summary>
public sealed partial class StallsInfo : pb::IMessage<StallsInfo>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "baseinfo" field.</summary>
  public const int BaseinfoFieldNumber = 1;
  /// <summary>
  /// Baseinfo is null when it is absent on the wire, so readers must check it before use.
  /// </summary>
  private global::Romsg.StallsBaseInfo baseinfo_;
  /// <summary>
  ///摊位基本信息
  /// </summary>
  public global::Romsg.StallsBaseInfo Baseinfo {
    get { return baseinfo_; }
    set {
      baseinfo_ = value;
    }
  }

  /// <summary>Field number for the "itembase" field.</summary>
  public const int ItembaseFieldNumber = 2;
  /// <summary>
  /// Tag 18 is field 2 with wire type 2 (2 &lt;&lt; 3 | 2). It has to match ItembaseFieldNumber, or
  /// repeated items would be written under the wrong field.
  /// </summary>
  private static readonly pb::FieldCodec<global::Romsg.StallsItemInfo> _repeated_itembase_codec
      = pb::FieldCodec.ForMessage(18, global::Romsg.StallsItemInfo.Parser);
  /// <summary>
  /// A repeated field is never null and is created empty. The property is get-only, so callers Add
  /// to it or Clear it in place.
  /// </summary>
  private readonly pbc::RepeatedField<global::Romsg.StallsItemInfo> itembase_ = new pbc::RepeatedField<global::Romsg.StallsItemInfo>();
  /// <summary>
  ///摊位物品信息
  /// </summary>
  public pbc::RepeatedField<global::Romsg.StallsItemInfo> Itembase {
    get { return itembase_; }
  }

  /// <summary>Field number for the "timeout" field.</summary>
  public const int TimeoutFieldNumber = 3;
  /// <summary>
  /// Per its own comment, 0 means the stall never times out. A positive value is the expiry, so do
  /// not treat 0 as "already expired".
  /// </summary>
  private long timeout_;
  /// <summary>
  ///摊位超时时间(0代表永不超时)
  /// </summary>
  public long Timeout {
    get { return timeout_; }
    set {
      timeout_ = value;
    }
  }

  /// <summary>Field number for the "allgainmoney" field.</summary>
  public const int AllgainmoneyFieldNumber = 4;
  /// <summary>
  /// The map entry tag 34 is field 4 with wire type 2 (4 &lt;&lt; 3 | 2). Inside each entry, key
  /// tag 8 is field 1 varint and value tag 16 is field 2 varint.
  /// </summary>
  private static readonly pbc::MapField<int, long>.Codec _map_allgainmoney_codec
      = new pbc::MapField<int, long>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForInt64(16), 34);
  /// <summary>
  /// A MapField holds one value per key. Adding a key that already exists throws, while the indexer
  /// overwrites it. On parse, a later duplicate key wins.
  /// </summary>
  private readonly pbc::MapField<int, long> allgainmoney_ = new pbc::MapField<int, long>();
  /// <summary>
  ///金币数量统计
  /// </summary>
  public pbc::MapField<int, long> Allgainmoney {
    get { return allgainmoney_; }
  }

  /// <summary>Field number for the "pos" field.</summary>
  public const int PosFieldNumber = 5;
  /// <summary>
  /// Pos is null when it is not sent.
  /// </summary>
  private global::Romsg.Vec3 pos_;
  /// <summary>
  /// 坐标
  /// </summary>
  public global::Romsg.Vec3 Pos {
    get { return pos_; }
    set {
      pos_ = value;
    }
  }

  /// <summary>Field number for the "maxgrid" field.</summary>
  public const int MaxgridFieldNumber = 6;
  /// <summary>
  /// Maxgrid is only a number carried in the message. The Itembase count is not checked against it
  /// here.
  /// </summary>
  private int maxgrid_;
  /// <summary>
  ///最大格子数
  /// </summary>
  public int Maxgrid {
    get { return maxgrid_; }
    set {
      maxgrid_ = value;
    }
  }

  /// <summary>Field number for the "record" field.</summary>
  public const int RecordFieldNumber = 7;
  /// <summary>
  /// Tag 58 is field 7 with wire type 2 (7 &lt;&lt; 3 | 2), matching RecordFieldNumber.
  /// </summary>
  private static readonly pb::FieldCodec<global::Romsg.StallsRecord> _repeated_record_codec
      = pb::FieldCodec.ForMessage(58, global::Romsg.StallsRecord.Parser);
  /// <summary>
  /// Sale records grow in this list. It is never null but may be empty.
  /// </summary>
  private readonly pbc::RepeatedField<global::Romsg.StallsRecord> record_ = new pbc::RepeatedField<global::Romsg.StallsRecord>();
  /// <summary>
  ///售卖记录
  /// </summary>
  public pbc::RepeatedField<global::Romsg.StallsRecord> Record {
    get { return record_; }
  }

  /// <summary>Field number for the "bEnd" field.</summary>
  public const int BEndFieldNumber = 8;
  /// <summary>
  /// BEnd is false by default. A false value is not written, so "still open" is the default state
  /// on the wire.
  /// </summary>
  private bool bEnd_;
  /// <summary>
  ///结束摆摊
  /// </summary>
  public bool BEnd {
    get { return bEnd_; }
    set {
      bEnd_ = value;
    }
  }

  /// <summary>Field number for the "endMailid" field.</summary>
  public const int EndMailidFieldNumber = 9;
  /// <summary>
  /// EndMailid is 0 when no end mail applies.
  /// </summary>
  private int endMailid_;
  /// <summary>
  ///摆摊结束通知邮件ID
  /// </summary>
  public int EndMailid {
    get { return endMailid_; }
    set {
      endMailid_ = value;
    }
  }

  /// <summary>Field number for the "curTax" field.</summary>
  public const int CurTaxFieldNumber = 10;
  /// <summary>
  /// CurTax is null unless it is set. The meaning of LongLongPair's two longs is defined in the
  /// common messages.
  /// </summary>
  private global::Romsg.LongLongPair curTax_;
  /// <summary>
  /// 当前所得交易税
  /// </summary>
  public global::Romsg.LongLongPair CurTax {
    get { return curTax_; }
    set {
      curTax_ = value;
    }
  }

}

public sealed partial class EndStallsMailContent : pb::IMessage<EndStallsMailContent>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "allgainmoney" field.</summary>
  public const int AllgainmoneyFieldNumber = 1;
  /// <summary>
  /// Here the map is field 1, so its entry tag is 10 (1 &lt;&lt; 3 | 2). The key and value tags 8
  /// and 16 are the same as in StallsInfo.
  /// </summary>
  private static readonly pbc::MapField<int, long>.Codec _map_allgainmoney_codec
      = new pbc::MapField<int, long>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForInt64(16), 10);
  private readonly pbc::MapField<int, long> allgainmoney_ = new pbc::MapField<int, long>();
  /// <summary>
  ///金币数量统计
  /// </summary>
  public pbc::MapField<int, long> Allgainmoney {
    // The map has the same int-to-long shape as StallsInfo.Allgainmoney, so the totals can be
    // copied entry by entry into the end-of-stall mail.
    get { return allgainmoney_; }
  }

  /// <summary>Field number for the "existTime" field.</summary>
  public const int ExistTimeFieldNumber = 2;
  /// <summary>
  /// ExistTime is a plain long duration, and its unit is whatever the sender uses.
  /// </summary>
  private long existTime_;
  /// <summary>
  ///此道具存在的时长
  /// </summary>
  public long ExistTime {
    get { return existTime_; }
    set {
      existTime_ = value;
    }
  }

}
#endregion
#region Messages

/// <summary>
///玩家摆摊信息请求
/// </summary>
public sealed partial class PlayerStallsInfoReq : pb::IMessage<PlayerStallsInfoReq>
    , pb::IBufferMessage
{
}

/// <summary>
///玩家摆摊消息响应
/// </summary>
public sealed partial class PlayerStallsInfoResp : pb::IMessage<PlayerStallsInfoResp>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "currentStallsID" field.</summary>
  public const int CurrentStallsIDFieldNumber = 1;
  /// <summary>
  /// CurrentStallsID is 0 both when no stall is open and when the field is missing.
  /// </summary>
  private long currentStallsID_;
  /// <summary>
  ///摊位ID
  /// </summary>
  public long CurrentStallsID {
    get { return currentStallsID_; }
    set {
      currentStallsID_ = value;
    }
  }

  /// <summary>Field number for the "info" field.</summary>
  public const int InfoFieldNumber = 2;
  /// <summary>
  /// Info may be null when the player has no stall.
  /// </summary>
  private global::Romsg.StallsInfo info_;
  /// <summary>
  ///摊位信息
  /// </summary>
  public global::Romsg.StallsInfo Info {
    get { return info_; }
    set {
      info_ = value;
    }
  }

  /// <summary>Field number for the "curTax" field.</summary>
  public const int CurTaxFieldNumber = 3;
  /// <summary>
  /// CurTax is carried both here and inside Info.CurTax. The two are separate fields, and nothing
  /// here keeps them in sync.
  /// </summary>
  private global::Romsg.LongLongPair curTax_;
  /// <summary>
  /// 当前所得交易税
  /// </summary>
  public global::Romsg.LongLongPair CurTax {
    get { return curTax_; }
    set {
      curTax_ = value;
    }
  }

}

/// <summary>
///玩家摆摊信息同步通知
/// 玩家上线(返回信息前)或摊位信息有变化时调用
/// </summary>
public sealed partial class PlayerStallsChangeNtf : pb::IMessage<PlayerStallsChangeNtf>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "lastAliveTime" field.</summary>
  public const int LastAliveTimeFieldNumber = 1;
  /// <summary>
  /// Per the type comment, this goes out when the player logs in, before the info response, and
  /// whenever the stall changes.
  /// </summary>
  private long lastAliveTime_;
  /// <summary>
  ///上一次存活时间戳
  /// </summary>
  public long LastAliveTime {
    get { return lastAliveTime_; }
    set {
      lastAliveTime_ = value;
    }
  }

  /// <summary>Field number for the "info" field.</summary>
  public const int InfoFieldNumber = 2;
  /// <summary>
  /// Info may be null, so receivers must check it before reading the stall.
  /// </summary>
  private global::Romsg.StallsInfo info_;
  /// <summary>
  ///摊位信息
  /// </summary>
  public global::Romsg.StallsInfo Info {
    get { return info_; }
    set {
      info_ = value;
    }
  }

}

/// <summary>
///摊位摆摊信息(买家可见)
/// </summary>
public sealed partial class StallsSyncToBuyerInfo : pb::IMessage<StallsSyncToBuyerInfo>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "baseinfo" field.</summary>
  public const int BaseinfoFieldNumber = 1;
  /// <summary>
  /// StallsSyncToBuyerInfo holds the buyer-side view. It has no Record, Allgainmoney, Maxgrid or
  /// tax fields, so sales data stays out of it.
  /// </summary>
  private global::Romsg.StallsBaseInfo baseinfo_;
  /// <summary>
  ///摊位基本信息
  /// </summary>
  public global::Romsg.StallsBaseInfo Baseinfo {
    get { return baseinfo_; }
    set {
      baseinfo_ = value;
    }
  }

  /// <summary>Field number for the "itembase" field.</summary>
  public const int ItembaseFieldNumber = 2;
  /// <summary>
  /// Tag 18 is field 2 length-delimited, the same layout as StallsInfo.Itembase.
  /// </summary>
  private static readonly pb::FieldCodec<global::Romsg.StallsItemInfo> _repeated_itembase_codec
      = pb::FieldCodec.ForMessage(18, global::Romsg.StallsItemInfo.Parser);
  private readonly pbc::RepeatedField<global::Romsg.StallsItemInfo> itembase_ = new pbc::RepeatedField<global::Romsg.StallsItemInfo>();
  /// <summary>
  ///摊位物品信息
  /// </summary>
  public pbc::RepeatedField<global::Romsg.StallsItemInfo> Itembase {
    get { return itembase_; }
  }

  /// <summary>Field number for the "timeout" field.</summary>
  public const int TimeoutFieldNumber = 3;
  /// <summary>
  /// As in StallsInfo, a Timeout of 0 means the stall never times out.
  /// </summary>
  private long timeout_;
  /// <summary>
  ///摊位超时时间(0-代表永不超时)
  /// </summary>
  public long Timeout {
    get { return timeout_; }
    set {
      timeout_ = value;
    }
  }

  /// <summary>Field number for the "pos" field.</summary>
  public const int PosFieldNumber = 4;
  private global::Romsg.Vec3 pos_;
  /// <summary>
  /// 坐标
  /// </summary>
  public global::Romsg.Vec3 Pos {
    get { return pos_; }
    set {
      pos_ = value;
    }
  }

  /// <summary>Field number for the "avatarinfo" field.</summary>
  public const int AvatarinfoFieldNumber = 5;
  /// <summary>
  /// Avatarinfo is null until it is set.
  /// </summary>
  private global::Romsg.PlayerAvatarInfo avatarinfo_;
  /// <summary>
  ///玩家摊主形象信息
  /// </summary>
  public global::Romsg.PlayerAvatarInfo Avatarinfo {
    get { return avatarinfo_; }
    set {
      avatarinfo_ = value;
    }
  }

  /// <summary>Field number for the "sceneEntryID" field.</summary>
  public const int SceneEntryIDFieldNumber = 6;
  private long sceneEntryID_;
  /// <summary>
  ///分线入口ID
  /// </summary>
  public long SceneEntryID {
    get { return sceneEntryID_; }
    set {
      sceneEntryID_ = value;
    }
  }

  /// <summary>Field number for the "sceneLineNum" field.</summary>
  public const int SceneLineNumFieldNumber = 7;
  /// <summary>
  /// SceneLineNum is an int here but a long in StallsBaseInfo, so copying from StallsBaseInfo
  /// narrows the value.
  /// </summary>
  private int sceneLineNum_;
  /// <summary>
  /// 线路号
  /// </summary>
  public int SceneLineNum {
    get { return sceneLineNum_; }
    set {
      sceneLineNum_ = value;
    }
  }

  /// <summary>Field number for the "bEnd" field.</summary>
  public const int BEndFieldNumber = 8;
  private bool bEnd_;
  /// <summary>
  ///结束摆摊
  /// </summary>
  public bool BEnd {
    get { return bEnd_; }
    set {
      bEnd_ = value;
    }
  }

}

/// <summary>
///玩家同步摆摊信息(买家)
/// </summary>
public sealed partial class PlayerStallsSyncBuyerStallsInfoReq : pb::IMessage<PlayerStallsSyncBuyerStallsInfoReq>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "StallsID" field.</summary>
  public const int StallsIDFieldNumber = 1;
  /// <summary>
  /// Field numbers run 1, 3, 4, 5 and skip 2. Any new field must not reuse 2 unless it is free in
  /// every peer's schema.
  /// </summary>
  private long stallsID_;
  /// <summary>
  /// 摊位ID
  /// </summary>
  public long StallsID {
    get { return stallsID_; }
    set {
      stallsID_ = value;
    }
  }

  /// <summary>Field number for the "SystemStallID" field.</summary>
  public const int SystemStallIDFieldNumber = 3;
  /// <summary>
  /// SystemStallID is 0 when it is unset.
  /// </summary>
  private long systemStallID_;
  /// <summary>
  /// 系统摊位
  /// </summary>
  public long SystemStallID {
    get { return systemStallID_; }
    set {
      systemStallID_ = value;
    }
  }

  /// <summary>Field number for the "sceneEntryID" field.</summary>
  public const int SceneEntryIDFieldNumber = 4;
  private long sceneEntryID_;
  /// <summary>
  ///场景分线入口ID
  /// </summary>
  public long SceneEntryID {
    get { return sceneEntryID_; }
    set {
      sceneEntryID_ = value;
    }
  }

  /// <summary>Field number for the "sceneLineNum" field.</summary>
  public const int SceneLineNumFieldNumber = 5;
  private int sceneLineNum_;
  /// <summary>
  /// 线路号
  /// </summary>
  public int SceneLineNum {
    get { return sceneLineNum_; }
    set {
      sceneLineNum_ = value;
    }
  }

}

/// <summary>
///玩家同步摆摊信息(买家)所得返回结果
/// </summary>
public sealed partial class PlayerStallsSyncBuyerStallsInfoResp : pb::IMessage<PlayerStallsSyncBuyerStallsInfoResp>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "result" field.</summary>
  public const int ResultFieldNumber = 1;
  /// <summary>
  /// A Result of 0 is also the unset default.
  /// </summary>
  private int result_;
  /// <summary>
  /// 响应码
  /// </summary>
  public int Result {
    get { return result_; }
    set {
      result_ = value;
    }
  }

  /// <summary>Field number for the "info" field.</summary>
  public const int InfoFieldNumber = 2;
  /// <summary>
  /// Info may be null, for example alongside a non-success Result.
  /// </summary>
  private global::Romsg.StallsSyncToBuyerInfo info_;
  /// <summary>
  ///摊位信息
  /// </summary>
  public global::Romsg.StallsSyncToBuyerInfo Info {
    get { return info_; }
    set {
      info_ = value;
    }
  }

}

/// <summary>
///玩家离开摊位信息通知
/// </summary>
public sealed partial class PlayerStallsBuyerLeaveStallsReq : pb::IMessage<PlayerStallsBuyerLeaveStallsReq>
    , pb::IBufferMessage
{
}

/// <summary>
///服务器摊位通知逻辑服离开摊位
/// </summary>
public sealed partial class ServerStallsBuyerLeaveStallsReq : pb::IMessage<ServerStallsBuyerLeaveStallsReq>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "StallsID" field.</summary>
  public const int StallsIDFieldNumber = 1;
  /// <summary>
  /// This message carries the buyer's RoleID explicitly, unlike PlayerStallsBuyerLeaveStallsReq,
  /// which has no fields.
  /// </summary>
  private long stallsID_;
  /// <summary>
  ///摊位ID
  /// </summary>
  public long StallsID {
    get { return stallsID_; }
    set {
      stallsID_ = value;
    }
  }

  /// <summary>Field number for the "RoleID" field.</summary>
  public const int RoleIDFieldNumber = 2;
  private long roleID_;
  /// <summary>
  ///买家ID
  /// </summary>
  public long RoleID {
    get { return roleID_; }
    set {
      roleID_ = value;
    }
  }

  /// <summary>Field number for the "SystemStallID" field.</summary>
  public const int SystemStallIDFieldNumber = 3;
  private long systemStallID_;
  /// <summary>
  /// 系统摊位
  /// </summary>
  public long SystemStallID {
    get { return systemStallID_; }
    set {
      systemStallID_ = value;
    }
  }

}

/// <summary>
///玩家摆摊信息同步通知(买家)
/// </summary>
public sealed partial class PlayerStallsSyncBuyerStallsInfoNtf : pb::IMessage<PlayerStallsSyncBuyerStallsInfoNtf>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "info" field.</summary>
  public const int InfoFieldNumber = 1;
  /// <summary>
  /// Info may be null.
  /// </summary>
  private global::Romsg.StallsSyncToBuyerInfo info_;
  /// <summary>
  ///摊位信息
  /// </summary>
  public global::Romsg.StallsSyncToBuyerInfo Info {
    get { return info_; }
    set {
      info_ = value;
    }
  }

}

/// <summary>
///db上存储的玩家摆摊信息
/// </summary>
public sealed partial class DBPlayerStallsInfo : pb::IMessage<DBPlayerStallsInfo>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "ro3Define_SaveVersion" field.</summary>
  public const int Ro3DefineSaveVersionFieldNumber = 9999;
  /// <summary>
  /// Field 9999 is outside the 1–15 one-byte tag range, so its tag takes two bytes on the wire.
  /// Readers pick the parse path from this value.
  /// </summary>
  private long ro3DefineSaveVersion_;
  /// <summary>
  ///最新数据结构版本号（根据此值决定如何解析本数据块）
  /// </summary>
  public long Ro3DefineSaveVersion {
    get { return ro3DefineSaveVersion_; }
    set {
      ro3DefineSaveVersion_ = value;
    }
  }

  /// <summary>Field number for the "ro3Define_DbTerm" field.</summary>
  public const int Ro3DefineDbTermFieldNumber = 10000;
  /// <summary>
  /// Field 10000 also needs a two-byte tag. Like every long here, 0 means unset.
  /// </summary>
  private long ro3DefineDbTerm_;
  /// <summary>
  ///跨天时效（根据此值决定如何跨天）
  /// </summary>
  public long Ro3DefineDbTerm {
    get { return ro3DefineDbTerm_; }
    set {
      ro3DefineDbTerm_ = value;
    }
  }

  /// <summary>Field number for the "lastAliveTime" field.</summary>
  public const int LastAliveTimeFieldNumber = 1;
  /// <summary>
  /// LastAliveTime is stored alongside the stall and mirrors PlayerStallsChangeNtf.LastAliveTime.
  /// </summary>
  private long lastAliveTime_;
  /// <summary>
  ///上一次存活时间戳
  /// </summary>
  public long LastAliveTime {
    get { return lastAliveTime_; }
    set {
      lastAliveTime_ = value;
    }
  }

  /// <summary>Field number for the "info" field.</summary>
  public const int InfoFieldNumber = 2;
  /// <summary>
  /// Info may be null when no stall is stored.
  /// </summary>
  private global::Romsg.StallsInfo info_;
  /// <summary>
  ///摊位信息
  /// </summary>
  public global::Romsg.StallsInfo Info {
    get { return info_; }
    set {
      info_ = value;
    }
  }

  /// <summary>Field number for the "weekMoney" field.</summary>
  public const int WeekMoneyFieldNumber = 10;
  /// <summary>
  /// WeekMoney is field 10, and 3–9 are unused in this message. New fields must avoid the numbers
  /// already used.
  /// </summary>
  private global::Romsg.LongLongPair weekMoney_;
  /// <summary>
  ///本周 金额
  /// </summary>
  public global::Romsg.LongLongPair WeekMoney {
    get { return weekMoney_; }
    set {
      weekMoney_ = value;
    }
  }

}

/// <summary>
///玩家摆摊请求
/// </summary>
public sealed partial class PlayerStartStallsReq : pb::IMessage<PlayerStartStallsReq>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "stallsTitle" field.</summary>
  public const int StallsTitleFieldNumber = 1;
  /// <summary>
  /// Null is refused, and an empty title is sent as "".
  /// </summary>
  private string stallsTitle_ = "";
  /// <summary>
  ///摊位名称
  /// </summary>
  public string StallsTitle {
    get { return stallsTitle_; }
    set {
      stallsTitle_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "itembase" field.</summary>
  public const int ItembaseFieldNumber = 2;
  /// <summary>
  /// Tag 18 is field 2 length-delimited. The element type is StallsPutItem, not StallsItemInfo.
  /// </summary>
  private static readonly pb::FieldCodec<global::Romsg.StallsPutItem> _repeated_itembase_codec
      = pb::FieldCodec.ForMessage(18, global::Romsg.StallsPutItem.Parser);
  /// <summary>
  /// The list is never null. An empty list opens a stall with no items as far as this message goes.
  /// </summary>
  private readonly pbc::RepeatedField<global::Romsg.StallsPutItem> itembase_ = new pbc::RepeatedField<global::Romsg.StallsPutItem>();
  /// <summary>
  /// 物料物品ID
  /// </summary>
  public pbc::RepeatedField<global::Romsg.StallsPutItem> Itembase {
    get { return itembase_; }
  }
}

/// <summary>
///玩家摆摊返回结果
/// </summary>
public sealed partial class PlayerStartStallsRsp : pb::IMessage<PlayerStartStallsRsp>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "result" field.</summary>
  public const int ResultFieldNumber = 1;
  /// <summary>
  /// A Result of 0 is the unset default.
  /// </summary>
  private int result_;
  /// <summary>
  /// 响应码
  /// </summary>
  public int Result {
    get { return result_; }
    set {
      result_ = value;
    }
  }

  /// <summary>Field number for the "info" field.</summary>
  public const int InfoFieldNumber = 2;
  /// <summary>
  /// Info may be null.
  /// </summary>
  private global::Romsg.StallsInfo info_;
  /// <summary>
  ///摊位信息
  /// </summary>
  public global::Romsg.StallsInfo Info {
    get { return info_; }
    set {
      info_ = value;
    }
  }
}

/// <summary>
///摆摊商品信息
/// </summary>
public sealed partial class StallsPutItem : pb::IMessage<StallsPutItem>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "itemid" field.</summary>
  public const int ItemidFieldNumber = 1;
  /// <summary>
  /// Itemid refers to an item the seller puts up. StallsItemID in other messages is a separate
  /// value.
  /// </summary>
  private long itemid_;
  /// <summary>
  ///物品ID
  /// </summary>
  public long Itemid {
    get { return itemid_; }
    set {
      itemid_ = value;
    }
  }

  /// <summary>Field number for the "itemnum" field.</summary>
  public const int ItemnumFieldNumber = 2;
  /// <summary>
  /// Itemnum is a long, but the Num fields in the buy and update requests are int.
  /// </summary>
  private long itemnum_;
  /// <summary>
  ///物品数量
  /// </summary>
  public long Itemnum {
    get { return itemnum_; }
    set {
      itemnum_ = value;
    }
  }

  /// <summary>Field number for the "price" field.</summary>
  public const int PriceFieldNumber = 3;
  /// <summary>
  /// Price is an int, so totals should be widened to long before multiplying.
  /// </summary>
  private int price_;
  /// <summary>
  /// 摆摊价格
  /// </summary>
  public int Price {
    get { return price_; }
    set {
      price_ = value;
    }
  }

  /// <summary>Field number for the "pricetype" field.</summary>
  public const int PricetypeFieldNumber = 4;
  private int pricetype_;
  /// <summary>
  ///摆摊价格类型
  /// </summary>
  public int Pricetype {
    get { return pricetype_; }
    set {
      pricetype_ = value;
    }
  }

}

/// <summary>
///玩家摆摊放置商品请求
/// </summary>
public sealed partial class PlayerStallsPutItemReq : pb::IMessage<PlayerStallsPutItemReq>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "putItem" field.</summary>
  public const int PutItemFieldNumber = 1;
  /// <summary>
  /// PutItem is null if it is not sent, and receivers must check it.
  /// </summary>
  private global::Romsg.StallsPutItem putItem_;
  public global::Romsg.StallsPutItem PutItem {
    get { return putItem_; }
    set {
      putItem_ = value;
    }
  }
}

/// <summary>
///玩家摆摊放置商品返回结果
/// </summary>
public sealed partial class PlayerStallsPutItemRsp : pb::IMessage<PlayerStallsPutItemRsp>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "result" field.</summary>
  public const int ResultFieldNumber = 1;
  private int result_;
  /// <summary>
  /// 响应码
  /// </summary>
  public int Result {
    get { return result_; }
    set {
      result_ = value;
    }
  }

  /// <summary>Field number for the "baseinfo" field.</summary>
  public const int BaseinfoFieldNumber = 2;
  /// <summary>
  /// Baseinfo may be null.
  /// </summary>
  private global::Romsg.StallsItemInfo baseinfo_;
  public global::Romsg.StallsItemInfo Baseinfo {
    get { return baseinfo_; }
    set {
      baseinfo_ = value;
    }
  }
}

/// <summary>
///玩家摆上一个摊位商品
/// </summary>
public sealed partial class PlayerStallsTopItemReq : pb::IMessage<PlayerStallsTopItemReq>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "stallItemID" field.</summary>
  public const int StallItemIDFieldNumber = 1;
  /// <summary>
  /// The field is named stallItemID, without the "s" that StallsItemID has elsewhere. The wire
  /// format only uses field number 1.
  /// </summary>
  private long stallItemID_;
  /// <summary>
  /// 摊位商品ID
  /// </summary>
  public long StallItemID {
    get { return stallItemID_; }
    set {
      stallItemID_ = value;
    }
  }
}

/// <summary>
///玩家摆上一个摊位商品
/// </summary>
public sealed partial class PlayerStallsTopItemRsp : pb::IMessage<PlayerStallsTopItemRsp>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "result" field.</summary>
  public const int ResultFieldNumber = 1;
  private int result_;
  /// <summary>
  /// 响应码
  /// </summary>
  public int Result {
    get { return result_; }
    set {
      result_ = value;
    }
  }

  /// <summary>Field number for the "info" field.</summary>
  public const int InfoFieldNumber = 2;
  /// <summary>
  /// Info may be null.
  /// </summary>
  private global::Romsg.StallsInfo info_;
  public global::Romsg.StallsInfo Info {
    get { return info_; }
    set {
      info_ = value;
    }
  }
}

/// <summary>
///玩家摆摊商品下架请求
/// </summary>
public sealed partial class PlayerStallsRemoveItemReq : pb::IMessage<PlayerStallsRemoveItemReq>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "stallsItemID" field.</summary>
  public const int StallsItemIDFieldNumber = 1;
  /// <summary>
  /// StallsItemID is 0 when it is unset.
  /// </summary>
  private long stallsItemID_;
  /// <summary>
  ///摆摊商品ID(配置ID)
  /// </summary>
  public long StallsItemID {
    get { return stallsItemID_; }
    set {
      stallsItemID_ = value;
    }
  }
}

/// <summary>
///玩家摆摊商品下架返回结果
/// </summary>
public sealed partial class PlayerStallsRemoveItemRsp : pb::IMessage<PlayerStallsRemoveItemRsp>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "result" field.</summary>
  public const int ResultFieldNumber = 1;
  private int result_;
  /// <summary>
  /// 响应码
  /// </summary>
  public int Result {
    get { return result_; }
    set {
      result_ = value;
    }
  }
}

/// <summary>
///玩家更新摊位物品价格
/// </summary>
public sealed partial class PlayerStallsUpdateItemPriceReq : pb::IMessage<PlayerStallsUpdateItemPriceReq>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "stallsItemID" field.</summary>
  public const int StallsItemIDFieldNumber = 1;
  private long stallsItemID_;
  /// <summary>
  ///摆摊商品ID(配置ID)
  /// </summary>
  public long StallsItemID {
    get { return stallsItemID_; }
    set {
      stallsItemID_ = value;
    }
  }

  /// <summary>Field number for the "bAdd" field.</summary>
  public const int BAddFieldNumber = 2;
  /// <summary>
  /// BAdd is false by default, so an unset flag and an explicit false look the same.
  /// </summary>
  private bool bAdd_;
  /// <summary>
  ///是否增量
  /// </summary>
  public bool BAdd {
    get { return bAdd_; }
    set {
      bAdd_ = value;
    }
  }

  /// <summary>Field number for the "num" field.</summary>
  public const int NumFieldNumber = 3;
  /// <summary>
  /// Num is an int while StallsPutItem.Itemnum is a long.
  /// </summary>
  private int num_;
  /// <summary>
  ///物品数量
  /// </summary>
  public int Num {
    get { return num_; }
    set {
      num_ = value;
    }
  }

  /// <summary>Field number for the "price" field.</summary>
  public const int PriceFieldNumber = 4;
  /// <summary>
  /// Price is the unit price.
  /// </summary>
  private int price_;
  /// <summary>
  ///物品单价
  /// </summary>
  public int Price {
    get { return price_; }
    set {
      price_ = value;
    }
  }
}

/// <summary>
///玩家更新摊位物品价格返回结果
/// </summary>
public sealed partial class PlayerStallsUpdateItemPriceItemRsp : pb::IMessage<PlayerStallsUpdateItemPriceItemRsp>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "result" field.</summary>
  public const int ResultFieldNumber = 1;
  private int result_;
  /// <summary>
  /// 响应码
  /// </summary>
  public int Result {
    get { return result_; }
    set {
      result_ = value;
    }
  }
}

/// <summary>
///玩家摆摊购买物品请求
/// </summary>
public sealed partial class PlayerStallsBuyItemReq : pb::IMessage<PlayerStallsBuyItemReq>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "stallsID" field.</summary>
  public const int StallsIDFieldNumber = 1;
  /// <summary>
  /// StallsID and SystemStallID are separate fields here, and either may be 0 when unset.
  /// </summary>
  private long stallsID_;
  /// <summary>
  /// 摊位ID
  /// </summary>
  public long StallsID {
    get { return stallsID_; }
    set {
      stallsID_ = value;
    }
  }

  /// <summary>Field number for the "stallsItemID" field.</summary>
  public const int StallsItemIDFieldNumber = 2;
  private long stallsItemID_;
  /// <summary>
  ///摆摊商品配置ID
  /// </summary>
  public long StallsItemID {
    get { return stallsItemID_; }
    set {
      stallsItemID_ = value;
    }
  }

  /// <summary>Field number for the "num" field.</summary>
  public const int NumFieldNumber = 3;
  /// <summary>
  /// Num multiplied by Price overflows int once the product passes Int32.MaxValue, so compute the
  /// total in long.
  /// </summary>
  private int num_;
  /// <summary>
  ///购买数量
  /// </summary>
  public int Num {
    get { return num_; }
    set {
      num_ = value;
    }
  }

  /// <summary>Field number for the "price" field.</summary>
  public const int PriceFieldNumber = 4;
  /// <summary>
  /// Per its own comment, the price is sent alongside the purchase.
  /// </summary>
  private int price_;
  /// <summary>
  ///购买单价(目前摆摊上架物品没有实现修改价格)
  /// </summary>
  public int Price {
    get { return price_; }
    set {
      price_ = value;
    }
  }

  /// <summary>Field number for the "SystemStallID" field.</summary>
  public const int SystemStallIDFieldNumber = 5;
  /// <summary>
  /// SystemStallID is 0 when it is unset.
  /// </summary>
  private long systemStallID_;
  /// <summary>
  /// 系统摊位
  /// </summary>
  public long SystemStallID {
    get { return systemStallID_; }
    set {
      systemStallID_ = value;
    }
  }

}

/// <summary>
///玩家摆摊购买物品返回结果
/// </summary>
public sealed partial class PlayerStallsBuyItemResp : pb::IMessage<PlayerStallsBuyItemResp>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "result" field.</summary>
  public const int ResultFieldNumber = 1;
  private int result_;
  /// <summary>
  /// 响应码
  /// </summary>
  public int Result {
    get { return result_; }
    set {
      result_ = value;
    }
  }

}

/// <summary>
///更新摊位名称请求
/// </summary>
public sealed partial class PlayerUpdateStallsNameReq : pb::IMessage<PlayerUpdateStallsNameReq>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "stallsTitle" field.</summary>
  public const int StallsTitleFieldNumber = 1;
  /// <summary>
  /// Null is refused here.
  /// </summary>
  private string stallsTitle_ = "";
  /// <summary>
  ///摊位名称
  /// </summary>
  public string StallsTitle {
    get { return stallsTitle_; }
    set {
      stallsTitle_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

}

/// <summary>
///更新摊位名称返回结果
/// </summary>
public sealed partial class PlayerUpdateStallsNameResp : pb::IMessage<PlayerUpdateStallsNameResp>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "result" field.</summary>
  public const int ResultFieldNumber = 1;
  private int result_;
  /// <summary>
  /// 响应码
  /// </summary>
  public int Result {
    get { return result_; }
    set {
      result_ = value;
    }
  }

  /// <summary>Field number for the "stallsTitle" field.</summary>
  public const int StallsTitleFieldNumber = 2;
  /// <summary>
  /// The new title is echoed back. "" is the unset default.
  /// </summary>
  private string stallsTitle_ = "";
  /// <summary>
  /// 摊位名称
  /// </summary>
  public string StallsTitle {
    get { return stallsTitle_; }
    set {
      stallsTitle_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

}

/// <summary>
///更新摊位名称请求
/// </summary>
public sealed partial class ServerUpdateStallsNameReq : pb::IMessage<ServerUpdateStallsNameReq>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "stallsID" field.</summary>
  public const int StallsIDFieldNumber = 1;
  /// <summary>
  /// The server-side request adds StallsID to the title, which the player request does not carry.
  /// </summary>
  private long stallsID_;
  /// <summary>
  ///摊位ID
  /// </summary>
  public long StallsID {
    get { return stallsID_; }
    set {
      stallsID_ = value;
    }
  }

  /// <summary>Field number for the "stallsTitle" field.</summary>
  public const int StallsTitleFieldNumber = 2;
  /// <summary>
  /// Null is refused here.
  /// </summary>
  private string stallsTitle_ = "";
  /// <summary>
  ///摊位名称
  /// </summary>
  public string StallsTitle {
    get { return stallsTitle_; }
    set {
      stallsTitle_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

}

/// <summary>
///更新摊位名称返回结果
/// </summary>
public sealed partial class ServerUpdateStallsNameResp : pb::IMessage<ServerUpdateStallsNameResp>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "result" field.</summary>
  public const int ResultFieldNumber = 1;
  private int result_;
  /// <summary>
  /// 响应码
  /// </summary>
  public int Result {
    get { return result_; }
    set {
      result_ = value;
    }
  }

  /// <summary>Field number for the "stallsID" field.</summary>
  public const int StallsIDFieldNumber = 2;
  /// <summary>
  /// StallsID is echoed back.
  /// </summary>
  private long stallsID_;
  /// <summary>
  ///摊位ID
  /// </summary>
  public long StallsID {
    get { return stallsID_; }
    set {
      stallsID_ = value;
    }
  }

  /// <summary>Field number for the "stallsTitle" field.</summary>
  public const int StallsTitleFieldNumber = 3;
  /// <summary>
  /// Null is refused here.
  /// </summary>
  private string stallsTitle_ = "";
  /// <summary>
  ///摊位名称
  /// </summary>
  public string StallsTitle {
    get { return stallsTitle_; }
    set {
      stallsTitle_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

}

/// <summary>
///玩家结束摆摊
/// </summary>
public sealed partial class PlayerStallsEndReq : pb::IMessage<PlayerStallsEndReq>
    , pb::IBufferMessage
{
}

/// <summary>
///玩家结束摆摊确认
/// </summary>
public sealed partial class PlayerStallsEndResp : pb::IMessage<PlayerStallsEndResp>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "result" field.</summary>
  public const int ResultFieldNumber = 1;
  /// <summary>
  /// A Result of 0 is the unset default.
  /// </summary>
  private int result_;
  /// <summary>
  /// 响应码
  /// </summary>
  public int Result {
    get { return result_; }
    set {
      result_ = value;
    }
  }
}

/// <summary>
///更新摊主形象通知
/// </summary>
public sealed partial class StallsSyncPlayerAvatarInfo : pb::IMessage<StallsSyncPlayerAvatarInfo>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "stallsID" field.</summary>
  public const int StallsIDFieldNumber = 1;
  private long stallsID_;
  /// <summary>
  ///玩家摆摊ID
  /// </summary>
  public long StallsID {
    get { return stallsID_; }
    set {
      stallsID_ = value;
    }
  }

  /// <summary>Field number for the "sceneID" field.</summary>
  public const int SceneIDFieldNumber = 2;
  /// <summary>
  /// SceneID is a long, consistent with StallsBaseInfo.SceneID.
  /// </summary>
  private long sceneID_;
  /// <summary>
  ///场景ID
  /// </summary>
  public long SceneID {
    get { return sceneID_; }
    set {
      sceneID_ = value;
    }
  }

  /// <summary>Field number for the "avatarinfo" field.</summary>
  public const int AvatarinfoFieldNumber = 3;
  /// <summary>
  /// Avatarinfo may be null.
  /// </summary>
  private global::Romsg.PlayerAvatarInfo avatarinfo_;
  /// <summary>
  ///玩家形象信息
  /// </summary>
  public global::Romsg.PlayerAvatarInfo Avatarinfo {
    get { return avatarinfo_; }
    set {
      avatarinfo_ = value;
    }
  }

}

public sealed partial class ServerStallsEndReq : pb::IMessage<ServerStallsEndReq>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "stallsID" field.</summary>
  public const int StallsIDFieldNumber = 1;
  /// <summary>
  /// StallsID is 0 when it is unset.
  /// </summary>
  private long stallsID_;
  /// <summary>
  ///玩家摆摊ID
  /// </summary>
  public long StallsID {
    get { return stallsID_; }
    set {
      stallsID_ = value;
    }
  }
}

public sealed partial class ServerStallsEndResp : pb::IMessage<ServerStallsEndResp>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "result" field.</summary>
  public const int ResultFieldNumber = 1;
  /// <summary>
  /// A Result of 0 is the unset default.
  /// </summary>
  private int result_;
  /// <summary>
  ///响应码
  /// </summary>
  public int Result {
    get { return result_; }
    set {
      result_ = value;
    }
  }
}

/// <summary>
///玩家结束摆摊(服务器地图 => 逻辑服)
/// </summary>
public sealed partial class EndStallsInfoNtf : pb::IMessage<EndStallsInfoNtf>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "info" field.</summary>
  public const int InfoFieldNumber = 1;
  /// <summary>
  /// Info may be null. Per the type comment, this message goes from the map server to the logic
  /// server.
  /// </summary>
  private global::Romsg.StallsInfo info_;
  /// <summary>
  ///摊位信息
  /// </summary>
  public global::Romsg.StallsInfo Info {
    get { return info_; }
    set {
      info_ = value;
    }
  }
}

/// <summary>
///玩家查询商品成交价
/// </summary>
public sealed partial class PlayerStallsQueryItemPriceReq : pb::IMessage<PlayerStallsQueryItemPriceReq>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "itemID" field.</summary>
  public const int ItemIDFieldNumber = 1;
  /// <summary>
  /// The tag 10 is field 1 wire type 2. Proto3 packs repeated int64 by default, and the parser
  /// accepts both packed and unpacked input.
  /// </summary>
  private static readonly pb::FieldCodec<long> _repeated_itemID_codec
      = pb::FieldCodec.ForInt64(10);
  /// <summary>
  /// The list is never null, and an empty list queries no items.
  /// </summary>
  private readonly pbc::RepeatedField<long> itemID_ = new pbc::RepeatedField<long>();
  /// <summary>
  /// 商品ID
  /// </summary>
  public pbc::RepeatedField<long> ItemID {
    get { return itemID_; }
  }
}

public sealed partial class StallItemPrice : pb::IMessage<StallItemPrice>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "minPercent" field.</summary>
  public const int MinPercentFieldNumber = 1;
  /// <summary>
  /// Both bounds are plain ints with no check here that MinPercent &lt;= MaxPercent. For example,
  /// 80 and 120 mean 80% to 120% only if the reader scales them by 100.
  /// </summary>
  private int minPercent_;
  /// <summary>
  /// 最小成交价百分比
  /// </summary>
  public int MinPercent {
    get { return minPercent_; }
    set {
      minPercent_ = value;
    }
  }

  /// <summary>Field number for the "maxPercent" field.</summary>
  public const int MaxPercentFieldNumber = 2;
  private int maxPercent_;
  /// <summary>
  /// 最大成交价百分比
  /// </summary>
  public int MaxPercent {
    get { return maxPercent_; }
    set {
      maxPercent_ = value;
    }
  }

}

/// <summary>
///玩家查询成交价返回结果
/// </summary>
public sealed partial class PlayerStallsQueryItemPriceResp : pb::IMessage<PlayerStallsQueryItemPriceResp>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "result" field.</summary>
  public const int ResultFieldNumber = 1;
  private int result_;
  /// <summary>
  /// 响应码
  /// </summary>
  public int Result {
    get { return result_; }
    set {
      result_ = value;
    }
  }

  /// <summary>Field number for the "itemPrice" field.</summary>
  public const int ItemPriceFieldNumber = 2;
  /// <summary>
  /// The entry tag 18 is field 2 length-delimited. Inside each entry, key tag 8 is an int64 and
  /// value tag 18 is a StallItemPrice message.
  /// </summary>
  private static readonly pbc::MapField<long, StallItemPrice>.Codec _map_itemPrice_codec
      = new pbc::MapField<long, StallItemPrice>.Codec(pb::FieldCodec.ForInt64(8), pb::FieldCodec.ForMessage(18, global::Romsg.StallItemPrice.Parser), 18);
  /// <summary>
  /// There is one entry per item ID. On parse, a later duplicate ID replaces the earlier one.
  /// </summary>
  private readonly pbc::MapField<long, StallItemPrice> itemPrice_ = new pbc::MapField<long, StallItemPrice>();
  /// <summary>
  /// 商品ID
  /// </summary>
  public pbc::MapField<long, StallItemPrice> ItemPrice {
    get { return itemPrice_; }
  }

}

/// <summary>
///玩家摆摊分享检测
/// </summary>
public sealed partial class PlayerStallsShareCheckReq : pb::IMessage<PlayerStallsShareCheckReq>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "shareData" field.</summary>
  public const int ShareDataFieldNumber = 1;
  /// <summary>
  /// Null is refused. ShareData is carried as an opaque string.
  /// </summary>
  private string shareData_ = "";
  /// <summary>
  /// 分享数据
  /// </summary>
  public string ShareData {
    get { return shareData_; }
    set {
      shareData_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

}

/// <summary>
///玩家摆摊分享返回结果
/// </summary>
public sealed partial class PlayerStallsShareCheckResp : pb::IMessage<PlayerStallsShareCheckResp>
    , pb::IBufferMessage
{

  /// <summary>Field number for the "result" field.</summary>
  public const int ResultFieldNumber = 1;
  /// <summary>
  /// A Result of 0 is the unset default.
  /// </summary>
  private int result_;
  /// <summary>
  /// 响应码
  /// </summary>
  public int Result {
    get { return result_; }
    set {
      result_ = value;
    }
  }

}

#endregion

}

#endregion Designer generated code
