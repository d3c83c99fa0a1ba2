/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot176
{
	public static StaticSlot176 Instance;
}
