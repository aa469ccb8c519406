/*
 * An airline web site's passenger actions: sign-up, login, flight search and booking, ticket list
 * and cancellation, flight status, feedback and password recovery by email. Login1 stores the
 * passenger id in Session["pid"], and most actions redirect to index when it is missing; logout
 * clears it. Every action shares one AirlineEntities context, created with the controller and
 * released in Dispose. Booking runs in order: Book GET shows the search form, Book POST lists
 * matching flights, bookFlight creates a ticket and takes one seat, userPage lists the tickets
 * with a total, and userPage1 removes one.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using WebApplication4.Models;
using System.Net.Mail;
using System.Net;

namespace WebApplication4.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// The controller's single data context, used by every query and SaveChanges call below and
        /// disposed in Dispose.
        /// </summary>
        AirlineEntities db = new AirlineEntities();
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult home()
        {
            // A null pid means nobody has logged in during this session.
            if (Session["pid"] == null)
                return RedirectToAction("index");
            return View();
        }
        [HttpPost]
        public ActionResult Login1()
        {
            var email = Request["email"];
            var password = Request["pass"];

            // The query is deferred, so Any and Single each run it against the database. Single
            // throws InvalidOperationException when more than one passenger has this email.
            var passengers = db.Passengers.Where(x => x.email == email);
            if (passengers.Any())
            {
               
                    var passenger = passengers.Single();
                    if (passenger.password.Equals(password)) {
                        // The id is stored as an object. Later actions read it back through
                        // ToString and int.Parse.
                        Session["pid"] = passenger.pid;
                        return RedirectToAction("home", "Home");
                    }
                        
                    
            }
            
            // An unknown email and a wrong password both reach this line and get the same message.
            ViewBag.Error = "invalid username/password";
            return View("Index");
        }

        public ActionResult Book()
        {
            if (Session["pid"] == null)
            {
                return RedirectToAction("index");

            }
           
            return View();
        }
        [HttpPost]
       public ActionResult Book(string Source, string Destination)
        {

            // Both names must match exactly. The query runs twice, once for Any and once for
            // ToList.
            var flights = db.Flights.Where(a=>a.source==Source && a.destination==Destination);
            
            if( !flights.Any())
            {
                ViewBag.Error = "Provided locations are wrong!";
                // Renders the search form again with no model and only the error.
                return View("Book");
                
            }
            return View(flights.ToList());
        }

        public ActionResult Status()
        {
            if (Session["pid"] == null)
                return RedirectToAction("index");
            return View();
        }
        [HttpPost]
        public ActionResult Status1()
        {
            // Only an empty field is caught here. int.Parse below throws if the field is missing
            // or not a number.
            if (Request["F_ID"] == "")
            {
                ViewBag.Status = "No such flight exist";
                return View("Status");
            }
           
                
            
            int  fid = int.Parse(Request["F_ID"]);
            var flights = db.Flights.Where(x=>x.fid == fid);
            if(!flights.Any())
            {
                ViewBag.Status = "No such flight exist";
            }
            else
            {
                var flight = flights.Single();
                // The phase comes from comparing both times with the server's local clock. For
                // example, with departure at 10:00, arrival at 12:00 and now 11:00, the first test
                // fails and the second passes, so the flight is "in the air". The landed case
                // writes Status2, not Status.
                if (flight.dep_date > DateTime.Now)
                    ViewBag.Status = "flight will take off on  : "+flight.dep_date ;
                else if (flight.arr_date > DateTime.Now)
                    ViewBag.Status = "flight is in the air and will land on: " + flight.arr_date;
                else
                    ViewBag.Status2 = "flight has already landed on: " + flight.arr_date;

            }
            return View("Status");
        }

        public ActionResult signup()
        {
            return View();
        }
        [HttpPost]
        public ActionResult signup1(Passenger p)
        {
            // Stays true only if every check passes. The checks do not stop at the first failure,
            // so all missing fields are reported together.
            Boolean valid = true;
            if (String.IsNullOrEmpty(p.phone))
            {
                ModelState.AddModelError("phone", "Phone number Required");
                valid = false;
            }
            if (String.IsNullOrEmpty(p.name))
            {
                ModelState.AddModelError("Name", "UserName Required");
                valid = false;
            }

            if (String.IsNullOrEmpty(p.password))
            {
                ModelState.AddModelError("password", "Password should be atleast 4 characters long");
                valid = false;
            }
            else if (p.password.Length < 4)
            {
                ModelState.AddModelError("password", "Password should be atleast 4 characters long");
                valid = false;
            }

            if(String.IsNullOrEmpty(p.cnic))
            {
                ModelState.AddModelError("Cnic", "Cnic Required");
                valid = false;
            }
            else if(p.cnic.Length < 13 || p.cnic.Length > 13)
            {
                ModelState.AddModelError("Cnic", "Cnic should be atleast 13 characters long");
                valid = false;
            }

            if (String.IsNullOrEmpty(p.city))
            {
                ModelState.AddModelError("city", "city name Required");
                valid = false;
            }
            if (String.IsNullOrEmpty(p.country))
            {
                ModelState.AddModelError("country", "country name Required");
                valid = false;
            }
            if (String.IsNullOrEmpty(p.email))
            {
                ModelState.AddModelError("email", "email Required");
                valid = false;
            }

            // The passenger is saved only when all checks pass, and then sent to the login page.
            // Otherwise the form is shown again with p, so the entered values stay filled in.
            if (valid)
            {
                db.Passengers.Add(p);
                db.SaveChanges();
                return RedirectToAction("index");
            }
            return View("signup", p);
        }

        public ActionResult Contact()
        {
            if (Session["pid"] == null)
            {
                return RedirectToAction("index");

            }
            int pid = int.Parse(Session["pid"].ToString());

            // Single throws if no passenger has the session's id.
            var passenger = db.Passengers.Where(x => x.pid == pid).Single();
            return View(passenger);
        }
        public ActionResult Schedules()
        {
            if (Session["pid"] == null)
            {
                return RedirectToAction("index");

            }
            var flights = db.Flights.ToList();
            return View(flights);
        }
        public ActionResult userPage()
        {
            if (Session["pid"] == null)
            {
                return RedirectToAction("index");

            }
            int pid = int.Parse(Session["pid"].ToString());
            // Deferred until ToList at the end. The total below is worked out by a separate query
            // in the database.
            var tickets = db.Tickets.Where(a => a.tpid == pid);

            var total = db.Tickets.Where(o => o.tpid == pid).Sum( o => o.cost);

            ViewBag.Total = "Your Total Amount Is : " + total + " For The Above Flights";
            return View(tickets.ToList());
        }
        public ActionResult userPage1()
        {
            if (Session["pid"] == null)
            {
                return RedirectToAction("index");

            }
            int pid = int.Parse(Session["pid"].ToString());
            int tid = int.Parse(Request["tId"]);

                // Find looks up the ticket by key. A ticket is removed only if it belongs to the
                // logged-in passenger. For an unknown id or another passenger's ticket, nothing
                // changes, but the redirect still happens.
                var tick = db.Tickets.Find(tid);
                if (tick != null && tick.tpid == pid)
                {
                    db.Tickets.Remove(tick);
                    db.SaveChanges();
                }
           

            return RedirectToAction("userPage");
        }

        public ActionResult logout()
        {
            // Clear drops pid and every other session value. Index is then rendered directly, not
            // through a redirect.
            Session.Clear();
            return View("Index");
        }

        public ActionResult bookFlight(int fid)
        {
            if (Session["pid"] == null)
                return RedirectToAction("index");
            // Single throws for a fid with no flight.
            var flight = db.Flights.Where(a => a.fid == fid).Single();
            int pid = int.Parse(Session["pid"].ToString());
            Ticket ticket = new Ticket();
            ticket.tpid = pid;
            var cnic = db.Passengers.Where(x => x.pid == pid).Select(x => x.cnic).Single();
            // This check runs after both lookups. A sold-out flight shows the Book view with
            // ViewBag.Empty and creates no ticket.
            if (flight.avaliable_seats == 0)
            {
                ViewBag.Empty = "The Flight Cannot Be Booked All Tickets Are Sold";
                return View("Book");
            }
            // The ticket keeps its own copy of the flight's route, times and seat cost, taken at
            // booking time.
            ticket.tcnic = cnic;
            ticket.a_date = flight.arr_date;
            ticket.d_date = flight.dep_date;
            ticket.source = flight.source;
            ticket.destination = flight.destination;
            ticket.cost = flight.seat_cost;
            // One seat is taken, so 5 available becomes 4. The flight is marked Modified, and the
            // ticket is added so a single SaveChanges writes both.
            flight.avaliable_seats = flight.avaliable_seats - 1;
            db.Entry(flight).State = System.Data.Entity.EntityState.Modified;
            db.Tickets.Add(ticket);
            db.SaveChanges();
         

            return RedirectToAction("userPage");
        }

        /// <summary>
        /// Returns true when the email is already used by a passenger and false when it is free.
        /// AllowGet lets the JSON be returned to a GET request.
        /// </summary>
        public JsonResult checkEmail(string email)
        {
            var passengers = db.Passengers.Where(x => x.email == email);

            if (passengers.Any())
            {
                return Json(true, JsonRequestBehavior.AllowGet);
            }
            else
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }

        }

        [HttpPost]
        public ActionResult forgotPassword(string email)
        {
            // This POST handles the recovery form. The GET overload below only shows the form to
            // users who are not logged in.
            var passengers = db.Passengers.Where(x => x.email == email);
            if (!passengers.Any())
            {
                ViewBag.status = ("No user found with provided email.");
                return View();
            }
            
                try
                {
                    MailAddress fromemail = new MailAddress("support@flightdesk.example", "FLIGHT DESK");
                    // Each Single call runs the query again. An email shared by two passengers
                    // makes Single throw.
                    MailAddress toemail = new MailAddress(passengers.Single().email, passengers.Single().name);

                    string body = "The Password You Saved While making your Account is : " + passengers.Single().password;

                    // The host is not set here. The parameterless SmtpClient constructor reads it
                    // from the application's mail configuration.
                    var smtp = new SmtpClient
                    {
                        Port = 587,
                        EnableSsl = true,
                        DeliveryMethod = SmtpDeliveryMethod.Network,
                        UseDefaultCredentials = false,
                        Credentials = new NetworkCredential(fromemail.Address, "<SMTP_PASSWORD>")
                    };

                    using (var message = new MailMessage(fromemail, toemail)
                    {
                        Subject = "Email For Password Recovery",
                        Body = body
                    })
                        smtp.Send(message);

                    ViewBag.status = ("Password sent to the email");
                    // On success the login page is shown with the status. A failed send falls
                    // through to the getpassword view with an error status instead.
                    return View("Index");

                }
                catch (Exception)
                {
                    ViewBag.status = ("Error in sending email");
                }
                return View("getpassword");
            }
        

        public ActionResult forgotPassword()
        {
            // A logged-in passenger is sent away from the recovery page.
            if(Session["pid"] != null)
            {
                return RedirectToAction("index");
            }
            return View();
        }

        [HttpPost]
        public ActionResult Contact1()
        {
            if (Session["pid"] == null)
                return RedirectToAction("index");
            int pid = int.Parse(Session["pid"].ToString());
            var text = Request["message"];
            // The feedback row is saved before the email is tried, so it stays stored even if
            // sending fails.
            Feedback f = new Feedback();
            f.fpid = pid;
            f.message = text;
            f.subdate = DateTime.Now;
            db.Feedbacks.Add(f);
            db.SaveChanges();


            try
            {

                var fromEmail = new MailAddress("support@flightdesk.example", "FLIGHT DESK");
                var toEmail = new MailAddress("support@flightdesk.example", "FLIGHT DESK");

                // Sent to the site's own mailbox with the passenger id and the message text.
                string body = "Incomming Contact message! \n Passengerid :" + pid +"\nContent : \n" + text;

                var smtp = new SmtpClient
                {
                    Port = 587,
                    EnableSsl = true,
                    DeliveryMethod = SmtpDeliveryMethod.Network,
                    UseDefaultCredentials = false,
                    Credentials = new NetworkCredential(fromEmail.Address, "<SMTP_PASSWORD>")
                };

                using (var message = new MailMessage(fromEmail, toEmail)
                {
                    Subject = "Email For Contact Message",
                    Body = body
                })
                    smtp.Send(message);
            }
            catch (Exception)
            {
                ViewBag.status = ("Error in sending email");
                // On a failed send the Contact view is rendered directly with the error. On
                // success the redirect goes through the Contact GET action, which loads the
                // passenger again.
                return View("Contact");
            }
            return RedirectToAction("Contact");
        }
        public ActionResult Update()
        {

            if (Session["pid"] == null)
                return RedirectToAction("index");
            return View();
        }
        [HttpPost]
        public ActionResult update1() {
            if (Session["pid"] == null)
                return RedirectToAction("index");
            var pass = Request["pass"];
            var pass2 = Request["pass2"];
            int pid = int.Parse(Session["pid"].ToString());
            var passenger = db.Passengers.Where(a=>a.pid==pid).Single();
            
                // The new password is stored only when both fields are equal. Otherwise the login
                // page is shown with an error, and the session stays active.
                if (pass == pass2)
                {
                    passenger.password = pass;
                    db.Entry(passenger).State = System.Data.Entity.EntityState.Modified;
                    db.SaveChanges();
                    return RedirectToAction("Index", "Home");

                }
            
            ViewBag.Error = "Password does not match!!!!";
            return View("Index");
        }

        protected override void Dispose(bool disposing)
        {
            // disposing is true when the controller itself is disposed, which releases the shared
            // context.
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    
}
