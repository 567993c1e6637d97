-- The schema of EComNet, with a few rows for the catalogue and payment options.
-- sqlite3 EComNet.db < db/EComNet.sql
CREATE TABLE Class (Class_No INTEGER PRIMARY KEY, Class_Name TEXT);
CREATE TABLE Product (Product_No INTEGER PRIMARY KEY, Class_No INTEGER, Product_Name TEXT, Product_Des TEXT, Product_Price CURRENCY);
CREATE TABLE ShoppingCart (Cart_ID TEXT, Product_No INTEGER, Cart_Qty INTEGER);
CREATE TABLE Customer (Customer_ID TEXT PRIMARY KEY, Customer_Name TEXT, Customer_Pwd TEXT, Customer_Sex TEXT,
  Customer_Birthday TEXT, Customer_Tel TEXT, Customer_Address TEXT, Customer_Email TEXT, Customer_Code TEXT,
  Customer_Start TEXT DEFAULT '否');
CREATE TABLE Orders (Order_No INTEGER PRIMARY KEY AUTOINCREMENT, Customer_ID TEXT,
  Order_Date DATETIME DEFAULT (datetime('now','localtime')), Payment_No INTEGER, Translate_No INTEGER);
CREATE TABLE Order_List (Order_No INTEGER, Product_No INTEGER, Product_Price CURRENCY, Product_Qty INTEGER);
CREATE TABLE Payment (Payment_No INTEGER PRIMARY KEY, Payment_Name TEXT);

INSERT INTO Class VALUES (1, 'Books'), (2, 'Music');
INSERT INTO Product VALUES
  (1, 1, 'C# Primer', 'An introduction to the C# language', 450),
  (2, 1, 'ASP.NET Pages', 'Building web pages with ASP.NET', 520),
  (3, 1, 'SQL Basics', 'Queries for everyday databases', 380),
  (4, 2, 'Piano Works', 'Classical piano on one disc', 300),
  (5, 2, 'Jazz Nights', 'Live jazz recordings', 280),
  (6, 2, 'Folk Songs', 'Songs from the hills', 250);
INSERT INTO Payment VALUES (1, 'Credit card'), (2, 'Cash on delivery'), (3, 'Bank transfer');
