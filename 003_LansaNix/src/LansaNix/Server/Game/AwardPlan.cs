/*
 * Holds the result of resolving an award: a group id, an award id and the item grants. Each grant
 * has an entry, a count and optional bind type and expiry, which default to zero. The exception
 * type reports failures while resolving an award.
 */
using Microsoft.Data.Sqlite;
using System.Text.Json;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
namespace LansaNix.Server.Game;

public sealed record AwardGrant(int Entry, int Count, int BindType = 0, long ExpireTimeStamp = 0);

public sealed class AwardPlan
{
    public AwardPlan(long groupId, long awardId, IEnumerable<AwardGrant> grants)
    {
        GroupId = groupId;
        AwardId = awardId;
        // Copies the grants into a private list so that later changes to the caller's sequence
        // cannot alter the plan, and the sequence is enumerated only once.
        List<AwardGrant> grantsCopy = new();
        grantsCopy.AddRange(grants);
        Grants = new System.Collections.ObjectModel.ReadOnlyCollection<AwardGrant>(grantsCopy);
    }
    public long GroupId { get; }
    public long AwardId { get; }
    public IReadOnlyList<AwardGrant> Grants { get; }
}

public class AwardResolutionException : InvalidOperationException
{
    public AwardResolutionException(string message) : base(message) { }
}
