/*
 * Carries a pending scene move: generation, destination map, deadline and any public-line
 * reservation held.
 */
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;
public sealed record SceneHandoff(long Generation, RuntimeMapKey Destination, DateTimeOffset Deadline, PublicLineManager.Reservation? Reservation)
{
    public bool Completing { get; set; }
    public Func<GameSession,bool>? AdmissionValid { get; init; }
}
