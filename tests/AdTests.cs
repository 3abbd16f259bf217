/*
 * Drives the admin site's ad pages end to end through Browser, seeding rows straight into the
 * database with Db and checking the returned pages, the rows and the ad files that each post
 * leaves behind. Ad and Detail insert an ad and one of its details with fixed values. Templates
 * puts in the templates that saving a detail reads. Each test logs in, opens an edit page, posts
 * its form and reads the database back. The settlement test places count rows a set number of days
 * before now, so the week window the page proposes decides which rows get paid.
 */
using System;
using System.IO;
using Xunit;

public class AdTests
{
    /// <summary>
    /// Returns the new AdvList id. Pay period 2 and the begin date of 1 Jan 2026 are what the edit
    /// and settlement tests expect to see, and type chooses the template together with the detail's
    /// format.
    /// </summary>
    static int Ad(string title, int type = 1) =>
        Db.Insert("AdvList", "AdvUserName", "adv", "AdvTitle", title, "AdvType", type, "Payperiod", 2, "Advcatalog", 1,
            "IsExamine", 1, "AdvAppearance", 1, "AcceptAppearance", 1, "EndAdv", (short)0, "Bdata", new DateTime(2026, 1, 1),
            "Edata", new DateTime(2027, 1, 1), "AddData", new DateTime(2025, 12, 1), "TotalMoney", 1000.0, "GotoMoney", 100.0,
            "Unitprice", 0.5, "BudgetMoney", 900.0, "Commission", 1, "Quantity", 2, "Total", 3);

    /// <summary>
    /// AcceptAppearance 1 opens the detail for editing and 3 sends it to the read-only check page.
    /// IsMake starts false so that a save can be seen to set it.
    /// </summary>
    static int Detail(int ad, int format, int state = 1) =>
        Db.Insert("AdvDetailed", "AdvListId", ad, "Format", format, "width", 1, "height", 1, "AcceptAppearance", state,
            "AdvUserName", "adv", "AdvTitle", Db.Unique("detail"), "AddData", new DateTime(2026, 2, 3), "IsMake", false);

    /// <summary>Templates 5, 7 and 13, the ones ModifAdvDetailList generates ad files from.</summary>
    static void Templates()
    {
        // Each body starts with its own number and a colon, so a generated ad file shows which
        // template it came from; deleting first leaves exactly one row per number.
        Db.Exec("delete from Template where bh in (5,7,13)");
        foreach (int bh in new[] { 5, 7, 13 })
            Db.Insert("Template", "bh", bh, "Title", "模板" + bh, "Template", bh + ":<a href='#url#'><img src='#picurl#' width='#width#' height='#height#'></a>");
    }

    [Fact]
    public void EditingAnAdSavesTitleAndPayPeriod()
    {
        string title = Db.Unique("ad");
        int id = Ad(title);
        var b = Browser.LoggedIn().Get("AdvList.aspx").Get("ModifAdvList.aspx?id=" + id);
        Assert.Equal(title, b.Value("TextBox1"));
        Assert.Equal("2", b.Value("DDLPay"));
        Assert.Equal("01/01/2026", b.Value("begin_date_b"));
        // The begin date is posted as the page shows it, so Bdata must still be 1 Jan 2026
        // afterwards, as checked below.
        b.Post("btnok", "TextBox1", title + "改", "DDLPay", "3", "DDLEndAdv", "1");
        Assert.Contains("修改成功", b.Html);
        // The row matches only if both the pay period and the new title were saved, so a null
        // result fails the check.
        Assert.Equal(3, Db.Scalar("select Payperiod from AdvList where id=@p0 and AdvTitle=@p1", id, title + "改"));
        Assert.Equal(new DateTime(2026, 1, 1), Db.Scalar("select Bdata from AdvList where id=@p0 and EndAdv=1", id));
        // An id with no row must give the page's not-found text, because Send throws on any status
        // of 400 or above.
        Assert.Contains("数据不存在", b.Get("AdvList.aspx").Get("ModifAdvList.aspx?id=0").Html);
    }

    [Fact]
    public void SavingADetailWritesItsAdFileFromTheTemplateItsFormatAndTypeName()
    {
        Templates();
        int detail = Detail(Ad(Db.Unique("ad")), 1);
        var b = Browser.LoggedIn().Get("AdvDetailList.aspx").Get("ModifAdvDetailList.aspx?getid=" + detail);
        // Width 300, height 250, the picture and the link fill #width#, #height#, #picurl# and
        // #url#, and RadioButtonList1 1 keeps AcceptAppearance at 1.
        b.Post("btnok", "Textbox4", "300", "Textbox5", "250", "TextBox8", "http://img/a.gif", "Textbox6", "http://go/", "RadioButtonList1", "1");
        Assert.Contains("修改完成", b.Html);
        string file = Path.Combine(Db.WebRoot, "count", "gg", detail + ".aspx");
        Assert.Equal("7:<a href='http://go/'><img src='http://img/a.gif' width='300' height='250'></a>", File.ReadAllText(file).Trim());
        // A single query checks three things: the detail is marked made, the width was saved and
        // the detail is still accepted.
        Assert.Equal(true, Db.Scalar("select IsMake from AdvDetailed where id=@p0 and width=300 and AcceptAppearance=1", detail));

        // Format 2 with type 1, and format 1 with type 2, each change one input from the first
        // case.
        int flash = Detail(Ad(Db.Unique("ad")), 2), popup = Detail(Ad(Db.Unique("ad"), 2), 1);
        // With no pairs, the post sends the fields as the page shows them, which is enough to
        // write the file again.
        b.Get("ModifAdvDetailList.aspx?getid=" + flash).Post("btnok");
        b.Get("ModifAdvDetailList.aspx?getid=" + popup).Post("btnok");
        // Template 5 for format 2, and 13 for the type 2 ad, against 7 above.
        Assert.StartsWith("5:", File.ReadAllText(Path.Combine(Db.WebRoot, "count", "gg", flash + ".aspx")));
        Assert.StartsWith("13:", File.ReadAllText(Path.Combine(Db.WebRoot, "count", "gg", popup + ".aspx")));
    }

    [Fact]
    public void ADetailAwaitingReviewOpensReadOnly()
    {
        // In state 3 the page answers with the check page instead of the edit form.
        int detail = Detail(Ad(Db.Unique("ad")), 1, 3);
        var b = Browser.LoggedIn().Get("ModifAdvDetailList.aspx?getid=" + detail);
        Assert.Contains("check_advdetail.aspx?id=" + detail, b.Url);
        Assert.Contains((string)Db.Scalar("select AdvTitle from AdvDetailed where id=@p0", detail), b.Html);
        // The page holds no text box, so nothing on it can be edited.
        Assert.DoesNotContain("<input type=\"text\"", b.Html);
    }

    [Fact]
    public void OneAdsDetailsAreListedAndBackGoesWhereTheUserCameFrom()
    {
        int ad = Ad(Db.Unique("ad"));
        Detail(ad, 1);
        Detail(ad, 2);
        var b = Browser.LoggedIn().Get("AdvList.aspx").Get("OnesAllAdv.aspx?advid=" + ad);
        // Label1 counts this ad's details, which are the two inserted here.
        Assert.Contains("<span id=\"Label1\">2</span>", b.Html);
        b.Url = Browser.Admin + "AdvList.aspx"; // the page the browser names as the referrer
        Assert.EndsWith("/Admin/AdvList.aspx", b.Post("Button1").Url);
    }

    [Fact]
    public void ACountRowIsChanged()
    {
        int id = Db.Insert("AdvCount", "AdvListId", 1, "IsPayment", 1, "Quantity", 5, "ShowQuantity", 50, "money", 2.5);
        var b = Browser.LoggedIn().Get("AdvCount.aspx").Get("ModifAdvCount.aspx?id=" + id);
        Assert.Equal("2.5", b.Value("TextBox3"));
        // DropDownList1 2 sets IsPayment to 2, and the save then redirects to the count list.
        b.Post("Button1", "TextBox1", "6", "TextBox2", "60", "TextBox3", "3.5", "DropDownList1", "2");
        Assert.EndsWith("/Admin/AdvCount.aspx", b.Url);
        Assert.Equal(2, Db.Scalar("select IsPayment from AdvCount where id=@p0 and Quantity=6 and ShowQuantity=60 and money=3.5", id));
    }

    [Fact]
    public void AnAdIsComputedAndSettledForAPeriodThenFromTheStart()
    {
        string a = Db.Unique("web"), c = Db.Unique("web");
        foreach (var owner in new[] { a, c }) Db.Insert("WebsiteHost", "UserName", owner, "Money", 100.0);
        string title = Db.Unique("ad");
        int ad = Ad(title);
        // Each count row is temporary and unpaid (IsPayment 1), dated daysAgo days before now; the
        // lambda returns the row id.
        Func<string, double, int, int> count = (owner, money, daysAgo) => Db.Insert("AdvCount", "AdvListId", ad, "AdvDetailed", 1,
            "IsTemp", 1, "IsPayment", 1, "Quantity", 10, "ShowQuantity", 100, "money", money, "AddTime", DateTime.Now.AddDays(-daysAgo), "WebUserName", owner);
        count(a, 10, 3);
        count(a, 5, 2);
        // Owner a has 10 and 5, both inside the week; owner c has 20 from twenty days ago, outside
        // it, and 7 inside it.
        int old = count(c, 20, 20), recent = count(c, 7, 3);

        var b = Browser.LoggedIn().Get("AdvFinance.aspx").Get("AdvBalance.aspx?id=" + ad);
        // Label22 names pay period 2 as weekly. The begin date defaults to seven days back, in the
        // short-date format of the test process.
        Assert.Contains("<span id=\"Label22\">周付</span>", b.Html);
        Assert.Equal(DateTime.Now.AddDays(-7).ToShortDateString(), b.Value("begdate"));
        b.Post("Button1");
        // Label21 is the money inside the window: 10 + 5 + 7 = 22, leaving out the 20-day-old row.
        Assert.Contains("<span id=\"Label21\">22</span>", b.Html);
        Assert.Contains("<span id=\"Label10\">20</span>", b.Html);
        // Button2 settles what Button1 computed, so a goes from 100 to 115 and c from 100 to 107.
        b.Post("Button2");
        Assert.Contains("结算完成", b.Html);
        Assert.Equal(115.0, Db.Scalar("select Money from WebsiteHost where UserName=@p0", a));
        Assert.Equal(107.0, Db.Scalar("select Money from WebsiteHost where UserName=@p0", c));
        Assert.Equal(15.0, Db.Scalar("select ClosebookMoney from FinanceWeb where WebUserName=@p0 and AdvListAdvTitle=@p1", a, title));
        // Settled rows become IsPayment 2. The old row stays at 1.
        Assert.Equal(2, Db.Scalar("select IsPayment from AdvCount where id=@p0", recent));
        Assert.Equal(1, Db.Scalar("select IsPayment from AdvCount where id=@p0", old));

        // The same window now finds nothing, because every row in it is paid.
        b.Get("AdvBalance.aspx?id=" + ad).Post("Button1");
        Assert.Contains("此期间没有需要结算的数据", b.Html);
        // Ticking CheckBox1 posts back and widens the window to the start, so the old 20 reaches
        // c: 107 + 20 = 127.
        b.Post("CheckBox1", "CheckBox1", "on").Post("Button1").Post("Button2");
        Assert.Equal(127.0, Db.Scalar("select Money from WebsiteHost where UserName=@p0", c));
        Assert.Equal(2, Db.Scalar("select IsPayment from AdvCount where id=@p0", old));
        Assert.Contains("没有数据", b.Get("AdvBalance.aspx?id=" + Ad(Db.Unique("ad"))).Html);
    }

    [Fact]
    public void SavesWithoutASessionChangeNoAdRows()
    {
        string title = Db.Unique("ad");
        int ad = Ad(title), detail = Detail(ad, 1);
        int count = Db.Insert("AdvCount", "AdvListId", ad, "IsPayment", 1, "Quantity", 5, "ShowQuantity", 50, "money", 2.5);
        var b = Browser.LoggedIn();
        // WithoutSession keeps the page but drops the cookies, so each post arrives as if from a
        // timed-out browser.
        b.Get("ModifAdvList.aspx?id=" + ad).WithoutSession().Post("btnok", "TextBox1", title + "改");
        b.Get("ModifAdvDetailList.aspx?getid=" + detail).WithoutSession().Post("btnok", "Textbox4", "300");
        b.Get("ModifAdvCount.aspx?id=" + count).WithoutSession().Post("Button1", "TextBox1", "6");
        // The title, width and quantity keep their seeded values because none of the three saves
        // reached the database.
        Assert.Equal(title, Db.Scalar("select AdvTitle from AdvList where id=@p0", ad));
        Assert.Equal(1, Db.Scalar("select width from AdvDetailed where id=@p0", detail));
        Assert.Equal(5, Db.Scalar("select Quantity from AdvCount where id=@p0", count));
    }
}
