/*
 * Builds the panel's class and skill views from game configuration. BuildSkillIndex reads skill
 * rows, per-job skill tree rows and job rows once, and the result is cached under "skills".
 * ClassesAsync, ClassAsync and SkillAsync all read that shared index and turn its rows into panel
 * records through Tree, SkillSummary, SkillLevel, Requirement and SkillCost. The guild position
 * helpers read position config directly and fall back to fixed text or the largest sort key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LansaNix.Panel;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Http;

public sealed partial class PanelBackend : IPanelBackend {
/// <summary>
/// With no position config, or an empty name, the name falls back to "Leader" for GuildLeader and
/// "Member" for any other value.
/// </summary>
string PositionName(int official){var configured=GuildPositionConfig.Get(_gameData,official);var name=configured is not{} cfg?null:_gameData.TextOf(cfg.Name);return string.IsNullOrEmpty(name)?(official==GuildLeader?"Leader":"Member"):name;}
/// <summary>
/// Unconfigured positions get long.MaxValue, the largest possible sort key.
/// </summary>
long PositionSort(int official){var position=GuildPositionConfig.Get(_gameData,official);return position?.ShowSort??long.MaxValue;}
public async Task<IReadOnlyList<PanelClassSummary>> ClassesAsync() {
var results=new List<PanelClassSummary>();
results.AddRange((await SkillIndexAsync()).Classes.Values.OrderBy(c=>c.Id));
return new PanelList<PanelClassSummary>(results);
}
/// <summary>
/// Returns null unless the class is in the index and also has a JobConfig row.
/// </summary>
public async Task<PanelClassDetail?> ClassAsync(long id) {
var index=await SkillIndexAsync();
if(!index.Classes.TryGetValue(id,out var viewer) || JobConfig.Get(_gameData,id) is not{} job) return null;
// Walks ParentId upward, inserting at the front, so the path runs from the root down to this
// class; it stops at eight entries or at the first id missing from the index.
var path=new List<PanelClassSummary>();long current=id;while(index.Classes.TryGetValue(current,out var c) && path.Count<8){path.Insert(0,c);current=c.ParentId;}
// Trees run from this class back to the root, and each one uses this class's skill replacements;
// trees left with no cells are dropped.
var trees=path.AsEnumerable().Reverse().Select(c=>Tree(index,c,job)).Where(t=>t.Cells.Count>0).ToList();
var groups=new List<PanelClassSummary>();
groups.AddRange(index.Classes.Values.Where(c=>c.ParentId==id).OrderBy(c=>c.Id));
return new PanelClassDetail(viewer,Image("classes",job.BigIcon),Trans(job.JobDesc,null),path,new PanelList<PanelClassSummary>(groups),trees);}
PanelSkillTree Tree(SkillIndex index,PanelClassSummary owner,JobConfig viewer)
{var replace=viewer.SkillReplace.Where(r=>r.Length>=2).GroupBy(r=>r[0]).ToDictionary(g=>g.Key,g=>g.First()[1]);
var raw=index.Trees.GetValueOrDefault(owner.Id)??[];
// Replaced skills that have no level rows in the index are dropped from the tree.
var cells=raw.Select(c=>(Column:c.Item1,Row:c.Item2,Skill:replace.GetValueOrDefault(c.Item3,c.Item3))).Where(c=>index.Levels.ContainsKey(c.Skill)).Select(c=>new PanelSkillCell(c.Column,c.Row,SkillSummary(index,c.Skill))).ToList();
return new(owner,cells.Count>0?cells.Max(c=>c.Row):0,cells);}
public async Task<PanelSkillDetail?> SkillAsync(long id) {
var index=await SkillIndexAsync();
if(!index.Levels.TryGetValue(id,out var levelsRaw)) return null;
var summary=SkillSummary(index,id);
var first=levelsRaw.Values.First();
// Only levels up to the summary's MaxLevel are listed, which is at least 1.
var levels=levelsRaw.Where(l=>l.Key<=Math.Max(1,summary.MaxLevel)).Select(l=>SkillLevel(index,l.Key,l.Value)).ToList();
// Collects the other skills that list this skill as a prerequisite at a level above zero, sorted
// by name ignoring case, each with level 0.
var requirements=index.Owner.Keys.Where(other=>other!=id && index.Levels.TryGetValue(other,out var otherLevels) && otherLevels.Values.Any(r=>r.PreSkillRequired.Any(p=>p.Length>=2&&p[0]==id&&p[1]>0)))
.Select(other=>Requirement(index,other,0)).OrderBy(r=>r.Name,StringComparer.OrdinalIgnoreCase).ToList();
// Falls back to the lowest level's Job when no tree owns the skill; owner stays null if that class
// is not indexed.
index.Classes.TryGetValue(index.Owner.GetValueOrDefault(id,first.Job),out var owner);
var element=first.DmgType>0&&first.EleType>0?ElementName(first.EleType):"";
var kind=first.DmgType switch{1=>"Physical",2=>"Magical",3=>"Recovery",_=>""};
// DistanceMax is divided by 100.
return new(summary,owner,element,kind,first.DistanceMax/100d,levels,requirements);}
PanelSkillLevel SkillLevel(SkillIndex index,int level,SkillConfig row)
=> new(level,Trans(row.Description,row.DescData),row.Cd/1000d,(row.ChantFix+row.ChantVar)/1000d,SkillCost(row),new PanelList<PanelSkillRequirement>(new List<PanelSkillRequirement>(row.PreSkillRequired.Where(p=>p.Length>=2&&p[0]>0).Select(p=>Requirement(index,p[0],(int)p[1])))));
/// <summary>
/// Unknown skills get the placeholder name "Skill N", an empty icon and max level 0.
/// </summary>
PanelSkillRequirement Requirement(SkillIndex index,long skill,int level){var s=index.Levels.ContainsKey(skill)?SkillSummary(index,skill):new PanelSkillSummary(skill,"Skill "+skill,"",0,false);return new(skill,s.Name,s.Icon,level);}
/// <summary>
/// For type 1 with 2000 (HP) or 2001 (SP), p[3] is a flat amount and p[2] is in hundredths of a
/// percent, so [1,2001,250,30] gives "SP 30, SP 2.5%"; type 2 entries list an item and its count.
/// </summary>
string SkillCost(SkillConfig row){var parts=new List<string>();foreach(var p in row.Cost){if(p is{Length:>=4}&&p[0]==1&&p[1]is 2000 or 2001){var label=p[1]==2001?"SP":"HP";if(p[3]>0)parts.Add(label+" "+p[3].ToString("N0",System.Globalization.CultureInfo.InvariantCulture));if(p[2]>0)parts.Add(label+" "+(p[2]/100d).ToString("0.##",System.Globalization.CultureInfo.InvariantCulture)+"%");continue;}if(p is{Length:>=3}&&p[0]==2&&p[1]>0){var item=Amount(p[1],p[2]);parts.Add(item.Item+" x"+item.Count.ToString("N0",System.Globalization.CultureInfo.InvariantCulture));}}return string.Join(", ",parts);}
/// <summary>
/// Reads the lowest level row; the caller must ensure the skill is in Levels, or the indexer
/// throws.
/// </summary>
PanelSkillSummary SkillSummary(SkillIndex index,long skill){var row=index.Levels[skill].Values.First();string name;return (name=Name(row.Name))!=null&&name.Length>0?new(skill,name,Image("skills",row.Icon),(int)Math.Max(1,row.MaxLevel),row.BasicType==0):new(skill,"Skill "+skill.ToString(System.Globalization.CultureInfo.InvariantCulture),Image("skills",row.Icon),(int)Math.Max(1,row.MaxLevel),row.BasicType==0);}
Task<SkillIndex> SkillIndexAsync()=>CachedAsync<SkillIndex>("skills",()=>Task.FromResult(BuildSkillIndex()));
/// <summary>
/// Only Mode 0 rows with a positive SkillId are kept; levels below 1 are keyed as 1, and on a
/// duplicate level the first row wins.
/// </summary>
SkillIndex BuildSkillIndex(){var byMode=SkillConfig.All(_gameData).Where(r=>r.Mode==0&&r.SkillId>0);var groups=new Dictionary<long,SortedDictionary<int,SkillConfig>>();foreach(var r in byMode){if(!groups.TryGetValue(r.SkillId,out var levels))groups[r.SkillId]=levels=new();levels.TryAdd((int)Math.Max(1,r.Level),r);}
// Jobs without tree cells get no tree; a skill belongs to the first job whose tree lists it.
var trees=new Dictionary<long,List<(int,int,long)>>();var owner=new Dictionary<long,long>();foreach(var j in JobConfig.All(_gameData)){var cells=TreeCells(j.Id);if(cells.Count==0)continue;trees[j.Id]=cells;foreach(var c in cells)owner.TryAdd(c.Skill,j.Id);}
// Novice is always listed, even with no tree.
var classes=JobConfig.All(_gameData).Where(j=>trees.ContainsKey(j.Id)||j.Id==Novice).ToDictionary(j=>j.Id,j=>new PanelClassSummary(j.Id,ClassName(j.Id),ClassIcon(j.Id),(int)j.JobRank,j.ParentId,trees.GetValueOrDefault(j.Id)?.Count??0));
// A replacement skill inherits its original skill's owner unless it already has one.
foreach(var rep in JobConfig.All(_gameData).SelectMany(j=>j.SkillReplace).Where(r=>r.Length>=2)){if(owner.TryGetValue(rep[0],out var jobId))owner.TryAdd(rep[1],jobId);}
return new SkillIndex(groups,classes,trees.ToDictionary(t=>t.Key,t=>t.Value),owner);}
List<(int Column,int Row,long Skill)> TreeCells(long job)
{var cells=new List<(int,int,long)>();for(var row=1;row<=TreeRowsMax;row++){var tree=SkillTreeConfig.Get(_gameData,job+row);
if(tree is not{} t)break;
var xs=new[]{t.X1,t.X2,t.X3,t.X4,t.X5,t.X6,t.X7};
// Novice's first row is centred: with seven columns and three skills the offset is 2, giving slots
// 3, 4 and 5.
var fillOffset=job==Novice&&row==1?(TreeColumns-xs.Count(x=>x>0))/2:0;
var filled=xs.Select((skill,x)=>(skill,x)).Where(c=>c.skill>0).ToList();
// Other rows keep their 1-based slot, gaps included; the tuple's first item is the row config's Y
// value.
for(var i=0;i<filled.Count;i++)cells.Add(((int)t.Y,fillOffset>0?fillOffset+i+1:filled[i].x+1,filled[i].skill));
}
return cells;}
}
