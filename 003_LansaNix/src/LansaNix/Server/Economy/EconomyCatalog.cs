/*
 * Holds the set of catalogued asset ids, each classed as an item or a currency, plus the currency
 * used for auction bonuses. It also holds a version string that changes when the catalogue data
 * changes. Load reads six JSON config files, builds the entries from ItemConfig and reads the
 * bonus id from PublicParamConfig. Its version is a hash of all six files. The public constructor
 * instead hashes the entries themselves. Callers resolve ids through TryAsset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Security.Cryptography;
namespace LansaNix.Server.Economy;
/// <summary>
/// The entries are copied, so later changes to the caller's dictionary have no effect here. Ids
/// must be positive and the bonus id must be a currency. The version hashes "auction-bonus:N" and
/// then the lines "id:kind", sorted by id. For example, entries {2, 1} with bonus 1 hash
/// "auction-bonus:1", then "1:…", then "2:…", whatever order the entries came in.
/// </summary>
public sealed class EconomyCatalog{readonly IReadOnlyDictionary<long,EconomyAssetKind>entries;public string Version{get;}public string DenominationsVersion{get;}public long AuctionBonusCurrency{get;}public EconomyCatalog(IReadOnlyDictionary<long,EconomyAssetKind>entries,long auctionBonusCurrency=1){this.entries=new Dictionary<long,EconomyAssetKind>(entries);if(this.entries.Any(e=>e.Key<=0||e.Value is not EconomyAssetKind.Item and not EconomyAssetKind.Currency))throw new ArgumentException("Fixture catalogue needs positive ItemConfig ids classified as item or currency.",nameof(entries));if(!this.entries.TryGetValue(auctionBonusCurrency,out var bonusKind)||bonusKind!=EconomyAssetKind.Currency)throw new ArgumentException("Auction bonus currency must be catalogued as currency.",nameof(auctionBonusCurrency));AuctionBonusCurrency=auctionBonusCurrency;Version=Hash("auction-bonus:"+auctionBonusCurrency+"\n"+string.Join("\n",this.entries.OrderBy(e=>e.Key).Select(e=>$"{e.Key.ToString(System.Globalization.CultureInfo.InvariantCulture)}:{(int)e.Value}")));DenominationsVersion=Version;}
 /// <summary>
 /// Chaining to the public constructor runs its checks first. Only Version is replaced afterwards,
 /// so DenominationsVersion keeps the entry hash.
 /// </summary>
 EconomyCatalog(IReadOnlyDictionary<long,EconomyAssetKind>entries,long bonusCurrency,string version):this(entries,bonusCurrency){Version=version;}
/// <summary>
/// A "config" subfolder is used when present. ItemConfig must come first in the names array because
/// it is read as files[0]. Ids accept digits only, with no sign or spaces. An _iType of 1 means
/// currency and any other number means item. A repeated id makes Add throw.
/// </summary>
public static EconomyCatalog Load(string gameDataDir){var config=Directory.Exists(Path.Combine(gameDataDir,"config"))?Path.Combine(gameDataDir,"config"):gameDataDir;string[]names={"ItemConfig.json","AuctionConfig.json","GuildSettingConfig.json","GuildTransportConfig.json","GVGConfig.json","PublicParamConfig.json"};var files=names.Select(name=>(name,File.ReadAllBytes(Path.Combine(config,name)))).ToArray();using var itemConfig=JsonDocument.Parse(files[0].Item2);if(itemConfig.RootElement.ValueKind!=JsonValueKind.Object)throw new InvalidDataException("ItemConfig root is not an object.");var entries=new Dictionary<long,EconomyAssetKind>();foreach(var p in itemConfig.RootElement.EnumerateObject()){if(!long.TryParse(p.Name,System.Globalization.NumberStyles.None,System.Globalization.CultureInfo.InvariantCulture,out var id)||id<=0||p.Value.ValueKind!=JsonValueKind.Object||!p.Value.TryGetProperty("_iType",out var kind)||kind.ValueKind!=JsonValueKind.Number)throw new InvalidDataException("Invalid ItemConfig denomination: "+p.Name);entries.Add(id,kind.GetInt32()==1?EconomyAssetKind.Currency:EconomyAssetKind.Item);}
// PublicParamConfig is read as files[^1], so it must stay last. Every file adds its name, a NUL
// byte and its raw bytes to the hash, in array order, so editing any of the six files changes the
// version.
using var publicParams=JsonDocument.Parse(files[^1].Item2);if(!publicParams.RootElement.TryGetProperty("AUCTION_CURRENCY",out var bonus)||bonus.ValueKind!=JsonValueKind.Number||!bonus.TryGetInt64(out var bonusCurrency))throw new InvalidDataException("PublicParamConfig.AUCTION_CURRENCY is absent or invalid.");using var sha=SHA256.Create();foreach(var file in files){var header=System.Text.Encoding.UTF8.GetBytes(file.name+"\0");sha.TransformBlock(header,0,header.Length,null,0);sha.TransformBlock(file.Item2,0,file.Item2.Length,null,0);}sha.TransformFinalBlock([],0,0);
return new(entries,bonusCurrency,Convert.ToHexString(sha.Hash!));
}
/// <summary>
/// An unknown id returns false with a default asset. A found asset gets an empty Epoch.
/// </summary>
public bool TryAsset(long id,out EconomyAsset asset){if(entries.TryGetValue(id,out var kind)){asset=new(kind,id);return true;}asset=default;return false;}
static string Hash(string value)=>Convert.ToHexString(SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(value)));
}
public readonly record struct EconomyAsset(EconomyAssetKind Kind,long Id,string Epoch="");
public readonly record struct EconomyOwner(EconomyOwnerKind Kind,string Id);
public readonly record struct EconomyLocation(EconomyOwner Owner,EconomyCompartment Compartment,string Key,string Instance="");
