CREATE TABLE Admins (aid INTEGER PRIMARY KEY, name TEXT, password TEXT);
CREATE TABLE Flights (fid INTEGER PRIMARY KEY, source TEXT, destination TEXT, dep_date DATETIME, arr_date DATETIME, avaliable_seats INTEGER, flight_cost INTEGER, seat_cost INTEGER);
CREATE TABLE Jets (jid INTEGER PRIMARY KEY, j_capacity TEXT, luggage_capacity TEXT, fuel_capacity TEXT);
CREATE TABLE Passengers (pid INTEGER PRIMARY KEY, name TEXT, email TEXT, password TEXT, phone TEXT, cnic TEXT, city TEXT, country TEXT);
CREATE TABLE Tickets (tid INTEGER PRIMARY KEY, source TEXT, destination TEXT, cost INTEGER, tpid INTEGER NOT NULL, tcnic TEXT, a_date DATETIME, d_date DATETIME);
CREATE TABLE Feedbacks (fbid INTEGER PRIMARY KEY, message TEXT, subdate DATETIME, fpid INTEGER);
INSERT INTO Admins (name, password) VALUES ('admin', 'admin');
