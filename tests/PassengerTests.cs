using static WebApplication4.Tests.Browser;

namespace WebApplication4.Tests
{
    public class PassengerTests
    {
        [Fact]
        public void LogInWithRightAndWrongPassword()
        {
            var browser = new Browser();
            var email = browser.SignUpAndLogIn();
            Assert.Contains("Log out", Text(browser.Get("/Home/home")));
            Assert.Contains("invalid username/password", Text(new Browser().Post("/Home/Login1", "email", email, "pass", "wrong")));
            Assert.Contains("invalid username/password", Text(new Browser().Post("/Home/Login1", "email", "nobody@mail.test", "pass", "x")));
            Assert.Equal("/", Location(new Browser().Get("/Home/home")));
        }
    }
}
