namespace GaldeTix.Brainfuck.SubLanguages
{
	public class Pikalang : TrivialBrainfuckSubstitution
	{
		/// <summary>
		/// "PIKA", "PIKAPI" and "PIKACHU" begin with "PI"; the longest token that matches is taken.
		/// </summary>
		public Pikalang()
			: base("PIPI"   , "PICHU" ,
			       "PI"     , "KA"   ,
			       "PIKACHU", "PIKAPI",
			       "PIKA"   , "CHU"  ,
			       null, null, null, null)
		{
			this.IsCaseInsensitive = true;
		}
	}
}
