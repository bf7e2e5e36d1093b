/*
 * Names two party experience sharing modes, with Split as the zero default.
 */
namespace LansaNix.Server;

public enum PartyExpShareMode { Split, Full }
