using UnityEngine;

/// <summary>
/// The movement of a boss built from modules. Besides BossMove's glides it jumps: after a move,
/// the chance of the boss's jumpRate for its current phase turns the next move into a fast dash of
/// jumpDuration seconds (isJumping on the boss). While the boss fires a beam (isUsingBeam) it
/// holds still and its mini move slows to beamMiniMoveMult. StopMoving halts it until
/// OnCompleteMove sends it on again.
/// </summary>
public class MGBossMove : BossMove
{
    [HideInInspector]
    public MGBossController owner;
    public BossMinimove miniMove;
    public float jumpDuration = 0.5f;
    [Tooltip("Mini move speed while the boss fires a beam.")]
    public float beamMiniMoveMult = 0.2f;

    bool isStopped;
    bool isHoldingForBeam;
    float preBeamMiniMoveMult = 1f;

    protected override void Update()
    {
        bool usingBeam = owner != null && owner.isUsingBeam;

        if (usingBeam != isHoldingForBeam)
        {
            isHoldingForBeam = usingBeam;
            if (miniMove != null)
            {
                if (usingBeam)
                {
                    preBeamMiniMoveMult = miniMove.speedMult;
                    miniMove.speedMult = beamMiniMoveMult;
                }
                else
                {
                    miniMove.speedMult = preBeamMiniMoveMult;
                }
            }
        }

        if (isStopped || (usingBeam && !isMoving))
        {
            return;
        }

        base.Update();
    }

    protected override void MoveNext()
    {
        if (owner != null && owner.currentPhase < owner.jumpRate.Length && Random.value < owner.jumpRate[owner.currentPhase])
        {
            owner.isJumping = true;
            MoveTo(GetRandomTarget(), jumpDuration);
        }
        else
        {
            base.MoveNext();
        }
    }

    /// <summary>
    /// Halts the boss where it is; with stopMiniMove its mini move stops as well.
    /// </summary>
    public void StopMoving(bool stopMiniMove)
    {
        isMoving = false;
        isStopped = true;

        if (owner != null)
        {
            owner.isJumping = false;
        }

        if (stopMiniMove && miniMove != null)
        {
            miniMove.enabled = false;
        }
    }

    public override void OnCompleteMove()
    {
        isStopped = false;

        if (owner != null)
        {
            owner.isJumping = false;
        }

        base.OnCompleteMove();
    }
}
