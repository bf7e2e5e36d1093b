/*
 * Computes Unix timestamps for the season, its break and each stage of one playbook from game data
 * tables, and packs them into a SeasonTimeInfoNotify. Build goes through the playbook's stages in
 * _iPlace order and asks Resolve for each open and end time. Resolve may recurse into other stages
 * and caches results in _resolved, which persists across Build calls on the same instance.
 */
namespace LansaNix.Server.Game;
public sealed class SeasonClock
{
    LansaNix.Server.Data.GameData _data;
    System.DateTime _start;
    int _playBook;
    System.TimeZoneInfo _zone;
    readonly System.Collections.Generic.HashSet<(long Stage,bool End)> _resolving;
    readonly System.Collections.Generic.Dictionary<(long Stage,bool End),long> _resolved;
    public SeasonClock(LansaNix.Server.Data.GameData data,System.DateTime start,int playBook,System.TimeZoneInfo zone){_data=data;_start=start;_playBook=playBook;_zone=zone;_resolving=new();_resolved=new();}
    public long StartTime=>SeasonService.Unix(_start,_zone);
    /// <summary>
    /// Uses the stage length in days from the first season-1 row with _iStartTime 1; a length of 28
    /// adds 2,419,200 seconds. If no row matches, FirstOrDefault gives 0 and BreakTime equals
    /// StartTime.
    /// </summary>
    public long BreakTime=>StartTime+86400*System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(_data.Table("MultiverseMainStage").Values,r=>LansaNix.Server.Data.GameData.Int(r,"_iSeasonNum")==1&&LansaNix.Server.Data.GameData.Int(r,"_iStartTime")==1),r=>LansaNix.Server.Data.GameData.Int(r,"_iMainStageLength")));
    /// <summary>
    /// The countdown constant is in hours, so it is scaled to seconds. Any stage whose end is not
    /// after its start aborts the whole build.
    /// </summary>
    public Romsg.SeasonTimeInfoNotify Build(){var n=new Romsg.SeasonTimeInfoNotify{SeasonStartTime=StartTime,SeasonBreakStartTime=BreakTime,ShowCountDownTime=BreakTime-Constant("MainStageCountDownTime")*3600,ServerMatchUpCircle=Constant("ServerMatchUpCircle")};foreach(var row in System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Where(_data.Table("MultiverseStage").Values,r=>LansaNix.Server.Data.GameData.Int(r,"_iMultiverseID")==_playBook),r=>LansaNix.Server.Data.GameData.Int(r,"_iPlace"))){var id=LansaNix.Server.Data.GameData.Int(row,"_iID");var i=new Romsg.SeasonStageTimeInfo{StageId=id,StartTime=Resolve(id,false),EndTime=Resolve(id,true)};if(i.EndTime<=i.StartTime)throw new System.IO.InvalidDataException($"Invalid season stage interval {id}");n.StageTimeInfo[id]=i;}return n;}
    /// <summary>
    /// A missing constant or a non-numeric value yields 0.
    /// </summary>
    long Constant(string name){return _data.Table("MultiverseConstant").TryGetValue(name,out var r)?(long)(LansaNix.Server.Data.GameData.Number(r)??0):0;}
    /// <summary>
    /// The first vector element picks the base time: 3 is season start, 5 is break start, 8 is
    /// another stage's open and 9 is another stage's end, each plus an offset. Type 7 adds the
    /// offset to another stage's open and then moves forward to a weekday. For example,
    /// [8,101,3600] resolves to one hour after stage 101 opens. A wrong vector length throws.
    /// </summary>
    long Resolve(long stage,bool end){var key=(stage,end);if(_resolved.TryGetValue(key,out var cached))return cached;if(!_resolving.Add(key))throw new System.IO.InvalidDataException($"Cyclic season stage time {stage}/{end}");var row=_data.Row("MultiverseStage",stage) ?? throw new System.IO.InvalidDataException($"Missing season stage {stage}");if(LansaNix.Server.Data.GameData.Int(row,"_iMultiverseID")!=_playBook)throw new System.IO.InvalidDataException("Cross-playbook stage reference");var vec=row.GetProperty(end?"_iEndTime":"_iOpenTime");var t=System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(vec.EnumerateArray(),v=>(long)(LansaNix.Server.Data.GameData.Number(v)??0)));long result=t[0] switch{3 when t.Length==2=>StartTime+t[1],5 when t.Length==2=>BreakTime+t[1],7 when t.Length==4=>WeekdayAtOrAfter(Resolve(t[1],false)+t[2],(int)t[3]),8 when t.Length==3=>Resolve(t[1],false)+t[2],9 when t.Length==3=>Resolve(t[1],true)+t[2],_=>throw new System.IO.InvalidDataException($"Unsupported season time type {t[0]}")};_resolving.Remove(key);_resolved[key]=result;return result;}
    /// <summary>
    /// Weekdays run from 1 (Monday) to 7 (Sunday), and Sunday's 0 is mapped to 7. From a Wednesday
    /// (3), target 1 gives (1-3+7)%7=5 days. A matching day adds 0, so the time of day is kept.
    /// </summary>
    long WeekdayAtOrAfter(long timestamp,int weekday){if(weekday<1||weekday>7)throw new System.IO.InvalidDataException("Invalid season weekday");var c=SeasonService.Civil(timestamp,_zone);int day=(int)c.DayOfWeek==0?7:(int)c.DayOfWeek;return SeasonService.Unix(c.AddDays((weekday-day+7)%7),_zone);}
}
