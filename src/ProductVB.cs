using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace EComNet {
public class ProductVB
{

// Returns the list of Categories
public DataSet GetClass(){
// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);

// Create the data adapter
OleDbDataAdapter myCommand;


myCommand=new OleDbDataAdapter("Select * From Class",myConnection);

DataSet myDs=new DataSet();

// Get the data into the DataSet
myCommand.Fill(myDs,"ClassList");

// Return the DataSet
return myDs;
}


// Returns products within a category
public OleDbDataReader GetProducts(int categoryID){
// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);

// Create the Command object
OleDbCommand myCommand;


// categoryID is an int, so concatenating it yields only a number in the SQL.
myCommand=new OleDbCommand("Select * From Product Where Class_No="+categoryID+"",myConnection);

// Get the data into the DataReader
myConnection.Open();
OleDbDataReader dr=myCommand.ExecuteReader(CommandBehavior.CloseConnection);

// Return the DataReader
return dr;
}

// Returns the product details
 public OleDbDataReader GetProductDetails(int productID){
// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);

// Create the Command object
OleDbCommand myCommand;


myCommand=new OleDbCommand("Select * From Product Where Product_No = "+productID+"",myConnection);

// Get the data into the DataReader
myConnection.Open();
OleDbDataReader dr=myCommand.ExecuteReader(CommandBehavior.CloseConnection);

// Return the DataReader
return dr;

}

// Gets the most popular products ordered by the users
public DataSet GetMostPopularProducts()
{

// Create the Connection object
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);

// Create the data adapter
OleDbDataAdapter myCommand;
DataSet myDs;

// Ranks products by total quantity ever ordered across all orders. Products never ordered do not
// appear.
string cmdString="Select Top 5 Product.Product_No,Sum(Order_List.Product_Qty) as TotalNum,Product.Product_Name";
cmdString+=" From Order_List,Product Where Order_List.Product_No = Product.Product_No";
cmdString+=" Group By Product.Product_No,Product.Product_Name Order By Sum(Order_List.Product_Qty) DESC";
myCommand=new OleDbDataAdapter(cmdString,myConnection);

myDs=new DataSet();

// Get the data into dataset
myCommand.Fill(myDs,"Popular");

// And return it
return myDs;
}

// Search for products that matches the search terms
public OleDbDataReader SearchProductDescriptions(string searchString){

// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);

// Create the Command object
OleDbCommand myCommand;

string cmdString="Select * From Product Where Product_Name LIKE ? ";
cmdString+=" Or Product_Des LIKE ?";
myCommand=new OleDbCommand(cmdString,myConnection);
// The same pattern is bound twice, once for each "?" in order. A null or empty search string
// becomes "%%" and matches every non-null name. Any % or _ typed by the user acts as a wildcard.
myCommand.Parameters.AddWithValue("?","%"+searchString+"%");
myCommand.Parameters.AddWithValue("?","%"+searchString+"%");

// Get the data into the DataReader
myConnection.Open();
// The caller must close this reader to release the connection.
OleDbDataReader dr=myCommand.ExecuteReader(CommandBehavior.CloseConnection);

// Return the DataReader
return dr;
}
}
}
