namespace PPMAdv.Utils
{
	/// <summary>
	/// Flags for coredll's LocalAlloc.
	/// </summary>
	public enum MemoryAllocFlags
	{
		ZeroInit = 0x40
	}
}
