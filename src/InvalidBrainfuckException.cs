using System;

namespace GaldeTix.Brainfuck
{
	/// <summary>
	/// Thrown when brainfuck code has unbalanced loop brackets.
	/// </summary>
	public class InvalidBrainfuckException : Exception
	{
		public InvalidBrainfuckException(string message)
			: base(message)
		{ }
	}
}
