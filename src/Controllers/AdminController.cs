/*
 * Admin-side controller that logs an admin in by name and password, records the admin's id in
 * Session["aid"], and gates the flight, jet, admin-account and feedback pages on that key. Each
 * action reads its inputs from Request by field name, parses numbers and dates with int.Parse and
 * DateTime.Parse, and writes through the one AirlineEntities context the controller holds. The
 * list pages MF, MJ and S are where add, delete and edit actions redirect afterwards, or re-render
 * with a ViewBag error. AdminLogin1 must succeed before any gated action will render, and Alogout
 * clears the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using WebApplication4.Models;

namespace WebApplication4.Controllers
{
    public class AdminController : Controller
    {
        /// <summary>
        /// One context per controller instance, shared by every action in the request and released
        /// in Dispose.
        /// </summary>
        AirlineEntities db = new AirlineEntities();

       
        public ActionResult Index()
        {
            return View();
        }
        [HttpPost]
        public ActionResult AdminLogin1()
        {
            string name = Request["name"];
            string pass = Request["pass"];

            // Any and Single each run their own query; if two admins share a name, Single throws
            // instead of logging in.
            if (db.Admins.Where(x => x.name == name).Any())
            {
                Admin item = db.Admins.Where(x => x.name == name).Single();
                // Exact, case-sensitive comparison; an unknown name and a wrong password both fall
                // through to the same error.
                if (item.password.Equals(pass))
                {
                    // Gated actions test only that this key is non-null, not its value.
                    Session["aid"] = item.aid;
                    return RedirectToAction("admin", "Admin");
                }

            }
            ViewBag.Error = "invalid username/password";

            return View("Index");
        }

        public ActionResult admin()
        {
            if (Session["aid"] == null)
            {
                return RedirectToAction("index", "Admin");
            }
            return View();
        }



        public ActionResult MF()
        {
            if (Session["aid"] == null)
            {
                return RedirectToAction("index", "Admin");
            }
            return View(db.Flights.ToList());
        }




        public ActionResult MF1()
        {
            if (Session["aid"] == null)
            {
                return RedirectToAction("index", "Admin");
            }
            // A missing or non-numeric field makes int.Parse or DateTime.Parse throw before
            // anything is saved.
            int fid = int.Parse(Request["F_ID"]);
            string source = Request["Source"];
            string destination = Request["Destination"];
            DateTime ddate = DateTime.Parse(Request["dDate"]);
            DateTime adate = DateTime.Parse(Request["aDate"]);
            int aseats = int.Parse(Request["aSeats"]);
            int fcost = int.Parse(Request["fCost"]);
            int scost = int.Parse(Request["sCost"]);

            // Either date earlier than the current time rejects the form; for example, a departure
            // of yesterday re-renders the list with the error and adds nothing.
            if (ddate < DateTime.Now || adate < DateTime.Now)
            {
                ViewBag.Error = "Previous dates cannot be used";
                return View("MF", db.Flights.ToList());
            }
            else
            {
                // The key fid comes from the form, so the admin chooses the new flight's id.
                Flight item = new Flight() { fid = fid, source = source, destination = destination, dep_date = ddate, arr_date = adate, avaliable_seats = aseats, flight_cost = fcost, seat_cost = scost };

                db.Flights.Add(item);
                db.SaveChanges();

                // Redirecting makes MF reload the list from the database, now including the new
                // row.
                return RedirectToAction("MF", "Admin");
            }

        }




        public ActionResult MF2()
        {
            if (Session["aid"] == null)
            {
                return RedirectToAction("index", "Admin");
            }
            int fid = int.Parse(Request["F_ID"]);
            // Find returns null for an unknown id, so deleting a missing flight just returns to
            // the list.
            Flight item = db.Flights.Find(fid);
            if (item != null)
            {
                db.Flights.Remove(item);
                db.SaveChanges();
            }
            return RedirectToAction("MF", "Admin");
        }

        public ActionResult EF()
        {
            if (Session["aid"] == null)
            {
                return RedirectToAction("index", "Admin");
            }
            return View();
        }
        [HttpPost]
        public ActionResult EF1()
        {
            if (Session["aid"] == null)
            {
                return RedirectToAction("index", "Admin");
            }
            // An empty or absent fid skips the update and goes back to the list.
            if (string.IsNullOrEmpty(Request["fid"]))
            {
                return RedirectToAction("MF", "Admin");
            }
            else
            {
                int fid = int.Parse(Request["fid"]);
                // Single throws if no flight has this id.
                Flight item = db.Flights.Where(x => x.fid == fid).Single();

                string source = Request["Source"];
                string destination = Request["Destination"];
                DateTime ddate = DateTime.Parse(Request["dDate"]);
                DateTime adate = DateTime.Parse(Request["aDate"]);
                int aseats = int.Parse(Request["aSeats"]);
                int fcost = int.Parse(Request["fCost"]);
                int scost = int.Parse(Request["sCost"]);

                item.source = source;
                item.destination = destination;
                item.dep_date = ddate;
                item.arr_date = adate;
                item.avaliable_seats = aseats;
                item.flight_cost = fcost;
                item.seat_cost = scost;
                // Marking the entity Modified makes SaveChanges write every column, not only the
                // changed ones.
                db.Entry(item).State = System.Data.Entity.EntityState.Modified;
                db.SaveChanges();
                // With no controller name given, the redirect stays on this controller.
                return RedirectToAction("MF");
            }

        }
        public ActionResult MJ()
        {
            if (Session["aid"] == null)
            {
                return RedirectToAction("index");
            }
            return View(db.Jets.ToList());
        }


        public ActionResult MJ1()
        {
            if (Session["aid"] == null)
            {
                return RedirectToAction("index", "Admin");
            }
            int jid = int.Parse(Request["J_ID"]);
            // Capacities are stored as the raw strings from the form; only J_ID is parsed.
            string j_cap = Request["J_Capacity"];
            string fuel_cap = Request["Fuel_Capacity"];
            string luggage_cap = Request["Luggage_Capacity"];
            Jet item = new Jet() { jid = jid, j_capacity = j_cap, fuel_capacity = fuel_cap, luggage_capacity = luggage_cap };

            db.Jets.Add(item);
            db.SaveChanges();

            return RedirectToAction("MJ", "Admin");
        }


        public ActionResult MJ2()
        {
            if (Session["aid"] == null)
            {
                return RedirectToAction("index", "Admin");
            }
            int jid = int.Parse(Request["J_ID"]);
            Jet item = db.Jets.Find(jid);
            if (item != null)
            {
                db.Jets.Remove(item);
                db.SaveChanges();
            }
            return RedirectToAction("MJ", "Admin");
        }

        public ActionResult S()
        {
            if (Session["aid"] == null)
            {
                return RedirectToAction("index", "Admin");
            }
            return View(db.Admins.ToList());
        }


        public ActionResult S1()
        {
            if (Session["aid"] == null)
            {
                return RedirectToAction("index", "Admin");
            }
            string pass = Request["pass"];
            string pass2 = Request["pass2"];
            // Changes the password of the logged-in admin, whose id comes from the session rather
            // than the form.
            int aid = int.Parse(Session["aid"].ToString());
            Admin item = db.Admins.Where(a => a.aid == aid).Single();

            if (pass == pass2)
            {
                item.password = pass;
                db.Entry(item).State = System.Data.Entity.EntityState.Modified;
                db.SaveChanges();
                return RedirectToAction("S", "Admin");
            }
            else
            {
                ViewBag.Error = "Password does not match!!!!";
                // The view is rendered directly, not redirected, so the ViewBag error reaches it.
                return View("S", db.Admins.ToList());
            }
        }

        public ActionResult S2()
        {
            if (Session["aid"] == null)
            {
                return RedirectToAction("index", "Admin");
            }
            string adId = Request["adId"];
            string pass = Request["pass"];
            string pass2 = Request["pass2"];

            // The new admin is built before the check but only added when both passwords match.
            Admin item = new Admin() { name = adId, password = pass };
            if (pass == pass2)
            {

                db.Admins.Add(item);
                db.SaveChanges();
            }
            else
            {
                ViewBag.Error2 = "password does not match!!!!";
            }


            // Success and mismatch both re-render S with a fresh list, so Error2 shows on a
            // mismatch.
            return View("S", db.Admins.ToList());
        }
        public ActionResult S3()
        {
            if (Session["aid"] == null)
            {
                return RedirectToAction("index", "Admin");
            }
            int aid = int.Parse(Request["aid"]);
            Admin item = db.Admins.Find(aid);
            if (item != null)
            {
                db.Admins.Remove(item);
                db.SaveChanges();
            }
            return RedirectToAction("S", "Admin");
        }

        public ActionResult Book()
        {
            // Checks Session["pid"], not "aid", so an admin session alone does not open this page.
            if (Session["pid"] == null)
            {
                return RedirectToAction("index", "Admin");
            }
            return View();
        }
        public ActionResult Alogout()
        {
            // Removes "aid" and every other session key, so gated actions redirect to the login
            // page afterwards.
            Session.Clear();
            return View("Index");
        }


        public ActionResult editFlight(int fid)
        {
            // The query is deferred; Any and Single each hit the database.
            var item = db.Flights.Where(x => x.fid == fid);
            if (item.Any())
            {
                // Renders the EF view prefilled with the matching flight; no match returns to the
                // list.
                return View("EF", item.Single());
            }
            else
            {
                return RedirectToAction("MF", "Admin");
            }
        }

        public ActionResult editJets(int jid)
        {
            var item = db.Jets.Where(x => x.jid == jid);
            if (item.Any())
            {
                return View("EJ", item.Single());
            }
            else
            {
                return RedirectToAction("MJ", "Admin");
            }
        }
        public ActionResult EJ()
        {
            if (Session["aid"] == null)
            {
                return RedirectToAction("index", "Admin");
            }
            return View();
        }
        [HttpPost]
        public ActionResult EJ1()
        {
            if (Session["aid"] == null)
            {
                return RedirectToAction("index", "Admin");
            }
            // An empty or absent J_ID skips the update and goes back to the jet list.
            if (string.IsNullOrEmpty(Request["J_ID"]))
            {
                return RedirectToAction("MJ", "Admin");
            }
            else
            {
                int jid = int.Parse(Request["J_ID"]);
                // Single throws if no jet has this id.
                Jet item = db.Jets.Where(x => x.jid == jid).Single();

                string j_cap = Request["J_Capacity"];
                string luggage_cap = Request["Luggage_Capacity"];
                string fuel_cap = Request["Fuel_capacity"];

                item.j_capacity = j_cap;
                item.luggage_capacity = luggage_cap;
                item.fuel_capacity = fuel_cap;

                db.Entry(item).State = System.Data.Entity.EntityState.Modified;
                db.SaveChanges();
                return RedirectToAction("MJ", "Admin");
            }

        }
        public ActionResult Feedback()
        {
            if (Session["aid"] == null)
            {
                return RedirectToAction("index", "Admin");
            }
            return View(db.Feedbacks.ToList());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the context that every action shares.
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
