/*
 * End-to-end tests for the website list and the advertising application list: each test seeds rows
 * under owner names from Db.Unique, drives the pages through a logged-in Browser, and checks the
 * rendered HTML or queries the database directly. The seed helpers return the new row's id, which
 * later feeds the webid query string and the id=@p0 checks.
 */
using System;
using Xunit;

public class WebsiteTests
{
    /// <summary>
    /// Seeds a Website row with fixed ranking and visit figures; state defaults to 1, so only the
    /// second call in the filter test gets a different one.
    /// </summary>
    static int Site(string owner, string name, int type, int state = 1) =>
        Db.Insert("Website", "UserName", owner, "WebsiteName", name, "WebsiteType", type, "Star", 1, "Alexa", 100,
            "ThedayvisitIp", 10, "ThedayvisitPv", 20, "url", "http://" + name, "Appearance", state);

    [Fact]
    public void WebsitesAreFilteredByTypeStateAndOwnerAndOpenedById()
    {
        // The absence assertions rely on these owner names matching no other rows.
        string a = Db.Unique("own"), b = Db.Unique("own");
        int first = Site(a, a + "一", 3);
        Site(a, a + "二", 7, 2);
        Site(b, b + "三", 3);
        var page = Browser.LoggedIn().Get("WebList.aspx");
        // "=3" filters on type, so the type-7 site drops out, and the owner box excludes b's
        // type-3 site.
        page.Post("Button1", "TextBox1", a, "DropDownList1", "=3");
        Assert.Contains("<td>" + a + "一</td>", page.Html);
        Assert.DoesNotContain(a + "二", page.Html);
        Assert.DoesNotContain(b + "三", page.Html);
        // ">0" lets every type through, which leaves the state filter "=2" to pick out the second
        // site alone.
        page.Post("Button1", "TextBox1", a, "DropDownList1", ">0", "DropDownList2", "=2");
        Assert.Contains("<td>" + a + "二</td>", page.Html);
        Assert.DoesNotContain(a + "一", page.Html);
        // No seeded site has state 3, so the page shows its empty-result message.
        Assert.Contains("没有找到符合条件的记录", page.Post("Button1", "TextBox1", a, "DropDownList2", "=3").Html);
        // A webid query string lists only that one site, with no search posted.
        page.Get("WebList.aspx?webid=" + first);
        Assert.Contains("<td>" + a + "一</td>", page.Html);
        Assert.DoesNotContain(a + "二", page.Html);
    }

    [Fact]
    public void EditingAWebsiteShowsInTheList()
    {
        string owner = Db.Unique("own");
        int id = Site(owner, owner + "站", 1);
        var b = Browser.LoggedIn().Get("WebList.aspx?webid=" + id);
        // InRow finds the edit button in the table row that contains the owner's name.
        b.Post(b.InRow(owner, "editBtn"));
        Assert.Equal(owner + "站", b.Value("TextBox5"));
        // Type 6 and star count 4 come back on the list as the type label checked below and four
        // star characters.
        b.Post("Button1", "TextBox5", owner + "新站", "DropDownList2", "6", "TextBox3", "4");
        Assert.Contains("修改完成", b.Html);
        b.Get("WebList.aspx?webid=" + id);
        Assert.Contains("<td>" + owner + "新站</td>", b.Html);
        Assert.Contains("论坛博客", b.Html);
        Assert.Contains("<td>☆☆☆☆</td>", b.Html);
        // Id 0 matches no row, so the edit page shows its not-found message.
        Assert.Contains("数据不存在", b.Get("ModifWebList.aspx?id=0").Html);
    }

    [Fact]
    public void DeletingAWebsiteRemovesIt()
    {
        string owner = Db.Unique("own");
        int id = Site(owner, owner + "站", 1);
        var b = Browser.LoggedIn().Get("WebList.aspx?webid=" + id);
        b.Post(b.InRow(owner, "ImageButton2"));
        Assert.Equal(0, Db.Scalar("select count(*) from Website where id=@p0", id));
    }

    /// <summary>
    /// Seeds an application with IsMake false, which the edit form shows as "0" below.
    /// </summary>
    static int Application(string owner, int state) =>
        Db.Insert("ApplicationAdv", "WebUserName", owner, "WebsiteId", 1, "AdvListId", 2, "Appearance", state,
            "Parameter", "p", "RegData", new DateTime(2021, 3, 4), "IsMake", false);

    [Fact]
    public void ApplicationsAreFilteredEditedAndDeleted()
    {
        string owner = Db.Unique("own");
        int id = Application(owner, 2);
        Application(owner, 4);
        var b = Browser.LoggedIn().Get("Webregedadv.aspx").Post("Button1", "TextBox1", owner, "DropDownList1", "=2");
        Assert.Contains("<td>待审</td>", b.Html);
        Assert.DoesNotContain("<td>暂停</td>", b.Html);

        b.Post(b.InRow("待审", "editBtn"));
        Assert.Equal("0", b.Value("RadioButtonList1"));
        b.Post("Button1", "DropDownList1", "1", "RadioButtonList1", "1", "TextBox3", "q=1");
        Assert.Contains("修改完成", b.Html);
        // The edit must store state 1, IsMake '1' and the new parameter together for this count to
        // be 1.
        Assert.Equal(1, Db.Scalar("select Appearance from ApplicationAdv where id=@p0 and IsMake='1' and Parameter='q=1'", id));

        // Without a state filter both seeded applications are listed, and the edited one now has
        // state 1.
        b.Get("Webregedadv.aspx").Post("Button1", "TextBox1", owner);
        b.Post(b.InRow("正常", "ImageButton2"));
        Assert.Equal(0, Db.Scalar("select count(*) from ApplicationAdv where id=@p0", id));
        Assert.DoesNotContain("<td>正常</td>", b.Html);
        Assert.Contains("<td>暂停</td>", b.Html);
    }

    [Fact]
    public void DeletesWithoutASessionKeepWebsitesAndApplications()
    {
        string owner = Db.Unique("own");
        int site = Site(owner, owner + "站", 1), application = Application(owner, 1);
        var b = Browser.LoggedIn().Get("WebList.aspx?webid=" + site);
        // A delete posted without a session must leave the row in place, as the final counts
        // check.
        b.WithoutSession().Post(b.InRow(owner, "ImageButton2"));
        b.Get("Webregedadv.aspx").Post("Button1", "TextBox1", owner);
        b.WithoutSession().Post(b.InRow(owner, "ImageButton2"));
        Assert.Equal(1, Db.Scalar("select count(*) from Website where id=@p0", site));
        Assert.Equal(1, Db.Scalar("select count(*) from ApplicationAdv where id=@p0", application));
    }

    [Fact]
    public void EachUserKeepsTheirOwnWebsiteAndApplicationSearch()
    {
        string mine = Db.Unique("own"), theirs = Db.Unique("own");
        foreach (var owner in new[] { mine, theirs }) { Site(owner, owner + "一", 1); Site(owner, owner + "二", 1); }
        var me = Browser.LoggedIn().Get("WebList.aspx").Post("Button1", "TextBox1", mine);
        // A second user's search must not change the list that the first browser sees after its
        // delete.
        Browser.LoggedIn().Get("WebList.aspx").Post("Button1", "TextBox1", theirs);
        me.Post(me.InRow(mine + "一", "ImageButton2"));
        Assert.Contains("<td>" + mine + "二</td>", me.Html);
        Assert.DoesNotContain(theirs, me.Html);

        foreach (var owner in new[] { mine, theirs }) { Application(owner, 1); Application(owner, 2); }
        me = Browser.LoggedIn().Get("Webregedadv.aspx").Post("Button1", "TextBox1", mine);
        Browser.LoggedIn().Get("Webregedadv.aspx").Post("Button1", "TextBox1", theirs);
        // After the delete, the list still shows only this user's remaining state-2 application.
        me.Post(me.InRow("正常", "ImageButton2"));
        Assert.Contains("<td>待审</td>", me.Html);
        Assert.DoesNotContain(theirs, me.Html);
    }
}
