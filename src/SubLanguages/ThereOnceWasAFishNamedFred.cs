/*
 * Maps seven English words onto the commands; this dialect has no read command.
 */
namespace GaldeTix.Brainfuck.SubLanguages
{
	public class ThereOnceWasAFishNamedFred : TrivialBrainfuckSubstitution
	{
		public ThereOnceWasAFishNamedFred()
			: base("THERE", "ONCE", "WAS", "A", "FISH", null, "NAMED", "FRED")
		{
			this.IsCaseInsensitive = true;
		}
	}
}
