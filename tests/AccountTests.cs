/*
 * Exercises the advertiser (AdvHost) and site-owner (WebsiteHost) account pages end to end. Each
 * test inserts its own uniquely named rows through Db, drives a logged-in Browser through
 * searches, paging, sorting, edits, deletes or balance changes, then checks both the returned HTML
 * and the database. Balance tests check the account's Money as well as the finance rows written
 * alongside it. Other tests show that postbacks from a browser whose session was dropped change
 * nothing, and that two logged-in browsers keep separate search state.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

public class AccountTests
{
    /// <summary>
    /// Inserts an advertiser with UserType 2 and a display Name of the user name plus "名",
    /// registered on regDate with the given balance. Returns the unique user name that tests search
    /// for.
    /// </summary>
    static string Advertiser(string regDate = "2019-03-10", double money = 50)
    {
        string name = Db.Unique("adv");
        Db.Insert("AdvHost", "UserName", name, "PassWord", "x", "UserType", 2, "Name", name + "名", "Money", money,
            "Commission", 5, "Appearance", 1, "RegDate", DateTime.Parse(regDate), "Register", DateTime.Parse(regDate));
        return name;
    }

    /// <summary>
    /// Inserts a site owner with a fixed balance of 50, which the balance and session tests count
    /// from.
    /// </summary>
    static string SiteOwner()
    {
        string name = Db.Unique("web");
        Db.Insert("WebsiteHost", "UserName", name, "UserType", 1, "Name", "站长", "Tel", "1", "Email", "a@b.c",
            "Money", 50.0, "Appearance", 1, "RegDate", new DateTime(2020, 1, 2), "Register", new DateTime(2020, 1, 2));
        return name;
    }

    [Fact]
    public void SearchFindsAdvertisersByNameAndByRegistrationDate()
    {
        string name = Advertiser("2011-07-15");
        var b = Browser.LoggedIn().Get("UserSearchadv.aspx");
        Assert.Contains("<td>" + name + "</td>", b.Post("Button2", "TextBox2", name).Html);
        // A 14–16 July 2011 range with an empty name must still find the row registered on 15
        // July.
        b.Post("Button2", "TextBox2", "", "dpyear1", "2011", "dpmonth1", "7", "dpday1", "14", "dpyear2", "2011", "dpmonth2", "7", "dpday2", "16");
        Assert.Contains("<td>" + name + "</td>", b.Html);
        Assert.DoesNotContain("没有找到符合条件的记录", b.Html);
        // The row was inserted with UserType 2, so filtering on "=1" must drop it and show the
        // no-records message.
        b.Post("Button2", "TextBox2", name, "dptype", "=1");
        Assert.DoesNotContain("<td>" + name + "</td>", b.Html);
        Assert.Contains("没有找到符合条件的记录", b.Html);
    }

    [Fact]
    public void AdvertisersArePagedAndSorted()
    {
        for (int i = 0; i < 21; i++) Advertiser();
        var b = Browser.LoggedIn().Get("UserSearchadv.aspx");
        // Page count is the ceiling of rows over 20: 21 rows give (21+19)/20 = 2, and 41 give 3.
        int pages = ((int)Db.Scalar("select count(*) from AdvHost") + 19) / 20;
        Assert.Contains("共<span id=\"Label2\">" + pages + "</span>页", b.Html);
        // LinkButton4 jumps to the last page, LinkButton1 back to the first, and LinkButton3 then
        // moves on to page 2.
        Assert.Contains("第<span id=\"Label1\">" + pages + "</span>页", b.Post("LinkButton4").Html);
        Assert.Contains("第<span id=\"Label1\">1</span>页", b.Post("LinkButton1").Html);
        Assert.Contains("第<span id=\"Label1\">2</span>页", b.Post("LinkButton3").Html);
        Assert.Contains("第<span id=\"Label1\">1</span>页", b.Post("DropDownList1", "DropDownList1", "1").Html);
        // Clicking the user-name header must sort descending, so the first data row matches the
        // highest UserName in the table.
        b.Post(b.Link("用户名"));
        string first = (string)Db.Scalar("select UserName from AdvHost order by UserName desc");
        Assert.Equal(first, Regex.Match(b.Html, "</tr><tr>\\s*<td>(.*?)</td>").Groups[1].Value);
    }

    [Fact]
    public void EditingAnAdvertiserSavesNameAndOnlyATypedPassword()
    {
        string name = Advertiser();
        var b = Browser.LoggedIn().Get("UserSearchadv.aspx").Post("Button2", "TextBox2", name);
        b.Post(b.InRow(name, "modifBtn"));
        Assert.Contains("ModifyAdvUserDetail.aspx?name=" + name, b.Url);
        Assert.Equal(name + "名", b.Value("TextName"));
        b.Post("Button1", "TextName", "新名字", "TextPwd", "newpw");
        Assert.Contains("修改完成", b.Html);
        Assert.Equal("新名字", Db.Scalar("select Name from AdvHost where UserName=@p0", name));
        string hash = LoginTests.Md5("newpw");
        // The stored password is the MD5 hash of the typed text, not the text itself.
        Assert.Equal(hash, Db.Scalar("select PassWord from AdvHost where UserName=@p0", name));
        // Saving again with the password box empty must keep the earlier hash.
        b.Get("ModifyAdvUserDetail.aspx?name=" + name).Post("Button1", "TextQQ", "123");
        Assert.Equal(hash, Db.Scalar("select PassWord from AdvHost where UserName=@p0", name));
    }

    [Fact]
    public void DeletingAnAdvertiserRemovesIt()
    {
        string name = Advertiser();
        var b = Browser.LoggedIn().Get("UserSearchadv.aspx").Post("Button2", "TextBox2", name);
        b.Post(b.InRow(name, "deleteBtn"));
        Assert.Equal(0, Db.Scalar("select count(*) from AdvHost where UserName=@p0", name));
        Assert.DoesNotContain("<td>" + name + "</td>", b.Html);
    }

    [Fact]
    public void AdvertiserBalanceIsAddedAndDeductedWithFinanceRows()
    {
        string name = Advertiser(money: 50);
        var b = Browser.LoggedIn().Get("ModifyAdvUserDetail.aspx?name=" + name).Post("ImageButton1");
        Assert.Contains("usermoneyadd.aspx?username=" + name, b.Url);
        Assert.Contains("<span id=\"Label4\">50</span>", b.Html);
        Assert.Contains("操作完成", b.Post("Button2", "TextBox3", "100").Html);
        b.Get("usermoneyadd.aspx?username=" + name + "&db=AdvHost").Post("Button2", "TextBox3", "30", "DropDownList1", "扣款");
        // 50 + 100 − 30 = 120. The deposit row records the 150 balance after it, and the deduction
        // row records −30.
        Assert.Equal(120.0, Db.Scalar("select Money from AdvHost where UserName=@p0", name));
        Assert.Equal(150.0, Db.Scalar("select Surplusamount from FinanceAdv where UserName=@p0 and AffairsType=@p1", name, "入账"));
        Assert.Equal(-30.0, Db.Scalar("select TotalEnter from FinanceAdv where UserName=@p0 and AffairsType=@p1", name, "扣款"));
    }

    [Fact]
    public void SiteOwnerBalanceWritesFinanceWebRows()
    {
        string name = SiteOwner();
        var b = Browser.LoggedIn().Get("ModifyWebUserDetail.aspx?name=" + name).Post("ImageButton1");
        b.Post("Button2", "TextBox3", "100", "TextBox4", "奖励");
        b.Get("usermoneyadd.aspx?username=" + name + "&db=WebsiteHost").Post("Button2", "TextBox3", "30", "DropDownList1", "扣款");
        // Same arithmetic for a site owner, but the rows go to FinanceWeb, with TextBox4's text
        // stored as Remarks.
        Assert.Equal(120.0, Db.Scalar("select Money from WebsiteHost where UserName=@p0", name));
        Assert.Equal(150.0, Db.Scalar("select Surplusamount from FinanceWeb where WebUserName=@p0 and Remarks=@p1", name, "奖励"));
        Assert.Equal(-30.0, Db.Scalar("select RewardMoney from FinanceWeb where WebUserName=@p0 and Surplusamount=120", name));
    }

    [Fact]
    public void BalanceChangeRefusesAnEmptyAmountAndAnUnknownUser()
    {
        string name = Advertiser(money: 50);
        // An amount of only a space is refused, and the balance stays at 50.
        var b = Browser.LoggedIn().Get("usermoneyadd.aspx?username=" + name + "&db=AdvHost").Post("Button2", "TextBox3", " ");
        Assert.Contains("不能输入空格", b.Html);
        Assert.Equal(50.0, Db.Scalar("select Money from AdvHost where UserName=@p0", name));
        Assert.Contains("没有此用户的数据", b.Get("usermoneyadd.aspx?username=nobody" + name + "&db=AdvHost").Html);
    }

    [Fact]
    public void SiteOwnerEditKeepsTheBankNameAndReturnsToTheList()
    {
        string name = SiteOwner();
        var b = Browser.LoggedIn().Get("UserSearchhweb.aspx").Get("ModifyWebUserDetail.aspx?name=" + name);
        b.Post("Button1", "Textbankname", "李四", "Textbank", "工商银行");
        Assert.Contains("UserSearchhweb.aspx", b.Html);
        Assert.Equal("李四", b.Get("ModifyWebUserDetail.aspx?name=" + name).Value("Textbankname"));
        Assert.Contains(name, b.Get("UserSearchhweb.aspx").Html);
    }

    [Fact]
    public void PostBacksWithoutASessionDeleteNoAccountAndMoveNoMoney()
    {
        string name = Advertiser(), owner = SiteOwner();
        var b = Browser.LoggedIn().Get("UserSearchadv.aspx").Post("Button2", "TextBox2", name);
        // The delete and the deposit are posted after the session is dropped, so the row must
        // remain and the balance stay at 50.
        b.WithoutSession().Post(b.InRow(name, "deleteBtn"));
        b.Get("usermoneyadd.aspx?username=" + owner + "&db=WebsiteHost").WithoutSession().Post("Button2", "TextBox3", "100");
        Assert.Equal(1, Db.Scalar("select count(*) from AdvHost where UserName=@p0", name));
        Assert.Equal(50.0, Db.Scalar("select Money from WebsiteHost where UserName=@p0", owner));
    }

    [Fact]
    public void EachUserPagesThroughTheirOwnAdvertiserSearch()
    {
        string mine = Advertiser(), theirs = Advertiser();
        var me = Browser.LoggedIn().Get("UserSearchadv.aspx").Post("Button2", "TextBox2", mine);
        // A second logged-in browser searches for the other advertiser. The first browser's sort
        // postback must still show only its own search result.
        Browser.LoggedIn().Get("UserSearchadv.aspx").Post("Button2", "TextBox2", theirs);
        me.Post(me.Link("用户名"));
        Assert.Contains("<td>" + mine + "</td>", me.Html);
        Assert.DoesNotContain(theirs, me.Html);
    }

    [Fact]
    public void SavingTheBlankSiteOwnerFormSaysThereIsNoSuchAccount()
    {
        // The form is opened without a name, so saving an unknown account must report that the
        // data does not exist.
        var b = Browser.LoggedIn().Get("ModifyWebUserDetail.aspx").Post("Button1", "TextAccount", Db.Unique("web"));
        Assert.Contains("数据不存在", b.Html);
    }
}
