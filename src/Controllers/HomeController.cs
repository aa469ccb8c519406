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
        AirlineEntities db = new AirlineEntities();
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult home()
        {
            if (Session["pid"] == null)
                return RedirectToAction("index");
            return View();
        }
        [HttpPost]
        public ActionResult Login1()
        {
            var email = Request["email"];
            var password = Request["pass"];

            var ou = db.Passengers.Where(x => x.email == email);
            if (ou.Any())
            {
               
                    var a = ou.Single();
                    if (a.password.Equals(password)) {
                        Session["pid"] = a.pid;
                        return RedirectToAction("home", "Home");
                    }
                        
                    
            }
            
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

            var flights = db.Flights.Where(a=>a.source==Source && a.destination==Destination);
            
            if( !flights.Any())
            {
                ViewBag.Error = "Provided locations are wrong!";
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
                var a = flights.Single();
                if (DateTime.Parse(a.dep_date.ToString()) > DateTime.Now)
                    ViewBag.Status = "flight will take off on  : "+a.dep_date ;
                else if (a.arr_date > DateTime.Now)
                    ViewBag.Status = "flight is in the air and will land on: " + a.arr_date;
                else
                    ViewBag.Status2 = "flight has already landed on: " + a.arr_date;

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
            Boolean c = true;
            if (String.IsNullOrEmpty(p.phone))
            {
                ModelState.AddModelError("phone", "Phone number Required");
                c = false;
            }
            if (String.IsNullOrEmpty(p.name))
            {
                ModelState.AddModelError("Name", "UserName Required");
                c = false;
            }

            if (String.IsNullOrEmpty(p.password))
            {
                ModelState.AddModelError("password", "Password should be atleast 4 characters long");
                c = false;
            }
            else if (p.password.Length < 4)
            {
                ModelState.AddModelError("password", "Password should be atleast 4 characters long");
                c = false;
            }

            if(String.IsNullOrEmpty(p.cnic))
            {
                ModelState.AddModelError("Cnic", "Cnic Required");
                c = false;
            }
            else if(p.cnic.Length < 13 || p.cnic.Length > 13)
            {
                ModelState.AddModelError("Cnic", "Cnic should be atleast 13 characters long");
                c = false;
            }

            if (String.IsNullOrEmpty(p.city))
            {
                ModelState.AddModelError("city", "city name Required");
                c = false;
            }
            if (String.IsNullOrEmpty(p.country))
            {
                ModelState.AddModelError("country", "country name Required");
                c = false;
            }
            if (String.IsNullOrEmpty(p.email))
            {
                ModelState.AddModelError("email", "email Required");
                c = false;
            }

            if (c)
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

            var ou = db.Passengers.Where(x => x.pid == pid).Single(); ;
            return View(ou);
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
            Session.Clear();
            return View("Index");
        }

        public ActionResult bookFlight(int fid)
        {
            if (Session["pid"] == null)
                return RedirectToAction("index");
            var ai = db.Flights.Where(a => a.fid == fid).Single();
            int pid = int.Parse(Session["pid"].ToString());
            Ticket ticket = new Ticket();
            ticket.tpid = pid;
            var cni = db.Passengers.Where(x => x.pid == pid).Select(x => x.cnic).Single();
            if (ai.avaliable_seats == 0)
            {
                ViewBag.Empty = "The Flight Cannot Be Booked All Tickets Are Sold";
                return View("Book");
            }
            ticket.tcnic = cni;
            ticket.a_date = ai.arr_date;
            ticket.d_date = ai.dep_date;
            ticket.source = ai.source;
            ticket.destination = ai.destination;
            ticket.cost = ai.seat_cost;
            ai.avaliable_seats = ai.avaliable_seats - 1;
            db.Entry(ai).State = System.Data.Entity.EntityState.Modified;
            db.Tickets.Add(ticket);
            db.SaveChanges();
         

            return RedirectToAction("userPage");
        }

        public JsonResult checkEmail(string email)
        {
            var count = db.Passengers.Where(x => x.email == email);

            if (count.Any())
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
            var ou = db.Passengers.Where(x => x.email == email);
            if (!ou.Any())
            {
                ViewBag.status = ("No user found with provided email.");
                return View();
            }
            
                try
                {
                    MailAddress fromemail = new MailAddress("support@flightdesk.example", "FLIGHT DESK");
                    MailAddress toemail = new MailAddress(ou.Single().email, ou.Single().name);

                    string body = "The Password You Saved While making your Account is : " + ou.Single().password;

                    var smtp = new SmtpClient
                    {
                        Port = 587,
                        EnableSsl = true,
                        DeliveryMethod = SmtpDeliveryMethod.Network,
                        UseDefaultCredentials = false,
                        Credentials = new NetworkCredential(fromemail.Address, "<SMTP_PASSWORD>")
                    };

                    using (var messagel = new MailMessage(fromemail, toemail)
                    {
                        Subject = "Email For Password Recovery",
                        Body = body
                    })
                        smtp.Send(messagel);

                    ViewBag.status = ("Password sent to the email");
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
            int pconid = int.Parse(Session["pid"].ToString());
            var mess = Request["message"];
            Feedback f = new Feedback();
            f.fpid = pconid;
            f.message = mess;
            f.subdate = DateTime.Now;
            db.Feedbacks.Add(f);
            db.SaveChanges();


            try
            {

                var fromEmail = new MailAddress("support@flightdesk.example", "FLIGHT DESK");
                var toEmail = new MailAddress("support@flightdesk.example", "FLIGHT DESK");

                string body = "Incomming Contact message! \n Passengerid :" + pconid +"\nContent : \n" + mess;

                var smtp = new SmtpClient
                {
                    Port = 587,
                    EnableSsl = true,
                    DeliveryMethod = SmtpDeliveryMethod.Network,
                    UseDefaultCredentials = false,
                    Credentials = new NetworkCredential(fromEmail.Address, "<SMTP_PASSWORD>")
                };

                using (var messagel = new MailMessage(fromEmail, toEmail)
                {
                    Subject = "Email For Contact Message",
                    Body = body
                })
                    smtp.Send(messagel);
            }
            catch (Exception)
            {
                ViewBag.status = ("Error in sending email");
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
            var pop = Request["pass"];
            var pop2 = Request["pass2"];
            int pid = int.Parse(Session["pid"].ToString());
            var b = db.Passengers.Where(a=>a.pid==pid).Single();
            
                if (pop == pop2)
                {
                    b.password = pop;
                    db.Entry(b).State = System.Data.Entity.EntityState.Modified;
                    db.SaveChanges();
                    return RedirectToAction("Index", "Home");

                }
            
            ViewBag.Error = "Password does not match!!!!";
            return View("Index");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    
}
