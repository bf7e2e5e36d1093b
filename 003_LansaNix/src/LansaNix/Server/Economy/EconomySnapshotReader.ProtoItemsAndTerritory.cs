/*
 * Part of the snapshot reader's private State class. It checks protobuf payloads field by field
 * against their descriptors, and walks JSON and SQL state for mailboxes, inventory rows, activity
 * runtime and territory/escort systems. Each held asset is reported through Entry, Currency or
 * Resource with an owner, a compartment, a path-like key and, where given, a fingerprint or epoch
 * tag. Bad shapes either throw or are recorded through Issue. The fields _mailDeliveryKeys and
 * _activeWarsEpochs carry state across calls, and ReadTerritory reads active wars before their
 * archives so the duplicate check below can see them.
 */
using System.Text.Json;

namespace LansaNix.Server.Economy;
public static partial class EconomySnapshotReader
{
 private sealed partial class State
 {
  /// <summary>
  /// Walks the buffer tag by tag. Every field must exist in the descriptor, and its wire type must
  /// match the field type. Nested messages recurse with depth+1. At the root the whole buffer is
  /// then parsed by the descriptor's own parser.
  /// </summary>
  private static void ValidateProto(ReadOnlySpan<byte> bytes, Google.Protobuf.Reflection.MessageDescriptor descriptor, int depth = 0)
  {
   // The root is depth 0, so nested messages are accepted down to 32 levels below it.
   if (depth > 32) throw new FormatException("Protobuf nesting exceeds decoder bound.");
   int pos = 0;
   while (pos < bytes.Length)
   {
    ulong wire;
    // The field number is the tag varint shifted right by 3. Zero is rejected, and so is anything
    // above int.MaxValue, which keeps the (int) casts below exact.
    if (!Varint(bytes, ref pos, out wire) || wire >> 3 == 0 || wire >> 3 > int.MaxValue) throw new FormatException("Invalid protobuf tag.");
    var field = descriptor.Fields.InFieldNumberOrder().FirstOrDefault(f => f.FieldNumber == (int)(wire >> 3));
    // Unknown fields get their own exception type instead of being skipped, so unclassified
    // persisted data is never silently passed over.
    if (field is null) throw new UnknownPersistedFieldException($"Unknown protobuf field {wire >> 3} in {descriptor.FullName}.");
    // These are the protobuf wire types: 0 varint, 1 fixed 64-bit, 2 length-delimited, 5 fixed
    // 32-bit. Any other field type falls back to 0.
    int actual = (int)(wire & 7), expected = field.FieldType switch
    {
     Google.Protobuf.Reflection.FieldType.Int64 or Google.Protobuf.Reflection.FieldType.UInt64 or Google.Protobuf.Reflection.FieldType.SInt64 or Google.Protobuf.Reflection.FieldType.Bool or
     Google.Protobuf.Reflection.FieldType.Int32 or Google.Protobuf.Reflection.FieldType.UInt32 or Google.Protobuf.Reflection.FieldType.SInt32 or Google.Protobuf.Reflection.FieldType.Enum => 0,
     Google.Protobuf.Reflection.FieldType.Fixed64 or Google.Protobuf.Reflection.FieldType.SFixed64 or Google.Protobuf.Reflection.FieldType.Double => 1,
     Google.Protobuf.Reflection.FieldType.String or Google.Protobuf.Reflection.FieldType.Bytes or Google.Protobuf.Reflection.FieldType.Message => 2,
     Google.Protobuf.Reflection.FieldType.Fixed32 or Google.Protobuf.Reflection.FieldType.SFixed32 or Google.Protobuf.Reflection.FieldType.Float => 5,
     _ => 0
    };
    // Packed repeated scalars arrive as wire type 2. For example, a packed repeated int32 field 4
    // has tag 0x22, giving actual 2 and expected 0, and it is allowed only because the field is
    // repeated.
    if (actual != expected && !(actual == 2 && field.IsRepeated && expected != 2)) throw new FormatException($"Wrong protobuf wire type for {descriptor.FullName}.{field.Name}.");
    switch (actual)
    {
     // Each varint value is also checked against the field's enum values when the field is an
     // enum.
     case 0: if (!Varint(bytes, ref pos, out var value)) throw new FormatException("Truncated protobuf varint."); ValidateEnum(field, value); break;
     case 1: if (bytes.Length - pos < 8) throw new FormatException("Truncated protobuf fixed64."); pos += 8; break;
     // The length is compared with the remaining bytes before the cast to int, so the slice and
     // the pos advance stay in range. String and bytes payloads are only skipped here.
     case 2: if (!Varint(bytes, ref pos, out var len) || len > (ulong)(bytes.Length - pos)) throw new FormatException("Truncated protobuf payload."); if (field.FieldType == Google.Protobuf.Reflection.FieldType.Message) ValidateProto(bytes.Slice(pos,(int)len),field.MessageType,depth+1); else if(expected!=2)ValidatePacked(bytes.Slice(pos,(int)len),field,expected); pos += (int)len; break;
     case 5: if (bytes.Length - pos < 4) throw new FormatException("Truncated protobuf fixed32."); pos += 4; break;
     // Group wire types 3 and 4 are rejected, as are the undefined values 6 and 7.
     default: throw new FormatException("Unsupported protobuf group wire type.");
    }
   }
   // The full parse runs only at the root, because it already covers every nested slice. Parser
   // errors are rethrown as FormatException.
   if (depth == 0) { try { descriptor.Parser.ParseFrom(bytes.ToArray()); } catch (Google.Protobuf.InvalidProtocolBufferException ex) { throw new FormatException("Malformed protobuf payload.",ex); } }
  }
  /// <summary>
  /// Only enum fields are checked. Varints of any other field type pass unchanged.
  /// </summary>
  private static void ValidateEnum(Google.Protobuf.Reflection.FieldDescriptor field, ulong number) { if(field.FieldType==Google.Protobuf.Reflection.FieldType.Enum&&!field.EnumType.Values.Any(v=>v.Number==(int)number))throw new UnknownPersistedFieldException($"Unknown protobuf enum value {number} in {field.ContainingType.FullName}.{field.Name}."); }
  /// <summary>
  /// Fixed-width packed data is only checked to be a whole multiple of 8 or 4 bytes. Varint packed
  /// data is decoded value by value so that enum members can be checked.
  /// </summary>
  private static void ValidatePacked(ReadOnlySpan<byte> bytes, Google.Protobuf.Reflection.FieldDescriptor field, int expected)
  {
   if (expected == 1 || expected == 5)
   {
    int width = expected == 1 ? 8 : 4;
    if (bytes.Length % width != 0)
     throw new FormatException("Truncated packed protobuf fixed-width value.");
    return;
   }
   int pos = 0;
   while (pos < bytes.Length)
   {
    ulong value;
    if (!Varint(bytes, ref pos, out value))
     throw new FormatException("Truncated packed protobuf varint.");
    ValidateEnum(field, value);
   }
  }
  /// <summary>
  /// Decodes a little-endian base-128 varint and advances pos past the bytes it reads. For example,
  /// bytes 0x96 0x01 give 0x16 | (1 &lt;&lt; 7) = 150, and pos moves by 2.
  /// </summary>
  private static bool Varint(ReadOnlySpan<byte> bytes, ref int pos, out ulong value)
  {
   value = 0;
   for (int shift = 0; shift < 10 && pos < bytes.Length; shift++)
   {
    byte b = bytes[pos++];
    // Nine earlier bytes supply 63 bits, so a tenth byte may only add bit 63. Any value above 1
    // would overflow ulong.
    if (shift == 9 && b > 1)
     return false;
    value |= (ulong)(b & 0x7f) << (7 * shift);
    if ((b & 0x80) == 0)
     return true;
   }
   // It returns false when the input ends before a byte with a clear high bit, or after ten bytes.
   return false;
  }
  /// <summary>
  /// Passes each level's expected property names to Fields. The only cross-field rule is that a
  /// positive PendingMonsterAward without a positive PendingMonsterId is reported as corruption.
  /// </summary>
  private void ClassifyActivityRuntime(JsonElement value,string key)
  {
   Fields(value,"PassProgress MonthCards AdventureFragmentAsks EveSettledCycleStart AdventureTreasure PassPlay Purchases");
   JsonElement purchases, swing;
   if(Try(value,"Purchases",out purchases)) foreach(JsonProperty purchase in Properties(purchases)) Fields(purchase.Value,"Total Day DayCount");
   if(!Try(value,"AdventureTreasure",out swing))return;
   Fields(swing,"PointId GroupId ItemId EventId Began PendingMonsterUid PendingMonsterAward PendingMonsterId");
   if(Long(swing,"PendingMonsterAward",0)> 0 && Long(swing,"PendingMonsterId",0)<=0)Issue(EconomyIssueKind.Corruption,key+"/AdventureTreasure","Pending monster award has no monster identity.");
  }
  private void ReadMailbox(JsonElement box,long role,string key)
  {
   Fields(box,"NextId Letters");
   JsonElement letters;
   // A mailbox without Letters throws, while every other optional section here is simply skipped.
   if (!Try(box,"Letters",out letters)) throw new JsonException("Mailbox Letters are absent.");
   int n=0;
   foreach (JsonElement l in Elements(letters))
   {
    Fields(l,"Id Category CreatedTime RemoveTime Title Content Abstract Sender SenderId TemplateId ImportantType DeliveryKey SourceKey ContentParams Read Claimed Attachments Items Currency");
    // The default "index-"+n++ is evaluated for every letter, so n is the letter's position. Ids
    // and delivery keys are recorded per role even for claimed letters.
    string id=String(l,"Id","index-"+n++),k=key+"/"+id;_mailDeliveryKeys.Add($"{role}/{id}");
    string deliveryKey=String(l,"DeliveryKey",String(l,"SourceKey",""));if(deliveryKey.Length>0)_mailDeliveryKeys.Add($"{role}/{deliveryKey}");
    // Claimed letters add keys but no assets. Only unclaimed attachments, items and currency count
    // as Mail holdings of the role.
    if(Bool(l,"Claimed",false))continue;
    var owner=Role(role,key);
    JsonElement atts,items,money;
    if(Try(l,"Attachments",out atts))
    {
     int i=0;foreach(JsonElement a in Elements(atts)){Fields(a,"Entry Count Bind");Entry(Long(a,"Entry",0),Long(a,"Count",0),owner,EconomyCompartment.Mail,k+"/attachment-"+i++,GrantFingerprint(Long(a,"Bind",0)));}
    }
    if(Try(l,"Items",out items))
    {
     int i=0;foreach(JsonElement it in Elements(items))Item(it,owner,EconomyCompartment.Mail,k+"/item-"+i++);
    }
    // Currency property names are currency ids written as invariant-culture integers. For example,
    // a property named "7" with value 50 records 50 of currency 7 under key .../currency-7.
    if(Try(l,"Currency",out money))
     foreach(JsonProperty p in Properties(money))Currency(long.Parse(p.Name,System.Globalization.CultureInfo.InvariantCulture),p.Value.GetInt64(),owner,EconomyCompartment.Mail,k+"/currency-"+p.Name);
   }
  }
  /// <summary>
  /// Skips the table when it is absent or lacks any of the 13 columns. Rows are limited to
  /// RoleScope and sorted by guid, and each row runs under Guard with its own row key.
  /// </summary>
  internal void ReadItems() { if(!Has("item")||!new[]{"guid","role_id","entry","stack","pack","sort","grid","attrs","enchantments","str_attrs","bind_type","bind_expire","is_locked"}.All(Columns("item").ContainsKey))return;using var c=ScopeIds(Command("SELECT guid,role_id,entry,stack,pack,sort,grid,attrs,enchantments,str_attrs,bind_type,bind_expire,is_locked FROM item"+ScopeFilter(RoleScope,"role_id")+" ORDER BY guid"),RoleScope);using var r=c.ExecuteReader();long n=0;while(r.Read())Guard("item/row/"+n++,()=>Item(r.GetInt64(0),r.GetInt64(1),r.GetInt64(2),r.GetInt64(3),(int)r.GetInt64(4),(int)r.GetInt64(5),(int)r.GetInt64(6),r.IsDBNull(7)?null:SqlText(r,7),r.IsDBNull(8)?null:SqlText(r,8),r.IsDBNull(9)?null:SqlText(r,9),r.GetInt64(10),r.GetInt64(11),r.GetInt64(12)));}
  /// <summary>
  /// One item row: the stack is held by its role in the inventory, and the metadata columns
  /// fingerprint it the way Fingerprint does an item object, so a NULL column reads as {}.
  /// </summary>
  private void Item(long guid,long role,long entry,long stack,long pack,long sort,long grid,string? attrs,string? enchantments,string? strAttrs,long bindType,long bindExpire,long locked)
  {
   // A NULL column becomes "{}", and any non-object JSON throws. Present values go through Canon,
   // so the fingerprint is built from Canon's output.
   string Extra(string? value){if(value is null)return "{}";using var document=Json(value);if(document.RootElement.ValueKind!=JsonValueKind.Object)throw new JsonException("Invalid item attrs.");return Canon(document.RootElement);}
   // Only 0 and 1 are accepted for locked. The grid value is not range-checked here.
   if(guid<=0||role<=0||pack<0||sort<0||bindType<0||bindExpire<0||locked is not (0 or 1))throw new FormatException("Invalid inventory identity/location or binding.");
   // For example, guid 42 in pack 1, grid 3, sort 0 gives "item/42/pack-1/grid-3/sort-0".
   var key=$"item/{guid}/pack-{pack}/grid-{grid}/sort-{sort}";
   // Every metadata column goes into the hashed fingerprint, so two stacks with any differing
   // attribute or binding hash differently.
   Entry(entry,stack,Role(role,key),EconomyCompartment.Inventory,key,Hash($"Attrs={Extra(attrs)}|StringAttrs={Extra(strAttrs)}|Enchantments={Extra(enchantments)}|BindType={bindType}|BindExpire={bindExpire}|IsLocked={locked}"),"",Id(guid));
  }
  private void CheckAllColumns()
  {
   foreach(string table in _tables)
   {
    // A table missing from KnownColumns is flagged once. For a known table, each column missing
    // from its space-separated list is flagged.
    if(!KnownColumns.TryGetValue(table,out string?known))Issue(EconomyIssueKind.UnknownSchema,"schema/"+table,"Unclassified persisted table.");
    else foreach(string column in Columns(table).Keys)if(!known.Split(' ').ToHashSet(StringComparer.Ordinal).Contains(column))Issue(EconomyIssueKind.UnknownSchema,"schema/"+table+"."+column,"Unclassified persisted column; it may hold a new asset or obligation.");
   }
  }
  private void ReadTerritoryRole(JsonElement state,long role,string key)
  {
   Fields(state,"Epoch Seasons Camp LastCampChange Honor Valor Fatigue FatigueKills LastFatigue Donated Donations WorldLandClaims Pending Paid Glory GlorySeasons");
   JsonElement g, rows, pending, paid;if (Try(state, "Glory", out g))Fields(g, "Epoch Points Rank Claimed Day DayGain Counts");
   if (Try(state,"GlorySeasons",out rows))foreach(JsonProperty s in Properties(rows))Fields(s.Value,"Epoch Points Rank Claimed Day DayGain Counts");
   // Pending grants are keyed "epoch:round:zone:x" with 4 parts, or with a "world-land" prefix and
   // 6 parts. The numeric parts must be positive and written without sign or spaces.
   if(!Try(state,"Pending",out pending))return;foreach(JsonProperty item in Properties(pending)){string pk=key+"/pending/"+item.Name;
    string[] parts=item.Name.Split(':');bool most=parts.Length==6&&parts[0]=="world-land";if(!(parts.Length==4||most)||parts.Skip(most?1:0).Any(p=>!long.TryParse(p,System.Globalization.NumberStyles.None,System.Globalization.CultureInfo.InvariantCulture,out long v)|| !(v>0)))
    {Issue(EconomyIssueKind.Coverage,pk,"Unparseable territory pending source epoch/round/zone.");continue;}string source=parts[most?1:0]+":"+parts[most?2:1];if(Try(state,"Paid",out paid)&&Elements(paid).Any(x=>x.GetString()==item.Name))Issue(EconomyIssueKind.Corruption,pk,"Territory grant is both pending and marked paid.");
    int n=0;foreach(JsonElement a in Elements(item.Value)){Fields(a,"Entry Count Bind");Entry(Long(a,"Entry",0),Long(a,"Count",0),Role(role,pk),EconomyCompartment.TerritoryPending,pk+"/"+n++,GrantFingerprint(Long(a,"Bind",0)),source);}}
  }
  internal void ReadTerritory() {
   // Active war state is decoded first with archived=false, so its epochs are in _activeWarsEpochs
   // before the season archives are checked against them.
   ScanJsonEvidence("territory_wars","id","state",(key,state)=>DecodeWarsWorld(state,key,false));
   if(Has("territory_wars_seasons")&&new[]{"epoch","state"}.All(Columns("territory_wars_seasons").ContainsKey))
   {
    using var c=Command("SELECT epoch,state FROM territory_wars_seasons ORDER BY epoch");using var r=c.ExecuteReader();long n=0;
    while(r.Read())Guard("territory_wars_seasons/row/"+n++,()=>{string epoch=SqlText(r,0),key="territory_wars_seasons/"+epoch;byte[] raw=SqlBlob(r,1);Measure("territory_wars_seasons",raw.Length,true);Guard(key,()=>{using var doc=Json(raw);if(String(doc.RootElement,"Epoch","")!=epoch)throw new FormatException("Territory archive epoch mismatch.");DecodeWarsWorld(doc.RootElement,key,true);});});
   }
   ScanJsonEvidence("territory_escort","id","state",DecodeEscort);
  }
  private void DecodeWarsWorld(JsonElement state,string key,bool archived)
  {
   Fields(state,"Epoch LastStage Owners Rounds Battles Results SiegeHistory SiegeRuns Donations RuleResults WorldDrops NextWorldDropId WorldActivityRespawns WorldActivityOccurrences WorldPickupOccurrences GlorySettle");
   string epoch=String(state,"Epoch","");
   // An archive with an empty epoch, or one already seen as active, is reported and left undecoded
   // so its holdings are not counted twice.
   if(archived && (epoch.Length==0||_activeWarsEpochs.Contains(epoch))){Issue(EconomyIssueKind.Coverage,key,"Archive epoch absent or duplicates active state.");return;}
   if(!archived && epoch.Length>0)_activeWarsEpochs.Add(epoch);
   JsonElement activity;
   // Occurrence keys must be positive integers and their counts must not be negative.
   if(Try(state,"WorldActivityOccurrences",out activity))foreach(JsonProperty item in Properties(activity)){int id;if(!int.TryParse(item.Name,System.Globalization.NumberStyles.Integer,System.Globalization.CultureInfo.InvariantCulture,out id)||id<=0||item.Value.GetInt64()<0)throw new FormatException("Invalid territory land-actor occurrence.");}
   JsonElement pickups;
   // Pickup slot keys must be four integers. Unlike territory pending keys, a sign is allowed
   // here.
   if(Try(state,"WorldPickupOccurrences",out pickups))foreach(JsonProperty item in Properties(pickups)){Fields(item.Value,"Ordinal NextEligible");string[] p=item.Name.Split(':');if(p.Length!=4||p.Any(part=>!long.TryParse(part,System.Globalization.NumberStyles.Integer,System.Globalization.CultureInfo.InvariantCulture,out _)))throw new FormatException("Invalid territory pickup slot identity.");
    if(Long(item.Value,"Ordinal",0)<0||Long(item.Value,"NextEligible",0)<0)throw new FormatException("Negative territory pickup occurrence state.");}
   // Each world drop counts as currency 133, held in escrow per epoch rather than by a role.
   JsonElement drops;if(Try(state,"WorldDrops",out drops))foreach(JsonProperty d in Properties(drops)){Fields(d.Value,"Id Scene X Y Z Amount");long amount=Long(d.Value,"Amount",0);Currency(133,amount,new EconomyOwner(EconomyOwnerKind.Escrow,"territory-drop:"+epoch),EconomyCompartment.TerritoryDrop,key+"/epoch/"+epoch+"/drop/"+d.Name,epoch);}
   JsonElement rounds;if(!Try(state,"Rounds",out rounds))return;
   // Settled rounds are skipped, so only open bids count as held resources.
   foreach(JsonProperty r in Properties(rounds)){Fields(r.Value,"Round FinalEnd Settled Zones Auto");JsonElement zones;if(Bool(r.Value,"Settled",false))continue;
    // Bids marked Occupier are skipped. Other bids count as guild resource 3 when Legacy and 5
    // otherwise.
    if(Try(r.Value,"Zones",out zones))foreach(JsonProperty z in Properties(zones)){Fields(z.Value,"Id Seats Entries Bidded");JsonElement entries;if(!Try(z.Value,"Entries",out entries))continue;int n=0;foreach(JsonElement e in Elements(entries)){Fields(e,"GuildId Amount Time Occupier Legacy EscortScore");string b=key+"/epoch/"+epoch+"/round/"+r.Name+"/zone/"+z.Name+"/bid/"+n++,k=b;if(Bool(e,"Occupier",false))continue;long amt=Long(e,"Amount",0), id=Long(e,"GuildId",0);Resource(EconomyAssetKind.GuildResource,Bool(e,"Legacy",false)?3:5,amt,Guild(id,k),EconomyCompartment.TerritoryBid,k,epoch);}}
   }
  }
  private void DecodeEscort(string key,JsonElement state)
  {
   Fields(state,"SeasonStart PlayBook Cycle NextGoodsId NextCartId NextCargoId Listings Goods Carts Cargo Play ScoresByRound StockRounds SkillCooldowns Archives");
   // The active epoch tag is "SeasonStart:PlayBook", with ":Cycle" appended when Cycle is
   // positive. For example, 100, 2 and 0 give "100:2", while Cycle 4 gives "100:2:4".
   long cycle=Try(state,"Cycle",out _)?Long(state,"Cycle",0):0;string play=Long(state,"SeasonStart",0).ToString()+":"+Long(state,"PlayBook",0)+(cycle>0?":"+cycle:"");DecodeEscortGoods(state,key,play,false);
   // Archive names must have 2 or 3 positive parts. An archive named like the active play tag is
   // reported instead of decoded, which avoids double counting.
   JsonElement archives;if(Try(state,"Archives",out archives))foreach(JsonProperty a in Properties(archives)){Fields(a.Value,"Goods Listings Play ScoresByRound StockRounds SkillCooldowns");string ak=key+"/archive/"+a.Name;string[] parts=a.Name.Split(':');if(parts.Length is not 2 and not 3||parts.Any(p=>!long.TryParse(p,System.Globalization.NumberStyles.None,System.Globalization.CultureInfo.InvariantCulture,out long v)||!(v>0))){Issue(EconomyIssueKind.Coverage,ak,"Unparseable escort archive epoch.");continue;}if(a.Name==play)Issue(EconomyIssueKind.Coverage,ak,"Archive duplicates active escort epoch.");else DecodeEscortGoods(a.Value,ak,a.Name,true);}
   // Cart cargo counts as event resource 1 owned by the cart's guild. Zero is ignored and a
   // negative count throws.
   JsonElement carts;if(Try(state,"Carts",out carts))foreach(JsonProperty cart in Properties(carts)){Fields(cart.Value,"Id Guild Owner Round Type Point Count OriginCount DamageTier CurrentHp Started Scene");string k=key+"/cart/"+cart.Name;long guild=Long(cart.Value,"Guild",0),n=Long(cart.Value,"Count",0);if(n<0)throw new FormatException("Negative cart cargo.");if(n>0)Resource(EconomyAssetKind.EventResource,1,n,Guild(guild,k),EconomyCompartment.EscortCart,k,play);}
   // Each unpicked cargo pile counts as one of entry 1258002, held in escrow under the pile's
   // name.
   JsonElement cargo;if(Try(state,"Cargo",out cargo))foreach(JsonProperty pile in Properties(cargo)){Fields(pile.Value,"Id Scene LooterGuild X Y Z FreeAfter Expires Picked");string k=key+"/cargo/"+pile.Name;if(!Bool(pile.Value,"Picked",false))Entry(1258002,1,new EconomyOwner(EconomyOwnerKind.Escrow,"escort-cargo:"+pile.Name),EconomyCompartment.EscortCargo,k,GrantFingerprint(0),play);}
  }
  /// <summary>
  /// Goods property names are guild ids. Listings must have State 0 to 2, and only State 0 with a
  /// positive count is counted as the seller guild's holding.
  /// </summary>
  private void DecodeEscortGoods(JsonElement state,string key,string epoch,bool archive){JsonElement goods;if(Try(state,"Goods",out goods))foreach(JsonProperty g in Properties(goods)){string k=key+"/goods/"+g.Name;long guild=long.Parse(g.Name,System.Globalization.CultureInfo.InvariantCulture),n=g.Value.GetInt64();if(n<0)throw new FormatException("Negative escort goods.");if(n>0)Resource(EconomyAssetKind.EventResource,1,n,Guild(guild,k),EconomyCompartment.EscortGoods,k,epoch);}
   JsonElement listings;if(Try(state,"Listings",out listings))foreach(JsonProperty l in Properties(listings)){Fields(l.Value,"Id Seller Count Price Message State Time Buyer Applications Rejected");string k=key+"/listing/"+l.Name;long status=Long(l.Value,"State",0),n=Long(l.Value,"Count",0);if(status<0||status>2||n<0)throw new FormatException("Invalid escort listing status/count.");if(status==0&&n>0)Resource(EconomyAssetKind.EventResource,1,n,Guild(Long(l.Value,"Seller",0),k),EconomyCompartment.EscortListing,k,epoch);}}
 }
}
