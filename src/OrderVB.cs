using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
namespace EComNet {

public class OrderDetails
{
public DateTime OrderDate;
public decimal OrderTotal;
public DataSet OrderItems;
}

public class OrderVB
{

//Returns all the Orders of a particular User
public OleDbDataReader GetCustomerOrders(string Customer_ID){

// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);

// Create the Command object
OleDbCommand myCommand;

// Get the data into the DataReader
OleDbDataReader dr;

// The join drops orders with no Order_List rows, so those orders are not listed.
string cmdString="Select Orders.Order_No,sum(Order_List.Product_Qty * Order_List.Product_Price) as OrderTotal,";
cmdString+="Orders.Order_Date From Orders,Order_List ";
cmdString+="Where Orders.Order_No=Order_List.Order_No And Orders.Customer_ID=?";
cmdString+=" Group By Orders.Order_No,Orders.Order_date";
myCommand=new OleDbCommand(cmdString,myConnection);
myCommand.Parameters.AddWithValue("?",Customer_ID ?? "");
myConnection.Open();
// The caller must close this reader to release the connection.
dr=myCommand.ExecuteReader(CommandBehavior.CloseConnection);

// Return the DataReader
return dr;
}




//Retrieves the Payment option
public OleDbDataReader GetPayment(){
// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);

// Create the Command object
OleDbCommand myCommand=new OleDbCommand("Select * From Payment",myConnection);

myConnection.Open();
OleDbDataReader dr=myCommand.ExecuteReader(CommandBehavior.CloseConnection);

// Return the DataReader
return dr;
}

// Retrieves the details of a particular order
public OrderDetails GetOrderDetails(int Order_No){
OrderDetails myDetails=new OrderDetails();

// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);
string cmdString="Select Product.Product_No,Product.Product_Name,Order_List.Product_Price,";
cmdString+="Order_List.Product_Qty,(Order_List.Product_Qty * Order_List.Product_Price) as ExtendedAmount";
cmdString+=" From Order_List,Product Where Order_List.Product_No = Product.Product_No And Order_List.Order_No= "+Order_No;
// Fill opens and closes the connection itself, so no Open call is needed here.
OleDbDataAdapter myCommand=new OleDbDataAdapter(cmdString,myConnection);
DataSet myDs=new DataSet();
myCommand.Fill(myDs,"Details");
// Date and total each use their own query and connection.
myDetails.OrderDate=GetOrderDate(Order_No);
myDetails.OrderTotal=GetOrderTotal(Order_No);
myDetails.OrderItems=myDs;
return myDetails;

}


// Returns the order date for particular order.
public DateTime GetOrderDate(int Order_No){
// If no order matches, the default DateTime is returned instead of an error.
DateTime OrderDate=new DateTime();

// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);
OleDbCommand myCommand=new OleDbCommand("Select * From Orders Where Order_No= "+Order_No,myConnection);

myConnection.Open();

// Get the data into the DataReader
OleDbDataReader dr=myCommand.ExecuteReader();
try{
	if(dr.Read()){
		OrderDate=Convert.ToDateTime(dr["Order_Date"]);
	}	
}
finally{
	dr.Close();
	myConnection.Close();
}
return OrderDate;

}


// Returns the total of a particular order.
public decimal GetOrderTotal(int Order_No){
// Sum over no lines is NULL, so an order without lines totals 0.
decimal AllTotal=0;

// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);
OleDbCommand myCommand=new OleDbCommand("Select Sum(Product_Qty * Product_Price) As AllTotal From Order_List Where Order_No= "+Order_No,myConnection);

myConnection.Open();

OleDbDataReader dr=myCommand.ExecuteReader();
try{
	if(dr.Read() && dr["AllTotal"]!=DBNull.Value){
	AllTotal=Convert.ToDecimal(dr["AllTotal"]);
	}

}
finally{
dr.Close();
myConnection.Close();
}
return AllTotal;


}



// Places the order
public int PlaceOrder(string customer_ID,string cart_ID,int PaymentID,int TranslateID){

// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);

// Create the Command object

OleDbCommand myCommand=new OleDbCommand("Insert Into Orders(Customer_ID,Payment_No,Translate_No) Values(?,"+PaymentID+","+TranslateID+")",myConnection);

// Pass the parameters
myCommand.Parameters.AddWithValue("?",customer_ID ?? "");

myConnection.Open();

// Execute the command
 myCommand.ExecuteNonQuery();

// Read the number that this insert gave the order, on the same connection
myCommand=new OleDbCommand("Select @@IDENTITY",myConnection);
int orderID=Convert.ToInt32(myCommand.ExecuteScalar());
myConnection.Close();

// Insert the details of the order into the OrderList table
PlaceOrderList(orderID,customer_ID,cart_ID);

// Empty the shopping cart
EmptyShoppingCart(cart_ID);

return orderID;
}

// Returns the OrderID
public int GetOrderID(){
int myOrderID;
// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);
// At least one order must exist, because the result of Read is not checked before the field is
// read.
OleDbCommand myCommand=new OleDbCommand("Select top 1 * from Orders Order By Order_No Desc",myConnection);
myConnection.Open();
OleDbDataReader dr=myCommand.ExecuteReader();
try{
	dr.Read();
	myOrderID=Convert.ToInt32(dr["Order_No"]);
}
finally{
	dr.Close();
	myConnection.Close();
}

return myOrderID;

}

// Inserts the order details into the OrderList
public void PlaceOrderList(int Order_No,string customerID,string cartID)
{

OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);

string cmdString="INSERT INTO Order_List ( Order_No, Product_No, Product_Price, Product_Qty )"; 
// Copies the current product price into the order line, so later price changes do not alter past
// order totals.
cmdString+=" SELECT "+Order_No+" , ShoppingCart.Product_No, Product.Product_Price, Cart_Qty ";
cmdString+="FROM ShoppingCart INNER JOIN Product ON ";
cmdString+="ShoppingCart.Product_No=Product.Product_No Where Cart_ID=?";
OleDbCommand myCommand=new OleDbCommand(cmdString,myConnection);
myCommand.Parameters.AddWithValue("?",cartID ?? "");
try{
	myConnection.Open();
	myCommand.ExecuteNonQuery();
	myConnection.Close();
}
catch(Exception e){
	throw e;
}

}

// Empties the shopping cart after Finalizing the Order
public void EmptyShoppingCart(string cartID){
// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);

// Create the Command object
OleDbCommand myCommand=new OleDbCommand("Delete From ShoppingCart Where Cart_ID = ?",myConnection);
myCommand.Parameters.AddWithValue("?",cartID ?? "");
try{
		myConnection.Open();
		myCommand.ExecuteNonQuery();
		myConnection.Close();
	}
catch(Exception e){
		throw e;
	}

}
}
}
