namespace GaldeTix.Brainfuck
{
	/// <summary>
	/// Tells whether the command line compiles the code or interprets it.
	/// </summary>
	public enum ExecutionType
	{
		Compile,
		Interpret
	}
}
