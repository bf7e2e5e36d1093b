namespace LansaNix.Server.Accounts.Persistence;

/// <summary>Raised when a committed operation's effect may have been persisted
/// but its success result could not be verified from the owner receipt.</summary>
internal sealed class OwnerOutcomeUnknownException(
    string operationId, Exception cause)
    : Exception(
        $"Owner operation {operationId} requires recovery; commit outcome " +
        "could not be resolved.", cause);
