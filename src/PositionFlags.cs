using System;

[Flags]
public enum PositionFlags
{
	/// <summary>
	/// One bit each, so flags combine: IsAiming | IsCrouching is 2 + 4 = 6.
	/// </summary>
	HasFiredWeapon = 1 << 0,
	IsAiming = 1 << 1,
	IsCrouching = 1 << 2,
	IsInAir = 1 << 3,
	IsMaximizeMoveSpeed = 1 << 4,
	IsOnGround = 1 << 5,
	IsSliding = 1 << 6,
	IsSprinting = 1 << 7,
	IsThirdPerson = 1 << 8,
}
