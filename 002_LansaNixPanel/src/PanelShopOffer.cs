/*
 * Immutable record of one shop offer, priced in the currency identified by CurrencyId.
 */
namespace LansaNix.Panel;

public sealed record PanelShopOffer(string Shop, long CurrencyId, string Currency, long Price, int Count);
