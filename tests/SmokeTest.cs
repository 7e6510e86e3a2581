using Xunit;

namespace Tests
{
    public class SmokeTest
    {
        [Fact]
        public void Splash()
        {
            string output = GameRun.Play("*3\nA\n*3\n");
            Assert.Contains("PRESS A TO START", output);
            Assert.Contains("MAIN MENU | Currency Blaster", output);
        }
    }
}
