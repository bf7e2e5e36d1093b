/*
 * Connects the adventure guild's numbered wire messages to the service that handles them. Map
 * registers handlers for ids from 34000 to 34023 under the "advguild" family. Each handler either
 * decodes the body into the request type for that id and passes it with the session to one
 * AdventureGroupService method, or, for requests with no payload, passes only the session. The
 * module keeps no state besides the injected service.
 */
using LansaNix.Server.Game.Messaging;

namespace LansaNix.Server.Game;

/// <summary>
/// Registers the <c>advguild_</c> (adventure guild) message family and hands each
/// request to the <see cref="AdventureGroupService"/>.
/// </summary>
public sealed class AdventureGroupMessages : IMessageModule
{
    /// <summary>
    /// Captured by every route lambda, so all routes call into this one service instance for as
    /// long as the routes stay registered.
    /// </summary>
    private readonly AdventureGroupService _adventureGroups;

    public AdventureGroupMessages(AdventureGroupService adventureGroups) =>
        _adventureGroups = adventureGroups;

    /// <summary>
    /// Nothing is routed until this runs. Each entry pairs a numeric id with the "advguild" family
    /// and a handler. The handlers never read msgId: the session and the raw body are all the
    /// service receives.
    /// </summary>
    public void Map(MessageRoutes routes)
    {
        // The body is parsed before the service is called, so a body that fails to parse never
        // reaches CreateAsync.
        routes.Map(34000u, "advguild", async (session, msgId, body) =>
            await _adventureGroups.CreateAsync(session,
                Romsg.CreateAdventureGroupReq.Parser.ParseFrom(body.Span)));
        // Delete carries no payload; whatever bytes arrive in body are ignored.
        routes.Map(34001u, "advguild", async (session, msgId, body) =>
            await _adventureGroups.DeleteAsync(session));
        routes.Map(34002u, "advguild", async (session, msgId, body) =>
            await _adventureGroups.HelperListAsync(session,
                Romsg.PullHelperAdventureGroupListReq.Parser.ParseFrom(body.Span)));
        routes.Map(34004u, "advguild", async (session, msgId, body) =>
            await _adventureGroups.HelperApplicantsAsync(session,
                Romsg.PullHelperAdventureGroupApplyerReq.Parser.ParseFrom(body.Span)));
        routes.Map(34005u, "advguild", async (session, msgId, body) =>
            await _adventureGroups.HelperOpeAsync(session,
                Romsg.HelperAdventureGroupApplyerOpeReq.Parser.ParseFrom(body.Span)));
        // Like several ids below, this one needs only the session, so no request type is parsed.
        routes.Map(34006u, "advguild", async (session, msgId, body) =>
            await _adventureGroups.StartBrothersAsync(session));
        routes.Map(34007u, "advguild", async (session, msgId, body) =>
            await _adventureGroups.EditAsync(session,
                Romsg.AdventureGroupEditReq.Parser.ParseFrom(body.Span)));
        routes.Map(34008u, "advguild", async (session, msgId, body) =>
            await _adventureGroups.NormalListAsync(session,
                Romsg.PullAdventureGroupReq.Parser.ParseFrom(body.Span)));
        routes.Map(34009u, "advguild", async (session, msgId, body) =>
            await _adventureGroups.NormalOpeAsync(session,
                Romsg.NormalAdventureGroupOpeReq.Parser.ParseFrom(body.Span)));
        routes.Map(34010u, "advguild", async (session, msgId, body) =>
            await _adventureGroups.MemberDataAsync(session));
        // The ids jump from 34010 to 34013, so this module maps no handler for 34011 or 34012.
        routes.Map(34013u, "advguild", async (session, msgId, body) =>
            await _adventureGroups.CheckBrothersAsync(session));
        routes.Map(34014u, "advguild", async (session, msgId, body) =>
            await _adventureGroups.EnterRitualAsync(session));
        routes.Map(34015u, "advguild", async (session, msgId, body) =>
            await _adventureGroups.SelectSaplingAsync(session,
                Romsg.SelectSaplingReq.Parser.ParseFrom(body.Span)));
        routes.Map(34016u, "advguild", async (session, msgId, body) =>
            await _adventureGroups.DeclareAsync(session,
                Romsg.AdventureGroupDeclarationReq.Parser.ParseFrom(body.Span)));
        routes.Map(34017u, "advguild", async (session, msgId, body) =>
            await _adventureGroups.ConveneAsync(session));
        // The ids jump from 34017 to 34019, so 34018 is not mapped here.
        routes.Map(34019u, "advguild", async (session, msgId, body) =>
            await _adventureGroups.ConfirmConveneAsync(session,
                Romsg.AdventureGroupConfirmConveneReq.Parser.ParseFrom(body.Span)));
        routes.Map(34020u, "advguild", async (session, msgId, body) =>
            await _adventureGroups.CommemorateAsync(session));
        // Water the sapling.
        routes.Map(34021u, "advguild", async (session, msgId, body) =>
            await _adventureGroups.WaterAsync(session,
                Romsg.WateringSaplingReq.Parser.ParseFrom(body.Span)));
        routes.Map(34022u, "advguild", async (session, msgId, body) =>
            await _adventureGroups.SaplingDataAsync(session,
                Romsg.GetSaplingDataReq.Parser.ParseFrom(body.Span)));
        // This is the highest id in the family as registered here.
        routes.Map(34023u, "advguild", async (session, msgId, body) =>
            await _adventureGroups.DetailAsync(session,
                Romsg.GetAdventureGroupDetailDataReq.Parser.ParseFrom(body.Span)));
    }
}
