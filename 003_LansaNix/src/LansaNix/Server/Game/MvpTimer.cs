namespace LansaNix.Server.Game;

/// <summary>Respawn state of one MVP boss.</summary>
public sealed record MvpTimer(int ConfigId, int NpcId, long MapId, int Level, long RefreshMs, bool Alive,
   long LastDeathMs, long NextSpawnMs);
