using System;

namespace Twitch.DataContracts.GameServer
{
    // The player's state bits. The low 16 bits travel as a ushort; the same bit has a name in each of the
    // vocabularies the client, the remote animation and the bots use.
    [Flags]
    public enum PlayerFlags
    {
        Idle = 0,
        Moving = 1 << 0,
        Walking = Moving,
        IsMoving = Moving,
        INPUT_WALK = Moving,
        Sprinting = 1 << 1,
        IsSprinting = Sprinting,
        INPUT_SPRINT = Sprinting,
        Crouching = 1 << 2,
        IsCrouching = Crouching,
        IsDucked = Crouching,
        INPUT_CROUCH = Crouching,
        Jumping = 1 << 3,
        IsJumping = Jumping,
        INPUT_JUMP = Jumping,
        Attacking = 1 << 4,
        Firing = Attacking,
        IsFiring = Attacking,
        IsShooting = Attacking,
        INPUT_ATTACK = Attacking,
        Reloading = 1 << 5,
        IsReloading = Reloading,
        INPUT_RELOAD = Reloading,
        Throwing = 1 << 6,
        IsThrowing = Throwing,
        IsThrowingGrenade = Throwing,
        INPUT_THROW_GRENADE = Throwing,
        Zooming = 1 << 7,
        IsZooming = Zooming,
        IsAiming = Zooming,
        INPUT_AIM = Zooming,
        Turning = 1 << 8,
        IN_UI = 1 << 9,
        IS_PWNING = 1 << 10,
        IsPwning = IS_PWNING,
        PwnedState = 1 << 11,
        IsResting = 1 << 12,
        BreathHolding = 1 << 13,
        Jammed = 1 << 14,
        Spawn = 1 << 15,
        RemoteControl = 1 << 16,
        SentryMode = 1 << 17,
    }
}
