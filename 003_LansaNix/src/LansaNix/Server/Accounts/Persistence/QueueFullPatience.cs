namespace LansaNix.Server.Accounts.Persistence;

using System.Diagnostics;

// How long a caller keeps trying while the database queue is full before giving up, and how it spaces the tries.
internal sealed class QueueFullPatience(TimeSpan total)
{
  readonly TimeSpan _total=total;
  readonly long _started=Stopwatch.GetTimestamp(); // monotonic, so a clock set mid-wait neither cuts the patience short nor stretches it
  /// <summary>
  /// The delay starts at First for every new patience, so each caller's backoff begins short.
  /// </summary>
  TimeSpan _next=First;

  // `WaitAsync` doubles its delay each time, from the first to the longest.
  static readonly TimeSpan First=TimeSpan.FromMilliseconds(50);
  static readonly TimeSpan Longest=TimeSpan.FromSeconds(2);
  static readonly TimeSpan Departure=TimeSpan.FromSeconds(60);

  /// <summary>
  /// Any other error, or a full queue once the total has run out, is rethrown to the caller.
  /// </summary>
  internal bool MayRetry(Exception error)=>Refused(error)&&Stopwatch.GetElapsedTime(_started)<_total;

  internal Task WaitAsync()
  {
    var delay=_next;
    // The sequence goes 50, 100, 200, 400, 800, 1600 ms, then stays at 2 s; the doubling is capped
    // before it can overflow.
    _next=TimeSpan.FromTicks(Math.Min(_next.Ticks*2,Longest.Ticks));
    return Task.Delay(delay);
  }

  internal static bool Refused(Exception error)
  {
    // The inner chain is walked because the queue-full error may arrive wrapped in another
    // exception.
    for(Exception? cursor=error;cursor!=null;cursor=cursor.InnerException)
      if(cursor is DbQueueFullException) return true;
    return false;
  }

  // `work` rather than a started task, so each try starts the work anew.
  internal static async Task<T> RunAsync<T>(Func<Task<T>> work,TimeSpan total)
  {
    var patience=new QueueFullPatience(total);
    while(true)
    {
      try{return await work();}
      // Only a refused queue, and only while the patience lasts.
      catch(Exception error) when(patience.MayRetry(error)) {}
      await patience.WaitAsync();
    }
  }

  /// <summary>
  /// Without a total the wait lasts up to 60 s of refusals; the true result only gives the typed
  /// loop something to return.
  /// </summary>
  internal static Task RunAsync(Func<Task> work)=>RunAsync(async()=>{await work();return true;},Departure);
}
