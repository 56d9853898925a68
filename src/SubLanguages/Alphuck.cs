/*
 * Maps eight single letters, in any case, onto the Brainfuck commands.
 */
namespace GaldeTix.Brainfuck.SubLanguages
{
	public class Alphuck : TrivialBrainfuckSubstitution
	{
		public Alphuck()
			: base("a", "c", "e", "i", "j", "o", "p", "s")
		{
			this.IsCaseInsensitive = true;
		}
	}
}
