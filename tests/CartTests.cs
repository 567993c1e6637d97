/*
 * Checks CartVB against the shared database, one new cart per test: xUnit builds a new instance
 * for each test, so each gets its own Guid cart id and never sees another test's lines. Counts
 * come back as Int64, so the expected values are longs. Several tests also run a call inside
 * LeavesNoConnectionOpen, so the check covers both the results and whether the call or the
 * reader's Close lets go of the database files.
 */
using System;
using Xunit;

namespace EComNet.Tests {

public class CartTests
{
CartVB cart=new CartVB();
string cartId=Guid.NewGuid().ToString();

[Fact]
public void AddItemPutsQuantityOneAndRaisesItByOneWhenThere(){
cart.AddItem(cartId,1,5);
cart.AddItem(cartId,1,5);
cart.AddItem(cartId,2,5);
// Adding product 1 twice raises that one line to 2, and product 2 starts a second line at 1.
Assert.Equal(new object[] { 2L,1L },CatalogueTests.Column(cart.GetItems(cartId),"Cart_Qty"));
}

[Fact]
public void GetItemsReadsEachLineWithItsExtendedAmount(){
cart.AddItem(cartId,2,1);
cart.AddItem(cartId,2,1);
var dr=cart.GetItems(cartId);
Assert.True(dr.Read());
Assert.Equal(new object[] { 2L,"ASP.NET Pages",1L,2L,520m },
	new object[] { dr["Product_No"],dr["Product_Name"],dr["Class_No"],dr["Cart_Qty"],dr["Product_Price"] });
// The amount is 520 × 2 = 1040. It goes through Convert.ToDecimal, so only its value is checked
// and not the type the reader hands back.
Assert.Equal(1040m,Convert.ToDecimal(dr["ExtendedAmount"]));
Assert.False(dr.Read());
dr.Close();
// The job closes the reader, as a page would, before the open files are counted again.
CatalogueTests.LeavesNoConnectionOpen(()=>cart.GetItems(cartId).Close());
}

[Fact]
public void UpdateItemSetsTheQuantityOfThatLine(){
cart.AddItem(cartId,1,1);
cart.AddItem(cartId,4,1);
cart.UpdateItem(cartId,4,7);
Assert.Equal(new object[] { 1L,7L },CatalogueTests.Column(cart.GetItems(cartId),"Cart_Qty"));
}

[Fact]
public void RemoveItemDropsThatLine(){
cart.AddItem(cartId,1,1);
cart.AddItem(cartId,4,1);
cart.RemoveItem(cartId,1);
Assert.Equal(new object[] { 4L },CatalogueTests.Column(cart.GetItems(cartId),"Product_No"));
}

[Fact]
public void GetItemCountCountsLinesAndAnEmptyCartHasNone(){
// The count is of lines, not units: product 1 added twice is one line and product 5 a second, so
// the cart holds 2.
Assert.Equal(0,cart.GetItemCount(cartId));
cart.AddItem(cartId,1,1);
cart.AddItem(cartId,1,1);
cart.AddItem(cartId,5,1);
Assert.Equal(2,cart.GetItemCount(cartId));
CatalogueTests.LeavesNoConnectionOpen(()=>cart.GetItemCount(cartId));
}

[Fact]
public void GetTotalSumsPriceTimesQuantityAndAnEmptyCartTotalsZero(){
Assert.Equal(0m,cart.GetTotal(cartId));
cart.AddItem(cartId,1,1);
cart.AddItem(cartId,1,1);
cart.AddItem(cartId,5,1);
// Two of product 1 at 450 and one of product 5 at 280 come to 1180.
Assert.Equal(450m*2+280m,cart.GetTotal(cartId));
CatalogueTests.LeavesNoConnectionOpen(()=>cart.GetTotal(cartId));
}

[Fact]
public void MigrateCartMovesTheLinesToTheMembersCart(){
string memberCart=Guid.NewGuid().ToString();
cart.AddItem(cartId,6,1);
cart.MigrateCart(cartId,memberCart);
Assert.Equal(new object[] { 6L },CatalogueTests.Column(cart.GetItems(memberCart),"Product_No"));
Assert.Equal(0,cart.GetItemCount(cartId));
// Moving the lines back into the first cart is the job whose open files are counted.
CatalogueTests.LeavesNoConnectionOpen(()=>cart.MigrateCart(memberCart,cartId));
}
}
}
