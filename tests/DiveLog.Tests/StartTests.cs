/*
 * The program's start: a fresh database is upgraded cleanly and the main window's data is built.
 */
using Xunit;

namespace Selmerix.DiveAssistant.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstDiverBecomesCurrentAndIsReadBack()
		{
			TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Anna", "metric");
			Divers divers = new Divers(-1);
			Assert.Equal(diver.ID, divers.getCurrentDiver());
			Assert.Equal("metric", divers.getIdDiver(diver.ID).Unit);
		}
	}
}
