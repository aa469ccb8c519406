using static WebApplication4.Tests.Browser;

namespace WebApplication4.Tests
{
    public class PassengerTests
    {
        /// <summary>
        /// A GUID as 32 hex digits, used as a unique place name so a search matches only this
        /// test's flight.
        /// </summary>
        static string Place() => Guid.NewGuid().ToString("N");

        // The one message that the mail stand-in stored with this text in it.
        static string Mail(string text) =>
            Directory.GetFiles(Environment.GetEnvironmentVariable("MAIL_DIR")).Select(File.ReadAllText).Single(m => m.Contains(text));

        [Fact]
        public void LogInWithRightAndWrongPassword()
        {
            var browser = new Browser();
            var email = browser.SignUpAndLogIn();
            // Only a logged-in session sees "Log out" on the home page.
            Assert.Contains("Log out", Text(browser.Get("/Home/home")));
            Assert.Contains("invalid username/password", Text(new Browser().Post("/Home/Login1", "email", email, "pass", "wrong")));
            Assert.Contains("invalid username/password", Text(new Browser().Post("/Home/Login1", "email", "nobody@mail.test", "pass", "x")));
            // A session that never logged in is redirected from home to the site root.
            Assert.Equal("/", Location(new Browser().Get("/Home/home")));
        }

        [Fact]
        public void SignUpNamesEachMissingOrShortField()
        {
            var browser = new Browser();
            // Valid input redirects to /; a four-letter password and a 13-digit cnic meet the
            // length rules checked below.
            Assert.Equal("/", Location(browser.Post("/Home/signup1", "name", "Bo", "email", Place() + "@mail.test", "password", "pass",
                "phone", "1", "cnic", "1234567890123", "city", "C", "country", "K")));
            // An empty form fails every field at once, so all seven messages appear on the one
            // page.
            var empty = Text(browser.Post("/Home/signup1"));
            foreach (var message in new[] { "UserName Required", "email Required", "Password should be atleast 4 characters long",
                "Phone number Required", "Cnic Required", "city name Required", "country name Required" })
                Assert.Contains(message, empty);
            // A three-letter password and a three-digit cnic fail their length rules, while the
            // supplied name drops its Required message.
            var tooShort = Text(browser.Post("/Home/signup1", "name", "Bo", "password", "abc", "cnic", "123"));
            Assert.Contains("Password should be atleast 4 characters long", tooShort);
            Assert.Contains("Cnic should be atleast 13 characters long", tooShort);
            Assert.DoesNotContain("UserName Required", tooShort);
        }

        [Fact]
        public void CheckEmail()
        {
            var email = new Browser().SignUpAndLogIn();
            // checkEmail replies with the bare text true for a known address and false for an
            // unknown one.
            Assert.Equal("true", Text(new Browser().Get("/Home/checkEmail?email=" + email)));
            Assert.Equal("false", Text(new Browser().Get("/Home/checkEmail?email=nobody@mail.test")));
        }

        [Fact]
        public void SearchFlights()
        {
            var (source, destination) = (Place(), Place());
            var fid = AddFlight(source, destination, 5);
            var browser = new Browser();
            browser.SignUpAndLogIn();
            Assert.Contains("/Home/bookFlight?fid=" + fid, Text(browser.Post("/Home/Book", "Source", source, "Destination", destination)));
            // Swapping source and destination finds nothing, so routes are matched by direction.
            Assert.Contains("Provided locations are wrong!", Text(browser.Post("/Home/Book", "Source", destination, "Destination", source)));
        }

        [Fact]
        public void BookTheLastSeatThenSoldOut()
        {
            var (source, destination) = (Place(), Place());
            var fid = AddFlight(source, destination, 1);
            var browser = new Browser();
            browser.SignUpAndLogIn();
            // Booking redirects to the ticket page; with one seat on the flight, this takes the
            // last one.
            Assert.Equal("/Home/userPage", Location(browser.Get("/Home/bookFlight?fid=" + fid)));
            // A new search then shows the flight with 0 seats, and a second booking is refused.
            Assert.Contains("0 seats", Text(browser.Post("/Home/Book", "Source", source, "Destination", destination)));
            Assert.Contains("The Flight Cannot Be Booked All Tickets Are Sold", Text(browser.Get("/Home/bookFlight?fid=" + fid)));
        }

        [Fact]
        public void FlightStatus()
        {
            var fid = AddFlight(Place(), Place(), 5).ToString();
            var browser = new Browser();
            browser.SignUpAndLogIn();
            // AddFlight sets a 2099 departure, which is still ahead, so the status reports
            // take-off; the expected text has two spaces before the colon.
            Assert.Contains("flight will take off on  : ", Text(browser.Post("/Home/Status1", "F_ID", fid)));
            Assert.Contains("No such flight exist", Text(browser.Post("/Home/Status1", "F_ID", "")));
            Assert.Contains("No such flight exist", Text(browser.Post("/Home/Status1", "F_ID", "999")));
            var admin = new Browser();
            admin.AdminLogIn();
            // Moving both dates back to 2020 turns the same flight's status into landed.
            admin.Post("/Admin/EF1", "fid", fid, "Source", "S", "Destination", "D", "dDate", "2020-01-01T10:00", "aDate", "2020-01-01T14:00",
                "aSeats", "5", "fCost", "900", "sCost", "150");
            Assert.Contains("flight has already landed on: ", Text(browser.Post("/Home/Status1", "F_ID", fid)));
        }

        [Fact]
        public void SchedulesListEveryFlight()
        {
            var source = Place();
            AddFlight(source, Place(), 5);
            var browser = new Browser();
            browser.SignUpAndLogIn();
            // Schedules lists flights without a search, so the random source alone shows this
            // flight is there.
            Assert.Contains(source, Text(browser.Get("/Home/Schedules")));
        }

        [Fact]
        public void TicketsTotalAndOnlyOwnCancel()
        {
            var fid = AddFlight(Place(), Place(), 5);
            var browser = new Browser();
            browser.SignUpAndLogIn();
            browser.Get("/Home/bookFlight?fid=" + fid);
            var page = Text(browser.Get("/Home/userPage"));
            // AddFlight posts fCost 900 and sCost 150, and one booking totals 150, so the total is
            // built from sCost.
            Assert.Contains("Your Total Amount Is : 150 For The Above Flights", page);
            // Takes the ticket id from the first tId field, e.g. name="tId" value="17" gives 17.
            var tid = page.Split("name=\"tId\" value=\"")[1].Split('"')[0];
            var other = new Browser();
            other.SignUpAndLogIn();
            // Another passenger tries to cancel the ticket; the next line checks that it is still
            // there.
            other.Post("/Home/userPage1", "tId", tid);
            Assert.Contains("value=\"" + tid + "\"", Text(browser.Get("/Home/userPage")));
            // Only the owner's cancel redirects back and removes the ticket.
            Assert.Equal("/Home/userPage", Location(browser.Post("/Home/userPage1", "tId", tid)));
            Assert.DoesNotContain("value=\"" + tid + "\"", Text(browser.Get("/Home/userPage")));
        }

        [Fact]
        public void ContactMessageIsMailedToSupport()
        {
            var browser = new Browser();
            browser.SignUpAndLogIn();
            var message = "Message " + Guid.NewGuid();
            Assert.Equal("/Home/Contact", Location(browser.Post("/Home/Contact1", "message", message)));
            // The GUID in the body finds the stored message, and Mail throws unless exactly one
            // file holds it.
            Assert.Contains("To: \"FLIGHT DESK\" <support@flightdesk.example>", Mail(message));
        }

        [Fact]
        public void ForgottenPasswordIsMailedToThePassenger()
        {
            var email = new Browser().SignUpAndLogIn();
            Assert.Contains("Password sent to the email", Text(new Browser().Post("/Home/forgotPassword", "email", email)));
            // The message is found by the address in angle brackets, as it stands in the To
            // header; the GUID address keeps the match single, and "secret" is the password
            // SignUpAndLogIn used.
            Assert.Contains("The Password You Saved While making your Account is : secret", Mail("<" + email + ">"));
            Assert.Contains("No user found with provided email.", Text(new Browser().Post("/Home/forgotPassword", "email", "nobody@mail.test")));
        }

        [Fact]
        public void ChangePassword()
        {
            var browser = new Browser();
            var email = browser.SignUpAndLogIn();
            Assert.Contains("Password does not match!!!!", Text(browser.Post("/Home/update1", "pass", "newpass", "pass2", "other")));
            // A matching pair redirects to /, and a fresh session logging in with newpass shows
            // the stored password really changed.
            Assert.Equal("/", Location(browser.Post("/Home/update1", "pass", "newpass", "pass2", "newpass")));
            Assert.Equal("/Home/home", Location(new Browser().Post("/Home/Login1", "email", email, "pass", "newpass")));
        }

        [Fact]
        public void LogOut()
        {
            var browser = new Browser();
            browser.SignUpAndLogIn();
            // Logging out lands on a page offering "Log in", and home then redirects to /.
            Assert.Contains("Log in", Text(browser.Get("/Home/logout")));
            Assert.Equal("/", Location(browser.Get("/Home/home")));
        }
    }
}
