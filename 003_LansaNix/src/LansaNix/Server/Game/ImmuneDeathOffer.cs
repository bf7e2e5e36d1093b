namespace LansaNix.Server.Game;

/// <summary>
/// One pending death-immunity offer that the player can accept: the buff
/// that grants it, its config id and the offer's deadline.
/// </summary>
public sealed record ImmuneDeathOffer(
    long BuffGuid,
    int BuffConfigId,
    // Epoch-ms deadline of the offer.
    long ExpiresMs
);
