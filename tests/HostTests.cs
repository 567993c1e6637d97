/*
 * Checks how a cart id is picked in two ways: over HTTP against the running example site, where an
 * anonymous visitor is given an id in a cookie, and inside a separate AppDomain with a hand-built
 * HttpContext, where a signed-in user's name becomes the id.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace EComNet.Tests {

public class HostTests
{
// Requests the example page from nginx and fastcgi-mono-server4, which tests/run starts with example/run
static string Get(string cookie,out string setCookie){
HttpWebRequest request=(HttpWebRequest)WebRequest.Create("http://127.0.0.1:8080/Default.aspx");
if(cookie!=null)
	request.Headers.Add("Cookie",cookie);
using(HttpWebResponse response=(HttpWebResponse)request.GetResponse())
using(StreamReader reader=new StreamReader(response.GetResponseStream())){
	// A response with no Set-Cookie header gives an empty string, so the asserts below always test
	// a string.
	setCookie=response.Headers["Set-Cookie"] ?? "";
	return reader.ReadToEnd();
}
}

[Fact]
public void GetShoppingCartIdGivesAVisitorANewIdInAMonthLongCookieAndKeepsIt(){
string setCookie;
string page=Get(null,out setCookie);
// Captures the 36-character Guid and the RFC 1123 expiry date, which the "r" format below parses.
Match cookie=Regex.Match(setCookie,"EComNet_CartID=([0-9a-f-]{36});[^,]*expires=(\\w+, [^;]+ GMT)");
Assert.True(cookie.Success,setCookie);
string cartId=Guid.Parse(cookie.Groups[1].Value).ToString();
DateTime expires=DateTime.ParseExact(cookie.Groups[2].Value,"r",CultureInfo.InvariantCulture);
// One day of slack either way allows for the time between the server setting the cookie and this
// check.
Assert.InRange(expires,DateTime.UtcNow.AddMonths(1).AddDays(-1),DateTime.UtcNow.AddMonths(1).AddDays(1));
Assert.Contains("<span id=\"cartId\">"+cartId+"</span>",page);

// When the cookie is sent back, the page keeps the same id and sets no new cookie.
page=Get("EComNet_CartID="+cartId,out setCookie);
Assert.Contains("<span id=\"cartId\">"+cartId+"</span>",page);
Assert.DoesNotContain("EComNet_CartID",setCookie);
}

// In an AppDomain of its own: once System.Web has started, Mono's ConfigurationSettings reads no App.config
[Fact]
public void GetShoppingCartIdOfASignedInUserIsTheirName(){
// Reusing this domain's setup gives the new domain the same base directory and configuration.
AppDomain domain=AppDomain.CreateDomain("signed-in",null,AppDomain.CurrentDomain.SetupInformation);
try{
	domain.DoCallBack(SignedIn);
	// Only the string set by SignedIn comes back across the domain boundary.
	Assert.Equal("linmei",domain.GetData("cartId"));
}
finally{
	// The domain is unloaded even when the callback throws.
	AppDomain.Unload(domain);
}
}

static void SignedIn(){
// TextWriter.Null throws away anything written to the response.
HttpContext.Current=new HttpContext(new HttpRequest("Default.aspx","http://localhost/Default.aspx",""),new HttpResponse(TextWriter.Null));
HttpContext.Current.User=new GenericPrincipal(new GenericIdentity("linmei"),new string[0]);
AppDomain.CurrentDomain.SetData("cartId",new CartVB().GetShoppingCartId());
}
}
}
