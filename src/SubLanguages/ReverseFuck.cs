/*
 * Plain Brainfuck with each command pair swapped, so '<' moves right and '[' closes a loop.
 */
namespace GaldeTix.Brainfuck.SubLanguages
{
	public class ReverseFuck : TrivialBrainfuckSubstitution
	{
		public ReverseFuck()
			: base("<", ">", "-", "+", ",", ".", "]", "[")
		{ }
	}
}
