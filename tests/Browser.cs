using System.Net;

namespace WebApplication4.Tests
{
    // A browser session on the running site: keeps its cookies and does not follow redirects.
    public class Browser
    {
        readonly HttpClient http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false })
        { BaseAddress = new Uri("http://127.0.0.1:8080") };

        public HttpResponseMessage Get(string path) => http.GetAsync(path).Result;

        public HttpResponseMessage Post(string path, params string[] fields)
        {
            var form = new Dictionary<string, string>();
            for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
            return http.PostAsync(path, new FormUrlEncodedContent(form)).Result;
        }

        public static string Text(HttpResponseMessage response) => response.Content.ReadAsStringAsync().Result;

        public static string Location(HttpResponseMessage response) => response.Headers.Location?.OriginalString;

        // Signs a new passenger up through the site and logs in; returns the email.
        public string SignUpAndLogIn()
        {
            var email = Guid.NewGuid().ToString("N") + "@mail.test";
            Post("/Home/signup1", "name", "Ann", "email", email, "password", "secret", "phone", "123",
                "cnic", "1234567890123", "city", "Lahore", "country", "PK");
            Assert.Equal("/Home/home", Location(Post("/Home/Login1", "email", email, "pass", "secret")));
            return email;
        }

        public string AdminLogIn(string name = "admin", string password = "admin") =>
            Location(Post("/Admin/AdminLogin1", "name", name, "pass", password));

        // Logs in as the seeded admin and adds a flight through the admin pages; returns its number.
        public static int AddFlight(string source, string destination, int seats)
        {
            var admin = new Browser();
            admin.AdminLogIn();
            var fid = Random.Shared.Next(1000, int.MaxValue);
            Assert.Equal("/Admin/MF", Location(admin.Post("/Admin/MF1", "F_ID", fid.ToString(), "Source", source, "Destination", destination,
                "dDate", "2099-01-01T10:00", "aDate", "2099-01-01T14:00", "aSeats", seats.ToString(), "fCost", "900", "sCost", "150")));
            return fid;
        }
    }
}
