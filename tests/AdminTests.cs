/*
 * Drives the admin pages of the running site through Browser sessions, each test opening fresh
 * sessions and using random ids or GUID names so its records can't clash with other runs. Most
 * tests first show that a cookie-less session posting to a protected action is bounced to /Admin.
 * They then take the logged-in path with the seeded admin/admin account and read the listing pages
 * back to confirm each add, edit or delete.
 */
using static WebApplication4.Tests.Browser;

namespace WebApplication4.Tests
{
    public class AdminTests
    {
        [Fact]
        public void AdminLogInAndDashboard()
        {
            var admin = new Browser();
            // Without a session the dashboard answers with a redirect, which Browser doesn't
            // follow, so the Location header itself is compared.
            Assert.Equal("/Admin", Location(admin.Get("/Admin/admin")));
            Assert.Contains("invalid username/password", Text(admin.Post("/Admin/AdminLogin1", "name", "admin", "pass", "wrong")));
            // AdminLogIn returns the login reply's redirect target; /Admin/admin means the account
            // was accepted, and the session cookie is kept for the next request.
            Assert.Equal("/Admin/admin", admin.AdminLogIn());
            Assert.Contains("/Admin/Feedback", Text(admin.Get("/Admin/admin")));
        }

        [Fact]
        public void AddEditAndDeleteFlight()
        {
            var admin = new Browser();
            admin.AdminLogIn();
            var fid = AddFlight("Lahore", "Dubai", 5).ToString();
            // Each new Browser has no cookies, so adding, editing and deleting must all redirect
            // to /Admin without touching the flight.
            foreach (var action in new[] { "MF1", "EF1", "MF2" })
                Assert.Equal("/Admin", Location(new Browser().Post("/Admin/" + action, "F_ID", fid, "fid", fid)));
            Assert.Contains("value=\"Dubai\"", Text(admin.Get("/Admin/editFlight?fid=" + fid)));
            Assert.Equal("/Admin/MF", Location(admin.Post("/Admin/EF1", "fid", fid, "Source", "Lahore", "Destination", "Edited" + fid,
                "dDate", "2099-02-01T10:00", "aDate", "2099-02-01T14:00", "aSeats", "5", "fCost", "900", "sCost", "150")));
            Assert.Contains("Edited" + fid, Text(admin.Get("/Admin/MF")));
            // An empty fid still redirects back to the flight list.
            Assert.Equal("/Admin/MF", Location(admin.Post("/Admin/EF1", "fid", "")));
            // A 2020 departure lies in the past, so the add is refused and the form comes back
            // with the date message.
            Assert.Contains("Previous dates cannot be used", Text(admin.Post("/Admin/MF1", "F_ID", "1", "Source", "A", "Destination", "B",
                "dDate", "2020-01-01T10:00", "aDate", "2099-02-01T10:00", "aSeats", "5", "fCost", "900", "sCost", "150")));
            admin.Post("/Admin/MF2", "F_ID", fid);
            Assert.DoesNotContain("Edited" + fid, Text(admin.Get("/Admin/MF")));
        }

        [Fact]
        public void AddEditAndDeleteJet()
        {
            var admin = new Browser();
            admin.AdminLogIn();
            // A random id from 1000 up keeps repeated or parallel runs from hitting an existing
            // jet.
            var jid = Random.Shared.Next(1000, int.MaxValue).ToString();
            foreach (var action in new[] { "MJ1", "EJ1", "MJ2" })
                Assert.Equal("/Admin", Location(new Browser().Post("/Admin/" + action, "J_ID", jid)));
            Assert.Equal("/Admin/MJ", Location(admin.Post("/Admin/MJ1", "J_ID", jid, "J_Capacity", "180", "Fuel_Capacity", "9000", "Luggage_Capacity", "40")));
            Assert.Contains("value=\"9000\"", Text(admin.Get("/Admin/editJets?jid=" + jid)));
            admin.Post("/Admin/EJ1", "J_ID", jid, "J_Capacity", "190", "Fuel_capacity", "9500", "Luggage_Capacity", "45");
            // The jet list shows each jet as "id: capacity c, fuel f, luggage l", so this text
            // proves all three edited values were stored.
            Assert.Contains(jid + ": capacity 190, fuel 9500, luggage 45", Text(admin.Get("/Admin/MJ")));
            admin.Post("/Admin/MJ2", "J_ID", jid);
            Assert.DoesNotContain(jid + ":", Text(admin.Get("/Admin/MJ")));
        }

        [Fact]
        public void AddAdminChangeItsPasswordAndDeleteIt()
        {
            var admin = new Browser();
            admin.AdminLogIn();
            var name = Guid.NewGuid().ToString("N");
            // One field set is posted to all three actions so each anonymous request carries
            // usable input, and each must still redirect to /Admin.
            foreach (var action in new[] { "S1", "S2", "S3" })
                Assert.Equal("/Admin", Location(new Browser().Post("/Admin/" + action, "adId", name, "pass", "one", "pass2", "one", "aid", "0")));
            Assert.Contains("password does not match!!!!", Text(admin.Post("/Admin/S2", "adId", name, "pass", "one", "pass2", "two")));
            // With matching passwords the new admin's name shows in the response.
            Assert.Contains(name, Text(admin.Post("/Admin/S2", "adId", name, "pass", "one", "pass2", "one")));
            var added = new Browser();
            added.AdminLogIn(name, "one");
            Assert.Contains("Password does not match!!!!", Text(added.Post("/Admin/S1", "pass", "two", "pass2", "three")));
            // No admin id is posted, so the session decides whose password S1 changes; the next
            // line logs in with the new one.
            Assert.Equal("/Admin/S", Location(added.Post("/Admin/S1", "pass", "two", "pass2", "two")));
            Assert.Equal("/Admin/admin", new Browser().AdminLogIn(name, "two"));
            // Reads the id from the admin list, which shows entries as "id: name": the text before
            // ": name", after its last '>', e.g. "<li>42: abc" gives "42".
            var aid = Text(admin.Get("/Admin/S")).Split(": " + name)[0].Split('>').Last().Trim();
            admin.Post("/Admin/S3", "aid", aid);
            Assert.DoesNotContain(name, Text(admin.Get("/Admin/S")));
        }

        [Fact]
        public void FeedbackListsPassengersMessages()
        {
            var passenger = new Browser();
            passenger.SignUpAndLogIn();
            var message = "Message " + Guid.NewGuid();
            // The message comes from a passenger session; the admin session then finds it on the
            // feedback page.
            passenger.Post("/Home/Contact1", "message", message);
            var admin = new Browser();
            admin.AdminLogIn();
            Assert.Contains(message, Text(admin.Get("/Admin/Feedback")));
        }

        [Fact]
        public void AdminLogOut()
        {
            var admin = new Browser();
            admin.AdminLogIn();
            // Logging out shows the admin login page directly rather than redirecting.
            Assert.Contains("Admin log in", Text(admin.Get("/Admin/Alogout")));
            Assert.Equal("/Admin", Location(admin.Get("/Admin/admin")));
        }

        [Fact]
        public void AdminBookNeedsPassengerSession()
        {
            var browser = new Browser();
            Assert.Equal("/Admin", Location(browser.Get("/Admin/Book")));
            browser.SignUpAndLogIn();
            // Once a passenger is logged in, /Admin/Book serves a search form posting to
            // /Home/Book, so this page depends on the passenger session, not an admin one.
            Assert.Contains("action=\"/Home/Book\"", Text(browser.Get("/Admin/Book")));
        }
    }
}
