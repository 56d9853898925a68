namespace GaldeTix.Brainfuck.SubLanguages
{
	public class ZZZ : TrivialBrainfuckSubstitution
	{
		/// <summary>
		/// Shorter tokens are tried first, so "zz" matches before "zzz".
		/// </summary>
		public ZZZ()
			: base("zz", "-zz", "z", "-z", "zzz", "-zzz", "z+z", "z-z")
		{
			this.IsCaseInsensitive = true;
		}
	}
}
