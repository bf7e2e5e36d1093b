namespace LansaNix.ClientHooks;

using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Obf_R;

public static partial class NativeIdleShop
{
    // Zera o estado premium e as lojas montadas, para que nada do personagem anterior fique
    // na memória.
    private static void ResetPremium()
    {
        _storeOpenQueued = _premiumAvailable = _premiumMode = false;
        _premiumOwner = _premiumPendingProduct = _premiumNonce = "";
        _storeOffers = Array.Empty<StoreOffer>();
        _catalogArrived = false;
        _betaReward = null;
        _storeController = null;
        _storeRequestedShop = 0;
        StoreProducts.Clear();
        ResetNativePrices();
        StoreArtViews.Clear();
        _cashOwner = _cashProduct = _cashNonce = "";
    }

    // Pede o catálogo; a loja nativa abre quando ele chega (ApplyPremium).
    private static void OpenPremium()
    {
        if (!_active || _global is null)
            return;
        _storeOpenQueued = true;
        Send("premium:catalog");
    }

    // Chega o catálogo: saldo, ofertas e a recompensa do beta. Se responde à compra pendente,
    // mostra o resultado; depois monta a loja e, se ela foi pedida, abre.
    private static void ApplyPremium(Response response)
    {
        if (response.character != _premiumOwner)
        {
            // A catalogue for another character drops any pending purchase nonce so it is not
            // reused across characters.
            _cashProduct = _cashNonce = _premiumPendingProduct = _premiumNonce = "";
            _premiumOwner = response.character;
        }
        _premiumBalance = response.balance;
        _betaReward = response.betaReward;
        _premiumAvailable = response.premiumAvailable;
        _storeOffers = (response.storeOffers ?? Array.Empty<StoreOffer>())
            .Where(o => o != null && (o.crystals > 0 || o.amountCents > 0)).Take(32).ToArray();
        _catalogArrived = true;
        UnityEngine.Debug.Log("[LansaNix.PremiumPrices] catalog=" + response.catalogVersion + " offers=" + _storeOffers.Length + " months=" + string.Join(",", _storeOffers.Where(o => o.kind == "month").Select(o => o.id + "/" + o.target + "/" + o.amountCents)));
        // Only the reply carrying the current nonce ends the pending purchase and clears _busy.
        if (!string.IsNullOrEmpty(response.requestId) && response.requestId == _premiumNonce)
        {
            _premiumNonce = _premiumPendingProduct = "";
            _busy = false;
            StoreTip(response.message);
            if (response.success)
                CloseStoreBuyTips();
        }
        bool ready = InjectStore();
        if (_storeOpenQueued)
            UnityEngine.Debug.Log("[LansaNix.IdleShop] loja pedida: pronta=" + ready + " disponível=" + _premiumAvailable + " ofertas=" + _storeOffers.Length + " moeda=" + _premiumRuleCurrency + " config=" + (StoreConfig() is not null));
        RefreshNativeStore();
        RefreshNativePrices();
        // Every branch clears the queued open, so one request produces at most one open or one
        // message.
        if (_storeOpenQueued && ready)
        {
            _storeOpenQueued = false;
            OpenOriginalItems(PremiumShopId);
        }
        else if (_storeOpenQueued && !_premiumAvailable)
        {
            _storeOpenQueued = false;
            StoreTip("Loja premium indisponível no momento.");
        }
        else if (_storeOpenQueued)
        {
            _storeOpenQueued = false;
            UnityEngine.Debug.Log("[LansaNix.IdleShop] loja não montada: ofertas=" + _storeOffers.Length + " moeda=" + _premiumRuleCurrency);
            StoreTip("A loja ainda está carregando. Tente de novo em alguns segundos.");
        }
    }

    // Compra uma oferta: a cobrada em dinheiro segue para a cobrança mensal; a em cristais
    // confere o saldo e vai ao servidor com um nonce por tentativa, reaproveitado na repetição.
    private static void BuyStoreOffer(StoreOffer offer)
    {
        if (offer.amountCents > 0) // oferta cobrada em dinheiro
        {
            BuyMonthlyCash(offer);
            return;
        }
        if (_busy || !_premiumAvailable)
            return;
        // While a purchase is unconfirmed, only the same product may be retried.
        if (!string.IsNullOrEmpty(_premiumNonce) && _premiumPendingProduct != offer.id)
        {
            StoreTip("Confirme a compra anterior antes de escolher outro produto.");
            return;
        }
        // A new nonce is made only on the first try. A retry resends the same nonce so the server
        // can spot a duplicate.
        if (string.IsNullOrEmpty(_premiumNonce))
        {
            if (!offer.available)
            {
                StoreTip(offer.status);
                return;
            }
            if (_premiumBalance < offer.crystals)
            {
                StoreTip("Saldo de cristais insuficiente.");
                return;
            }
            _premiumNonce = Guid.NewGuid().ToString("N");
            _premiumPendingProduct = offer.id;
        }
        _busy = true;
        Send("premium:buy:" + _premiumPendingProduct + ":" + _premiumNonce);
    }

    private static void PremiumBuyState() { }

    // Guarda a configuração da loja e aplica as regras premium sobre ela.
    private static void InstallPremiumRules(Obf_ff config)
    {
        // Original level costs belong to a config object; a different config object discards the
        // saved ones.
        if (!ReferenceEquals(config, _premiumConfig))
            PremiumOriginalLevelCosts.Clear();
        _premiumConfig = config;
        ApplyPremiumRules();
        EnsureSupplyMana();
    }

    // Chegam o preço do nível e a moeda: aplica as regras e pede o catálogo de novo.
    private static void SetPremiumRules(Response response)
    {
        _premiumRulePrice = response.passLevelCrystals;
        _premiumRuleCurrency = response.currency;
        ApplyPremiumRules();
        // Asks for the catalogue again so offers are refreshed under the new price and currency.
        Send("premium:catalog");
    }
}
