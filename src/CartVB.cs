using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Web;
namespace EComNet {

/// <summary>
/// All methods open a fresh connection from the "DSN" app setting. Every "?" is an OleDb positional
/// placeholder, filled by the order in which parameters are added; the "?" names are ignored.
/// </summary>
public class CartVB
{

// Returns the list of items in the shopping cart of a particular cart_ID
public OleDbDataReader GetItems(string Cart_ID){

// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);

// Create the Command object
OleDbCommand myCommand;

string cmdString="Select Product.Product_No,Product.Product_Name,Product.Class_No,ShoppingCart.Cart_Qty,";
cmdString+="Product.Product_Price,Product.Product_Price * ShoppingCart.Cart_Qty as ExtendedAmount";
cmdString+=" From Product,ShoppingCart Where Product.Product_No = ShoppingCart.Product_No ";
cmdString+="And ShoppingCart.Cart_ID = ?";
myCommand=new OleDbCommand(cmdString,myConnection);
myCommand.Parameters.AddWithValue("?",Cart_ID ?? "");
myConnection.Open();
// CloseConnection ties the connection to the reader, so the caller must close the returned reader
// to release the connection.
OleDbDataReader dr=myCommand.ExecuteReader(CommandBehavior.CloseConnection);

// Return the DataReader
return dr;
}


// Adds an item to the Shopping Cart
// Also determines if the item already exists in the Cart
// If exists: increment the quantity, else add the item
public void AddItem(string Cart_ID,int product_No,int quantity){
// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);
// Counts the rows already holding this product for this cart: 0 means the product is not in the
// cart yet.
OleDbCommand myCommand=new OleDbCommand("Select Count(Product_No) As Num From ShoppingCart Where Product_No= "+product_No+" And Cart_ID= ?",myConnection);
myCommand.Parameters.AddWithValue("?",Cart_ID ?? "");

int rowExist=0;

myConnection.Open();
OleDbDataReader dr=myCommand.ExecuteReader();

if(dr.Read())
	rowExist=Convert.ToInt32(dr["Num"]);

dr.Close();
myConnection.Close();

// Passes the row count, not the requested quantity, to AddItem1.
AddItem1(Cart_ID,product_No,rowExist);

}
/// <summary>
/// A positive Num adds Num to the existing quantity; zero or less inserts a new row with quantity
/// 1.
/// </summary>
public void AddItem1(string Cart_ID,int product_No,int Num){
// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);
OleDbCommand myCommand;

// Create the Command object
if(Num>0)
	myCommand=new OleDbCommand("Update ShoppingCart Set Cart_Qty= Cart_Qty + " +Num+ " Where Product_No= "+product_No+" And Cart_ID=?",myConnection);
else
	myCommand=new OleDbCommand("Insert Into ShoppingCart(Cart_ID, Cart_Qty, Product_No) Values(?,1,"+product_No+")",myConnection);
myCommand.Parameters.AddWithValue("?",Cart_ID ?? "");

myConnection.Open();
myCommand.ExecuteNonQuery();
myConnection.Close();

}

// Updates the quantity of an item in the Shopping Cart
public void UpdateItem(string Cart_ID,int Product_No,int quantity){

// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);

// Sets an absolute quantity rather than adding to it.
OleDbCommand myCommand=new OleDbCommand("Update ShoppingCart Set Cart_Qty= "+quantity+" Where Cart_ID=? and Product_No= "+Product_No,myConnection);
myCommand.Parameters.AddWithValue("?",Cart_ID ?? "");

myConnection.Open();
myCommand.ExecuteNonQuery();
myConnection.Close();
}

// Removes an item from the Shopping Cart
public void RemoveItem(string Cart_ID,int product_No){
// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);
// Delete the item
OleDbCommand myCommand=new OleDbCommand("Delete From ShoppingCart Where Cart_ID=? And Product_No= "+product_No,myConnection);
myCommand.Parameters.AddWithValue("?",Cart_ID ?? "");

myConnection.Open();
myCommand.ExecuteNonQuery();
myConnection.Close();

}

//Returns the total item Count in the Cart
public int GetItemCount(string Cart_ID){
// Stays 0 when the cart has no rows. This counts distinct cart rows, not the sum of quantities.
int item_count=0;

// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);


// Create the Command object
OleDbCommand myCommand=new OleDbCommand("Select Count(Product_No) As num From ShoppingCart Where Cart_ID = ?",myConnection);
myCommand.Parameters.AddWithValue("?",Cart_ID ?? "");

try{
	myConnection.Open();
	OleDbDataReader dr=myCommand.ExecuteReader(CommandBehavior.SingleRow);
if(dr.Read())
	item_count=Convert.ToInt32(dr["num"]);
dr.Close();
myConnection.Close();

}
catch(Exception e){
	throw e;
}
return item_count;
}

// Returns the Cart total
public decimal GetTotal(string Cart_ID){
decimal myCost=0;

// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);
// Sum over no matching rows yields NULL, which the DBNull check below turns into 0. Example: price
// 12.50 x qty 2 plus 3.00 x 1 gives 28.00.
string cmdString="Select Sum(Product.Product_Price * ShoppingCart.Cart_Qty) As num From ShoppingCart,";
cmdString+="Product Where ShoppingCart.Cart_ID = ? And ";
cmdString+="Product.Product_No = ShoppingCart.Product_No";

OleDbCommand myCommand=new OleDbCommand(cmdString,myConnection);
myCommand.Parameters.AddWithValue("?",Cart_ID ?? "");

try{
		myConnection.Open();
		OleDbDataReader dr=myCommand.ExecuteReader(CommandBehavior.SingleRow);

		// Return the Cost
		if(dr.Read() && dr["num"]!=DBNull.Value)
			myCost=Convert.ToDecimal(dr["num"]);
		dr.Close();
		myConnection.Close();

}
catch(Exception e){
	throw e;
}
return myCost;
}

// Migrates the shopping cart when the user logs into the system
public void MigrateCart(string oldCartId,string NewCartId)
{


// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);

// The new ID must be added first because it fills the SET placeholder; swapping the two
// AddWithValue calls would move nothing.
OleDbCommand myCommand=new OleDbCommand("Update ShoppingCart Set Cart_Id=? Where Cart_Id=?",myConnection);
myCommand.Parameters.AddWithValue("?",NewCartId ?? "");
myCommand.Parameters.AddWithValue("?",oldCartId ?? "");

try{
	myConnection.Open();
	myCommand.ExecuteNonQuery();
	myConnection.Close();
}
catch(Exception e){
	throw e;
}
}

/// <summary>
/// Cart ID precedence: the signed-in user name, then the cookie, then a new GUID. MigrateCart is
/// what moves a GUID cart to the user name.
/// </summary>
public string GetShoppingCartId(){

HttpContext context=HttpContext.Current;

// If user is authenticated, set the username as the CartId
if(!string.IsNullOrEmpty(context.User.Identity.Name))
	return context.User.Identity.Name;

if(context.Request.Cookies["EComNet_CartID"] != null)
	{
		return context.Request.Cookies["EComNet_CartID"].Value;
	}
	else
	{
		Guid tempCartId=Guid.NewGuid();
		// The new GUID is stored in a cookie that lasts one month, so later requests reuse the
		// same cart.
		context.Response.Cookies["EComNet_CartID"].Value=tempCartId.ToString();
		context.Response.Cookies["EComNet_CartID"].Expires=System.DateTime.Now.AddMonths(1);
		return tempCartId.ToString();
	}
}

}
}
