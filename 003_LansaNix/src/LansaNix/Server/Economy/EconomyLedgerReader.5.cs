namespace LansaNix.Server.Economy;

public static partial class EconomyLedgerReader
{
}
