/// <summary>
/// Starts in the menu and runs the commands typed on standard input, one a line.
/// </summary>
public static class Program
{
	public static void Main()
	{
		var host = new Host();
		string line;
		while ((line = System.Console.ReadLine()) != null)
		{
			host.Execute(line);
		}
	}
}
