/*
 * Receives area-of-interest events for a viewing session: another session entering, moving,
 * turning or leaving view, unit batches entering or leaving, and pet follower updates. Batch
 * helpers fan out to the per-viewer methods, and pet methods default to doing nothing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LansaNix.Server.Game;
using Romsg;

namespace LansaNix.Server.Maps;

public interface IAoiSink
{
	Task EnterAsync(GameSession viewer, GameSession subject);
	Task MoveAsync(GameSession viewer, GameSession subject, WalkReq walk);
	Task TurnAsync(GameSession viewer, GameSession subject, float face);
	Task LeaveAsync(GameSession viewer, GameSession subject);
	Task UnitsChangedAsync(GameSession viewer, IReadOnlyList<WorldUnit> entered, IReadOnlyList<long> left);
	Task UnitMoveAsync(GameSession viewer, MovementChangeNtf movement);
	/// <summary>
	/// Viewers are awaited one at a time in list order, so a slow or throwing send delays or stops
	/// the rest.
	/// </summary>
	async Task UnitMoveManyAsync(IReadOnlyList<GameSession> viewers, MovementChangeNtf movement)
	{
		foreach (var viewer in viewers)
			await UnitMoveAsync(viewer, movement);
	}
	/// <summary>
	/// A non-null movement notification wins for every viewer; walk goes through MoveAsync only
	/// when movement is null.
	/// </summary>
	async Task MoveManyAsync(IReadOnlyList<GameSession> viewers, GameSession subject, WalkReq walk, MovementChangeNtf movement)
	{
		foreach (var viewer in viewers)
			await (movement is not null
				? UnitMoveAsync(viewer, movement)
				: MoveAsync(viewer, subject, walk));
	}
	Task PetEnterAsync(GameSession viewer, PetFollowerActor pet) => Task.CompletedTask;
	Task PetLeaveAsync(GameSession viewer, PetFollowerActor pet) => Task.CompletedTask;
	Task PetMoveAsync(GameSession viewer, GameSession owner, PetFollowerActor pet, WalkReq walk) => Task.CompletedTask;
	Task PetTurnAsync(GameSession viewer, PetFollowerActor pet, float face) => Task.CompletedTask;
}
