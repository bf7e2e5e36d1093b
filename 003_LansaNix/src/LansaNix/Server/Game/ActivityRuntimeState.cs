// Server-owned account runtime state for NewActivity gameplay.  These fields are
// embedded in the same role JSON as DBNewActivityInfo; they are not protobuf
// fields and never reach the client.

namespace LansaNix.Server.Game;

/// <summary>
/// Server-side activity state for one account. The settlement and month-card methods clone it,
/// change the copy and serialize it as JSON into the activity_runtime role blob.
/// </summary>
public sealed class ActivityRuntimeState
{
    public Dictionary<long,AdventureFragmentAsk>AdventureFragmentAsks{get;set;}=new();
    public AdventureTreasureCursor AdventureTreasure{get;set;}=new();
    /// <summary>
    /// CycleStartTime of the last Season Eve cycle settled. Settlement returns early when this
    /// equals the current cycle start, so a settled cycle is not settled again.
    /// </summary>
    public long EveSettledCycleStart{get;set;}
    public PassPlayState? PassPlay{get;set;}
    public Dictionary<long,PassProgressRuntime>PassProgress{get;set;}=new();
    /// <summary>
    /// Keyed by month-card id. Reconciliation reads ClaimedDay for each card and rewrites it
    /// whenever that card changes.
    /// </summary>
    public Dictionary<long, MonthCardRuntime> MonthCards { get; set; } = new();
    public Dictionary<string,PurchaseRecord>Purchases{get;set;}=new();
}

public sealed class AdventureTreasureCursor
{
    public long PointId{get;set;}
    public long GroupId{get;set;}
    public long ItemId{get;set;}
    public long EventId{get;set;}
    public long Began{get;set;}
    public long PendingMonsterUid{get;set;}
    public long PendingMonsterAward{get;set;}
    public int PendingMonsterId{get;set;}
}

/// <summary>Private game-written pass progress; never serialized to a client.</summary>
public sealed class PassProgressRuntime
{
    public long LastBalance{get;set;}
    public long ActivityInstance{get;set;}
    public bool Initialized{get;set;}
}

/// <summary>Private month-card delivery guard.</summary>
public sealed class MonthCardRuntime
{
    /// <summary>
    /// Activity-clock day number on which the card's daily award was claimed. When it equals today,
    /// DayAward is reported as true.
    /// </summary>
    public long ClaimedDay { get; set; }
}

public sealed class PassPlayState
{
    public long Day{get;set;}
    public long Week{get;set;}
    public long LastPlayedDay{get;set;}
    public long KillExpToday{get;set;}
    public long DungeonsToday{get;set;}
    public long MvpsToday{get;set;}
    public long LivenessSeen{get;set;}
    public long Instance{get;set;}
    public long Earned{get;set;}
    public long Overflow{get;set;}
    public List<string>Daily{get;set;}=new();
    public Dictionary<string,long>DailyProgress{get;set;}=new();
    public List<string>DailyDone{get;set;}=new();
    public Dictionary<string,long>WeeklyProgress{get;set;}=new();
    public List<string>WeeklyDone{get;set;}=new();
    public List<long>ChaptersPaid{get;set;}=new();
    public long Sequence{get;set;}
    public int Unsaved{get;set;}
}

public sealed class PurchaseRecord
{
    public long Total{get;set;}
    public long Day{get;set;}
    public int DayCount{get;set;}
}
