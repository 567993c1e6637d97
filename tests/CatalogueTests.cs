extern alias lib;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using OleDbDataReader=lib::System.Data.OleDb.OleDbDataReader;
using Xunit;

// The tests share one database and count the files that the process holds open: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization=true)]

namespace EComNet.Tests {

public class CatalogueTests
{
// Reads one column of every row, and closes the reader as a page would
public static List<object> Column(OleDbDataReader dr,string name){
List<object> values=new List<object>();
while(dr.Read())
	values.Add(dr[name]);
dr.Close();
return values;
}

// Runs a job as a page would, and checks that it leaves no connection open: each holds files of the database
internal static void LeavesNoConnectionOpen(Action job){
// What earlier steps left to the collector is finalized first, so that only the job can change the count
GC.Collect();
GC.WaitForPendingFinalizers();
int files=Directory.GetFileSystemEntries("/proc/self/fd").Length;
job();
Assert.Equal(files,Directory.GetFileSystemEntries("/proc/self/fd").Length);
}

[Fact]
public void GetClassListsEveryCategory(){
DataTable classes=new ProductVB().GetClass().Tables["ClassList"];
Assert.Equal(new object[] { "Books","Music" },new object[] { classes.Rows[0]["Class_Name"],classes.Rows[1]["Class_Name"] });
Assert.Equal(2,classes.Rows.Count);
}

[Fact]
public void GetProductsReadsOneCategoryAndNoneForAnUnknownOne(){
Assert.Equal(new object[] { 4L,5L,6L },Column(new ProductVB().GetProducts(2),"Product_No"));
Assert.Empty(Column(new ProductVB().GetProducts(99),"Product_No"));
LeavesNoConnectionOpen(()=>Column(new ProductVB().GetProducts(2),"Product_No"));
}

[Fact]
public void GetProductDetailsReadsThatProduct(){
OleDbDataReader dr=new ProductVB().GetProductDetails(4);
Assert.True(dr.Read());
Assert.Equal("Piano Works",dr["Product_Name"]);
Assert.Equal(300m,dr["Product_Price"]);
Assert.False(dr.Read());
dr.Close();
LeavesNoConnectionOpen(()=>new ProductVB().GetProductDetails(4).Close());
}

[Fact]
public void GetMostPopularProductsGivesTheTopFiveByQuantity(){
CartVB cart=new CartVB();
string cartId=Guid.NewGuid().ToString();
for(int product=1;product<=6;product++)
	cart.AddItem(cartId,product,1);
cart.UpdateItem(cartId,3,1000);
new OrderVB().PlaceOrder("popular",cartId,1,1);

DataTable popular=new ProductVB().GetMostPopularProducts().Tables["Popular"];
Assert.Equal(5,popular.Rows.Count);
Assert.Equal(3L,popular.Rows[0]["Product_No"]);
for(int i=1;i<popular.Rows.Count;i++)
	Assert.True(Convert.ToInt64(popular.Rows[i-1]["TotalNum"])>=Convert.ToInt64(popular.Rows[i]["TotalNum"]));
}

[Fact]
public void SearchMatchesNameOrDescriptionAndNothingElse(){
ProductVB products=new ProductVB();
Assert.Equal(new object[] { 5L },Column(products.SearchProductDescriptions("Jazz"),"Product_No"));
Assert.Equal(new object[] { 6L },Column(products.SearchProductDescriptions("hills"),"Product_No"));
Assert.Empty(Column(products.SearchProductDescriptions("no such thing"),"Product_No"));
LeavesNoConnectionOpen(()=>Column(products.SearchProductDescriptions("Jazz"),"Product_No"));
}
}
}
