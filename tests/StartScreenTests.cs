using Xunit;

public class StartScreenTests
{
	[Fact]
	public void LogoPlaysTheDropThenLoadsTheBaseScene()
	{
		GameRun run = new GameRun().Play();
		Assert.Equal(0.2, run.TimeOf("sound: warterDrop"), 2);
		Assert.Equal(1.4, run.TimeOf("scene: scBase"), 2);
	}
}
