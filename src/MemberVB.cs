using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Web.Mail;

namespace EComNet {

public class MemberVB
{

//Adds a Member to the system
public string AddMember(string fullName,string userID,string password,string sex,string Birthday,string Tel,string Address,string Email){
int myCustomerCode=0;

byte[] randomBytes=new byte[4];
new RNGCryptoServiceProvider().GetBytes(randomBytes);
// A uint mod 90000000 lies in 0..89999999, so the code is always eight digits (10000000..99999999)
// and fits in an int. Example: 123456789 % 90000000 = 33456789, plus 10000000 gives 43456789.
myCustomerCode=10000000+(int)(BitConverter.ToUInt32(randomBytes,0)%90000000);
// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);


// Create the Command object
OleDbCommand myCommand=new OleDbCommand("Insert into Customer(Customer_Name,Customer_ID,Customer_Pwd,Customer_Sex,"+
"Customer_Birthday,Customer_Tel,Customer_Address,Customer_Email,Customer_Code) "+
"values(?,?,?,?,"+
"?,?,?,?,?)",myConnection);


// Pass the parameters
myCommand.Parameters.AddWithValue("?",fullName ?? "");
myCommand.Parameters.AddWithValue("?",userID ?? "");
myCommand.Parameters.AddWithValue("?",password ?? "");
myCommand.Parameters.AddWithValue("?",sex ?? "");
myCommand.Parameters.AddWithValue("?",Birthday ?? "");
myCommand.Parameters.AddWithValue("?",Tel ?? "");
myCommand.Parameters.AddWithValue("?",Address ?? "");
myCommand.Parameters.AddWithValue("?",Email ?? "");
// Stored as text, so StartCode compares it against the code string the user enters.
myCommand.Parameters.AddWithValue("?",myCustomerCode.ToString());

myConnection.Open();

// Execute the command
 myCommand.ExecuteNonQuery();

// The row is already inserted before the mail is sent. If Send throws, the member stays without a
// mailed code, the exception propagates, and finally still closes the connection.
try{
	MailMessage myMail = new MailMessage();
	myMail.To =Email;// 這裡輸入要寄的人
    myMail.From = "noreply@shop.example";// 這裡填寄件人
    myMail.Subject = "啟動碼"; // 主旨
    myMail.Body = myCustomerCode.ToString();// 內容
    SmtpMail.Send(myMail);// 寄出 mail
}
finally{
	myConnection.Close();
}

// Return back the Customer ID
return userID.ToString();

}

// Function checks the validity of a user
public string CheckID(string userID){
// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);

// Create the Command object


string cmdString="Select * From Customer Where Customer_ID=?";

OleDbCommand myCommand=new OleDbCommand(cmdString,myConnection);
myCommand.Parameters.AddWithValue("?",userID ?? "");

myConnection.Open();

// Get the data into the DataReader
OleDbDataReader dr=myCommand.ExecuteReader();

// Return whether the ID is still free
try{
	// "0" means the ID is taken and "1" means it is free; callers test these strings, not a bool.
	if(dr.Read())
		return "0";
	else
		return "1";
}
finally{
	dr.Close();
	myConnection.Close();
}

}

// Function checks the given credentials against the database
// This function is called while login
public string Login(string UserID,string password){


// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);

// Only members whose Customer_Start holds the value StartCode1 writes can log in. An empty string
// means no match.
string cmdString="Select * From Customer Where Customer_ID=? And Customer_Pwd=? And Customer_Start='是'";

OleDbCommand myCommand=new OleDbCommand(cmdString,myConnection);
myCommand.Parameters.AddWithValue("?",UserID ?? "");
myCommand.Parameters.AddWithValue("?",password ?? "");

myConnection.Open();

// Get the data into the DataReader
OleDbDataReader dr=myCommand.ExecuteReader();

// Return the name
try{
	if(dr.Read())
		return Convert.ToString(dr["Customer_Name"]);
	else
		return "";
}
finally{
	dr.Close();
	myConnection.Close();
}

}

/// <summary>
/// Returns "1" once the ID, password and code match and the account is activated, otherwise "0".
/// </summary>
public string StartCode(string UserID,string password,string Code){


// Connect with the database
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);

string cmdString="Select * From Customer Where Customer_ID=? And Customer_Pwd=? And Customer_Code=?";

OleDbCommand myCommand=new OleDbCommand(cmdString,myConnection);
myCommand.Parameters.AddWithValue("?",UserID ?? "");
myCommand.Parameters.AddWithValue("?",password ?? "");
myCommand.Parameters.AddWithValue("?",Code ?? "");

myConnection.Open();

// Get the data into the DataReader
OleDbDataReader dr=myCommand.ExecuteReader();

try{
	// StartCode1 opens its own second connection while this reader is still open.
	if(dr.Read())
		return StartCode1(UserID);
	else
		return "0";
}
finally{
	dr.Close();
	myConnection.Close();
}

}

public string StartCode1(string UserID){
OleDbConnection myConnection=new OleDbConnection(ConfigurationSettings.AppSettings["DSN"]);

string cmdString="update Customer set Customer_Start='是' where Customer_ID=?";

OleDbCommand myCommand=new OleDbCommand(cmdString,myConnection);
myCommand.Parameters.AddWithValue("?",UserID ?? "");

myConnection.Open();

myCommand.ExecuteNonQuery();

try{
return "1";


}
finally{
	myConnection.Close();
}
}




}
}
