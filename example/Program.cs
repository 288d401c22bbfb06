// The host's part: boots the intro scene, then runs the commands read from standard input, one a
// line, until "quit" or the end of the input. See Host for the commands.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		Host host = new Host();
		host.Boot();
		string line;
		while((line = Console.ReadLine()) != null)
		{
			if(!host.Execute(line))
			{
				break;
			}
		}
	}
}
