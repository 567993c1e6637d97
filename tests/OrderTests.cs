/*
 * Places orders from new carts and reads them back through OrderVB. Each instance has its own Guid
 * customer id, so GetCustomerOrders returns only that test's orders. The Order helper builds and
 * submits a cart in one step, and the expected totals are worked out from the catalogue prices.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using Xunit;

namespace EComNet.Tests {

public class OrderTests
{
OrderVB orders=new OrderVB();
CartVB cart=new CartVB();
string customerId=Guid.NewGuid().ToString();

/// <summary>
/// Each product listed is added once, so a repeated number raises that line's quantity. The helper
/// returns the new order number.
/// </summary>
int Order(params int[] products){
string cartId=Guid.NewGuid().ToString();
foreach(int product in products)
	cart.AddItem(cartId,product,1);
return orders.PlaceOrder(customerId,cartId,2,1);
}

[Fact]
public void GetPaymentReadsEveryOption(){
Assert.Equal(new object[] { "Credit card","Cash on delivery","Bank transfer" },CatalogueTests.Column(orders.GetPayment(),"Payment_Name"));
CatalogueTests.LeavesNoConnectionOpen(()=>orders.GetPayment().Close());
}

[Fact]
public void PlaceOrderStoresTheCartAsANewOrderAndEmptiesIt(){
string cartId=Guid.NewGuid().ToString();
cart.AddItem(cartId,2,1);
cart.AddItem(cartId,2,1);
// An earlier order is placed first, so the asserts below can show that a later order gets a larger
// number.
int first=Order(1);
int orderNo=orders.PlaceOrder(customerId,cartId,1,1);

Assert.True(orderNo>first);
Assert.Equal(0,cart.GetItemCount(cartId));
OrderDetails details=orders.GetOrderDetails(orderNo);
Assert.Equal(DateTime.Today,details.OrderDate.Date);
DataRow line=details.OrderItems.Tables["Details"].Rows[0];
// The order line keeps the cart's price of 520 and its quantity of 2.
Assert.Equal(new object[] { 2L,520m,2L },new object[] { line["Product_No"],line["Product_Price"],line["Product_Qty"] });
CatalogueTests.LeavesNoConnectionOpen(()=>Order(1));
}

[Fact]
public void PlaceOrderGivesCustomersOrderingAtOnceEachTheirOwnOrder(){
// Many customers order at the same moment: each must get back the number of their own order
Parallel.For(0,300,i=>{
	// A new OrderTests per iteration gives each parallel customer a customer id of their own,
	// while the shared orders object serves all the threads.
	OrderTests customer=new OrderTests();
	int orderNo=customer.Order(1);
	// Each customer has placed exactly one order, so the one row must carry the number that
	// PlaceOrder returned to them.
	Assert.Equal(new object[] { (long)orderNo },CatalogueTests.Column(orders.GetCustomerOrders(customer.customerId),"Order_No"));
});
}

[Fact]
public void GetCustomerOrdersReadsEachOrderWithItsTotal(){
// Product 1 twice is one line: 450 × 2 = 900. Products 4 and 5 give 300 + 280 = 580.
int first=Order(1,1);
int second=Order(4,5);
var dr=orders.GetCustomerOrders(customerId);
Assert.True(dr.Read());
Assert.Equal(new object[] { (long)first,900m,DateTime.Today },
	new object[] { dr["Order_No"],Convert.ToDecimal(dr["OrderTotal"]),Convert.ToDateTime(dr["Order_Date"]).Date });
Assert.True(dr.Read());
Assert.Equal(new object[] { (long)second,580m },new object[] { dr["Order_No"],Convert.ToDecimal(dr["OrderTotal"]) });
Assert.False(dr.Read());
dr.Close();
CatalogueTests.LeavesNoConnectionOpen(()=>orders.GetCustomerOrders(customerId).Close());
}

[Fact]
public void GetOrderDetailsGivesDateTotalAndLines(){
// An empty cart still yields an order, and its total is 0.
Assert.Equal(0m,orders.GetOrderDetails(Order()).OrderTotal);
int orderNo=Order(6,4,4);
OrderDetails details=orders.GetOrderDetails(orderNo);
Assert.Equal(DateTime.Today,details.OrderDate.Date);
// The items 6, 4, 4 make two lines: 250 + 300 × 2 = 850.
Assert.Equal(250m+300m*2,details.OrderTotal);
DataTable lines=details.OrderItems.Tables["Details"];
Assert.Equal(2,lines.Rows.Count);
// The line is found by Select, so the check does not depend on row order.
DataRow line=lines.Select("Product_No=4")[0];
Assert.Equal(new object[] { "Piano Works",300m,2L,600m },
	new object[] { line["Product_Name"],line["Product_Price"],line["Product_Qty"],Convert.ToDecimal(line["ExtendedAmount"]) });
}
}
}
