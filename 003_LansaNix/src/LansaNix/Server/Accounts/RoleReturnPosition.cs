/*
 * Immutable value pairing a role id with a scene entry and pose.
 */
namespace LansaNix.Server.Accounts;

public readonly record struct RoleReturnPosition(
    long RoleId,
    long SceneEntry,
    float X,
    float Y,
    float Z,
    float Face);
