using System;

/// <summary>
/// Bit flags: add new members as further powers of two (1 &lt;&lt; 1, 1 &lt;&lt; 2) so combined
/// values stay distinct.
/// </summary>
[Flags]
public enum BuffFlags
{
	Self = 1 << 0,
}
