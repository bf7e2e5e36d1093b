/*
 * Tracks numbered public lines (instances) of each scene and assigns sessions to them through
 * reservations. All state is read and changed under one lock. A line's load counts the players in
 * its world scene plus the sessions holding a reservation for it, each session counted once.
 * TryReserve picks or creates a line and records one reservation per session until Release.
 * RetireEmptyAsync removes empty lines numbered above 1, but only once every pending-work check
 * declines and every retiring callback has run.
 */
using System.Text.Json;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed class PublicLineManager
{
    /// <summary>
    /// If any predicate returns true for a map, a sweep keeps that line open.
    /// </summary>
    public List<Func<RuntimeMapKey,bool>> HasPendingWork { get; } = new();
    /// <summary>
    /// These are awaited in order before the instance is removed; a throw reopens the line and the
    /// exception propagates.
    /// </summary>
    public List<Func<RuntimeMapKey,Task>> Retiring { get; } = new();
    public sealed record Reservation(long Token, RuntimeMapKey Map);
    public sealed record LineInfo(RuntimeMapKey Map, int Players, int Reservations, int SoftLimit, int HardLimit){public int Load=>Players+Reservations;}
    private sealed class Line{public RuntimeMapKey Map;public bool Closing;}
    /// <summary>
    /// _lastLine holds the highest number issued per scene, so AddLine keeps counting past retired
    /// lines; _sweeping stops sweeps from overlapping.
    /// </summary>
    private GameData _data; private World _world; private readonly object _gate=new(); private readonly Dictionary<RuntimeMapKey,Line> _lines=new(); private readonly Dictionary<long,int> _lastLine=new(); private readonly Dictionary<GameSession,Reservation> _reservations=new(); private long _token; private bool _sweeping;
    public PublicLineManager(GameData data,World world){_data=data;_world=world;}
    public (int Soft,int Hard,bool Create) Limits(long scene)
    {
        // A missing or zero role limit becomes 1000. The alert value is clamped to the hard limit,
        // and zero falls back to hard: limit 50 with alert 80 gives (50,50).
        var row=_data.Row("MapConfig",scene); var hard=row.HasValue?(int)Math.Clamp(GameData.Int(row.Value,"_iRoleCntLimit"),0,int.MaxValue):0; if(hard==0)hard=1000;
        var soft=row.HasValue?(int)Math.Clamp(GameData.Int(row.Value,"_iRoleAlert"),0,hard):0; return (soft>0?soft:hard,hard,row.HasValue&&GameData.Int(row.Value,"_iAllowCreateLine")==1);
    }
    /// <summary>
    /// checked makes the line counter throw on overflow instead of wrapping.
    /// </summary>
    private Line AddLine(long scene){int n=checked(_lastLine.GetValueOrDefault(scene)+1);_lastLine[scene]=n;var line=new Line{Map=RuntimeMapKey.Public(scene,n)};_lines.Add(line.Map,line);return line;}
    public bool RestorePinnedLine(long scene,int number)
    {
        lock(_gate)
        {
            if(number<1||number>1&&!Limits(scene).Create)return false;
            if(!_lastLine.ContainsKey(scene))AddLine(scene);
            RuntimeMapKey key=RuntimeMapKey.Public(scene,number);
            // Restoring a line that is being closed reports failure.
            if(_lines.TryGetValue(key,out var existing))return !existing.Closing;
            _lines.Add(key,new Line{Map=key});
            _lastLine[scene]=Math.Max(_lastLine[scene],number);
            return true;
        }
    }
    /// <summary>
    /// The session passed as except is left out, so its own presence or reservation does not count
    /// against it.
    /// </summary>
    private int Load(Line line,GameSession? except=null)=>_world.PlayersIn(line.Map.WorldScene).Concat(_reservations.Where(p=>p.Value.Map==line.Map).Select(p=>p.Key)).Distinct().Count(s=>!ReferenceEquals(s,except));
    public Reservation? TryReserve(GameSession session,long scene,int requested=0,int follow=0,bool createNew=false)
    {
        lock(_gate)
        {
            // An existing reservation is returned only for the same scene and line and without
            // createNew; otherwise the result is null until Release.
            if(_reservations.TryGetValue(session,out var existing))return existing.Map.SceneEntry==scene&&!createNew&&(requested==0||requested==existing.Map.Id)?existing:null;
            var limits=Limits(scene);
            if(!_lastLine.ContainsKey(scene))AddLine(scene);
            var lines=_lines.Values.Where(l=>l.Map.SceneEntry==scene&&!l.Closing).ToArray();
            Line? selected;
            if(createNew)selected=limits.Create?AddLine(scene):null;
            else if(requested>0)selected=lines.FirstOrDefault(l=>l.Map.Id==requested&&Load(l,session)<limits.Hard);
            else {
                selected=follow>0?lines.FirstOrDefault(l=>l.Map.Id==follow&&Load(l,session)<limits.Hard):null;
                selected??=lines.Where(l=>Load(l,session)<limits.Soft).OrderBy(l=>Load(l,session)).ThenBy(l=>l.Map.Id).FirstOrDefault();
                if(selected==null&&limits.Create)selected=AddLine(scene);
                selected??=lines.Where(l=>Load(l,session)<limits.Hard).OrderBy(l=>Load(l,session)).ThenBy(l=>l.Map.Id).FirstOrDefault();
            }
            if(selected==null)return null;
            // Each reservation gets a fresh token, so a stale record never equals the current one
            // in Release.
            var reservation=new Reservation(++_token,selected.Map);_reservations.Add(session,reservation);return reservation;
        }
    }
    public Reservation? Reserved(GameSession session){lock(_gate)return _reservations.GetValueOrDefault(session);} 
    public void Release(GameSession session,Reservation? expected=null){lock(_gate){if(_reservations.TryGetValue(session,out var current)&&(expected==null||current==expected))_reservations.Remove(session);}}
    public IReadOnlyList<LineInfo> Snapshot(long scene)
    {
        // The reservation count is load minus players, covering only reserved sessions not already
        // in the scene.
        lock(_gate){var limits=Limits(scene);return [.._lines.Values.Where(l=>l.Map.SceneEntry==scene&&!l.Closing).OrderBy(l=>l.Map.Id).Select(l=>{var players=_world.PlayersIn(l.Map.WorldScene).Count;return new LineInfo(l.Map,players,Load(l)-players,limits.Soft,limits.Hard);})];}
    }
    public async Task RetireEmptyAsync()
    {
        lock(_gate){if(_sweeping)return;_sweeping=true;}
        try
        {
            Line[] candidates;lock(_gate)candidates=_lines.Values.Where(l=>l.Map.Id>1&&!l.Closing&&Load(l)==0).ToArray();
            foreach(var candidate in candidates)
            {
                // Load is checked again under the lock because it may have changed since the
                // snapshot; Closing hides the line from TryReserve and Snapshot.
                lock(_gate){if(Load(candidate)!=0||HasPendingWork.Any(p=>p(candidate.Map)))continue;candidate.Closing=true;}
                try
                {
                    foreach(var retire in Retiring)await retire(candidate.Map);
                    // If the world keeps the instance, the line is reopened and stays listed.
                    if(!_world.TryRemoveInstance(candidate.Map.WorldScene)){lock(_gate)candidate.Closing=false;continue;}
                    lock(_gate)_lines.Remove(candidate.Map);
                }
                catch{lock(_gate)candidate.Closing=false;throw;}
            }
        }
        finally{lock(_gate)_sweeping=false;}
    }
}
