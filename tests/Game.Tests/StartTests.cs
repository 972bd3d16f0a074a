/*
 * Runs show, quit and show, and checks that only the first show is answered, so lines after quit
 * are not read.
 */
using Xunit;

public class StartTests {
	[Fact]
	public void StartsAnswersShowAndEndsOnQuit() {
		using (var player = new Player()) {
			var output = player.Play("show", "quit", "show");
			Assert.Contains("> show", output);
			Assert.Contains("> quit", output);
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "> show"));
		}
	}
}
