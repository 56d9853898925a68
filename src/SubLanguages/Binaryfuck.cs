/*
 * Maps eight three-digit binary codes onto the commands, matched case-sensitively.
 */
namespace GaldeTix.Brainfuck.SubLanguages
{
	public class Binaryfuck : TrivialBrainfuckSubstitution
	{
		public Binaryfuck()
			: base("010", "011", "000", "001", "100", "101", "110", "111")
		{ }
	}
}
