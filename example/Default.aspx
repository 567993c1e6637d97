<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="EComNet" %>
<script runat="server">
// The example of EComNet: the visitor's cart id, the catalogue with a link that adds each product, and the cart
string cartId;

void Page_Load(object sender,EventArgs e){
CartVB cart=new CartVB();
cartId=cart.GetShoppingCartId();
if(Request.QueryString["add"]!=null)
	cart.AddItem(cartId,int.Parse(Request.QueryString["add"]),1);
}
</script>
<html>
<head><title>EComNet</title></head>
<body>
<p>Your cart id: <span id="cartId"><%: cartId %></span></p>
<% foreach(DataRow category in new ProductVB().GetClass().Tables["ClassList"].Rows){ %>
<h2><%: category["Class_Name"] %></h2>
<ul>
<% var products=new ProductVB().GetProducts(Convert.ToInt32(category["Class_No"]));
while(products.Read()){ %>
	<li><%: products["Product_Name"] %>, <%: products["Product_Price"] %> <a href="?add=<%: products["Product_No"] %>">Add to cart</a></li>
<% }
products.Close(); %>
</ul>
<% } %>
<h2>Your cart</h2>
<table>
<% var items=new CartVB().GetItems(cartId);
while(items.Read()){ %>
	<tr><td><%: items["Product_Name"] %></td><td><%: items["Cart_Qty"] %></td><td><%: items["Product_Price"] %></td><td><%: items["ExtendedAmount"] %></td></tr>
<% }
items.Close(); %>
</table>
<p>Total: <%: new CartVB().GetTotal(cartId) %></p>
</body>
</html>
