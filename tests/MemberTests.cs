/*
 * Registers a new member in each test and reads the activation code from the mail that the server
 * logged to smtp.log. The id is the first 12 hex digits of a new Guid, so runs never clash.
 * Activation and sign-in are then checked against that code.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace EComNet.Tests {

public class MemberTests
{
MemberVB members=new MemberVB();
string userId=Guid.NewGuid().ToString("N").Substring(0,12);

// Registers the member as a page would, and returns the code from the mail that the server logged
string Register(){
// On success AddMember gives back the id it stored.
Assert.Equal(userId,members.AddMember("Lin Mei",userId,"secret","F","1990-05-01","02-2345-6789","Taipei",userId+"@shop.example"));
// With Singleline the lazy .*? can cross lines, so it stops at the first 8-digit line that comes
// before the end marker after this member's address.
Match mail=Regex.Match(File.ReadAllText("smtp.log"),"To: <"+userId+"@shop.example>.*?\n(\\d{8})\n-+ END MESSAGE",RegexOptions.Singleline);
Assert.True(mail.Success);
return mail.Groups[1].Value;
}

[Fact]
public void AddMemberMailsTheCodeAndLeavesTheMemberInactive(){
Register();
// A member who has not been activated gets an empty name.
Assert.Equal("",members.Login(userId,"secret"));
}

[Fact]
public void CheckIDIsOneForAFreeIdAndZeroForATakenOne(){
Assert.Equal("1",members.CheckID(userId));
Register();
Assert.Equal("0",members.CheckID(userId));
CatalogueTests.LeavesNoConnectionOpen(()=>members.CheckID(userId));
}

[Fact]
public void StartCodeActivatesOnlyWhenIdPasswordAndCodeMatch(){
string code=Register();
// A wrong code and, on the next line, a wrong password are both refused, and the member stays
// inactive.
Assert.Equal("0",members.StartCode(userId,"secret","0"));
Assert.Equal("0",members.StartCode(userId,"wrong",code));
Assert.Equal("",members.Login(userId,"secret"));
Assert.Equal("1",members.StartCode(userId,"secret",code));
}

[Fact]
public void LoginGivesTheNameOfAnActiveMemberWithTheRightPassword(){
members.StartCode(userId,"secret",Register());
Assert.Equal("Lin Mei",members.Login(userId,"secret"));
Assert.Equal("",members.Login(userId,"wrong"));
}
}
}
