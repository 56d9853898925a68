/*
 * Uses three-letter tokens in any case; a program must start with "TRO" and end with "LL.".
 */
namespace GaldeTix.Brainfuck.SubLanguages
{
	public class TrollScript : TrivialBrainfuckSubstitution
	{
		public TrollScript()
			: base("OOO", "OOL", "OLO", "OLL", "LOO", "LOL", "LLO", "LLL", "TRO", "LL.", null, null)
		{
			this.IsCaseInsensitive = true;
		}
	}
}
