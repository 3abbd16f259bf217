/*
 * Covers adding, searching, editing, deleting and paging news, and paging the login log, through
 * the admin pages. News inserts rows directly with HTML-encoded contents. SomeDay spreads the
 * search tests over random days of 2011, so their searches are unlikely to pick up each other's
 * rows. Other tests check that each session keeps its own search and edited row, and that
 * post-backs from a lost session change nothing.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

public class NewsAndLogTests
{
    [Fact]
    public void GeneralAndDirectedNewsAreAdded()
    {
        string title = Db.Unique("news");
        var b = Browser.LoggedIn().Get("NewsAdd.aspx").Post("Button1", "Txtnewtitle", title, "content", "<p>正文</p>");
        Assert.Contains("新闻成功添加", b.Html);
        // Contents are stored HTML-encoded; this post saves NewsType 1 with Affairs 3.
        Assert.Equal("&lt;p&gt;正文&lt;/p&gt;", Db.Scalar("select Contents from News where Title=@p0 and NewsType=1 and Affairs=3", title));

        // Choosing type 5 posts back and adds the receiver box for directed news.
        b.Post("RadioButtonList1", "RadioButtonList1", "5");
        Assert.Contains("Txtreceive", b.Html);
        b.Post("Button1", "Txtnewtitle", title + "定向", "content", "给你", "Txtreceive", "someone", "DropDownList1", "2");
        // The DropDownList1 value is stored as ToAffairs.
        Assert.Equal(2, Db.Scalar("select ToAffairs from News where Title=@p0 and NewsType=5 and ToUserName='someone'", title + "定向"));
    }

    [Fact]
    public void NewsNeedsContentTitleAndForDirectedNewsAReceiver()
    {
        string title = Db.Unique("news");
        var b = Browser.LoggedIn().Get("NewsAdd.aspx");
        Assert.Contains("请输入新闻内容", b.Post("Button1", "Txtnewtitle", title).Html);
        Assert.Contains("请输入新闻标题", b.Post("Button1", "Txtnewtitle", "", "content", "正文").Html);
        b.Post("RadioButtonList1", "RadioButtonList1", "5");
        Assert.Contains("请输入接收者账号", b.Post("Button1", "Txtnewtitle", title, "content", "正文").Html);
        // None of the three refused posts saved a row.
        Assert.Equal(0, Db.Scalar("select count(*) from News where Title=@p0", title));
    }

    /// <summary>
    /// Only type 5 rows get a receiver and a ToAffairs value; other types hold null there.
    /// </summary>
    static int News(string title, int type, DateTime date) =>
        Db.Insert("News", "Title", title, "UserName", "admin", "Appearance", 1, "Affairs", 3, "NewsType", type, "hits", 0,
            "Contents", "&lt;b&gt;旧&lt;/b&gt;", "AddTima", date, "ToUserName", type == 5 ? "someone" : null, "ToAffairs", type == 5 ? (object)1 : null);

    /// <summary>NewsManage searched for the news of this type added on this day.</summary>
    static Browser Found(DateTime day, string type)
    {
        string y = day.Year.ToString(), m = day.Month.ToString(), d = day.Day.ToString();
        // Start and end are the same day, so the search lists only rows of this type added that
        // day.
        return Browser.LoggedIn().Get("NewsManage.aspx").Post("Button1", "DropDownList1", type,
            "dpyear1", y, "dpmonth1", m, "dpday1", d, "dpyear2", y, "dpmonth2", m, "dpday2", d);
    }

    static DateTime SomeDay() => new DateTime(2011, 1, 1).AddDays(new Random().Next(365));

    [Fact]
    public void NewsIsFoundByTypeAndDateThenEditedAndDeleted()
    {
        string title = Db.Unique("news");
        News(title, 5, new DateTime(2012, 5, 6));
        News(title + "公告", 1, new DateTime(2012, 5, 6));
        var b = Browser.LoggedIn().Get("NewsManage.aspx");
        // The type list's values carry an operator, "=5". May 2012 covers both rows, so only the
        // type filter keeps the type 1 row out.
        b.Post("Button1", "DropDownList1", "=5", "dpyear1", "2012", "dpmonth1", "5", "dpday1", "1", "dpyear2", "2012", "dpmonth2", "5", "dpday2", "31");
        Assert.Contains("<td>" + title + "</td>", b.Html);
        Assert.DoesNotContain(title + "公告", b.Html);

        // InRow finds the full post-back name of the edit button in the row showing the title.
        b.Post(b.InRow(title, "editBtn"));
        // The edit form shows the contents decoded back to markup.
        Assert.Equal("<b>旧</b>", b.Value("content"));
        Assert.Equal("someone", b.Value("Txtreceive"));
        b.Post("btnmodif", "Txtnewtitle", title + "改", "content", "<i>新</i>");
        Assert.Contains("成功修改", b.Html);
        Assert.Equal("&lt;i&gt;新&lt;/i&gt;", Db.Scalar("select Contents from News where Title=@p0", title + "改"));

        // Searching again refreshes the grid, so the renamed row can be found.
        b.Post("Button1");
        b.Post(b.InRow(title + "改", "ImageButton1"));
        Assert.Equal(0, Db.Scalar("select count(*) from News where Title=@p0", title + "改"));
        Assert.DoesNotContain(title + "改", b.Html);
    }

    [Fact]
    public void NewsListIsPagedAndEditingCanBeCancelled()
    {
        // More than twenty rows, enough to give the list a second page.
        for (int i = 0; i < 21; i++) News(Db.Unique("page"), 2, new DateTime(2013, 1, 1));
        var b = Browser.LoggedIn().Get("NewsManage.aspx");
        Assert.Contains("第<span id=\"Label1\">2</span>页", b.Post("LinkButton3").Html);
        Assert.Contains("第<span id=\"Label1\">1</span>页", b.Post("DropDownList4", "DropDownList4", "1").Html);
        // Editing the first row replaces the grid with the form, and ImgButton3 cancels back to
        // the grid.
        b.Post(Regex.Match(b.Html, "name=\"(DataGrid1[^\"]*editBtn)\"").Groups[1].Value);
        Assert.DoesNotContain("DataGrid1", b.Html);
        Assert.Contains("DataGrid1", b.Post("ImgButton3").Html);
    }

    [Fact]
    public void LoginLogListsNewestFirstAcrossPages()
    {
        // The 2010 rows fill more than a page behind the new failed login, which becomes the
        // newest row.
        for (int i = 0; i < 21; i++) Db.Insert("FinanceLogin", "UserName", Db.Unique("old"), "AffairsType", "登录", "DataAndTime", new DateTime(2010, 1, 1));
        string user = LoginTests.User("0");
        Browser.LoggedIn(user, "wrong");
        var b = Browser.LoggedIn().Get("SystemLog.aspx");
        var newest = (DateTime)Db.Scalar("select max(DataAndTime) from FinanceLogin");
        // The first data row after the header must carry the newest time, which shows the log is
        // sorted newest first.
        Assert.Contains("<td>" + newest.ToString("MM/dd/yyyy HH:mm:ss") + "</td>", Regex.Match(b.Html, "</tr><tr>.*?</tr>", RegexOptions.Singleline).Value);
        Assert.Contains(">" + user + "</a>", b.Html);
        Assert.Contains("第<span id=\"Label1\">2</span>页", b.Post("LinkButton3").Html);
        // The second page holds only older rows, so the user's entry is not on it.
        Assert.DoesNotContain(">" + user + "</a>", b.Html);
    }

    [Fact]
    public void PostBacksWithoutASessionGoToLoginAndChangeNoNews()
    {
        string title = Db.Unique("news");
        var day = SomeDay();
        News(title, 3, day);
        var b = Found(day, "=3");
        // The delete arrives without a session, and the row stays.
        b.WithoutSession().Post(b.InRow(title, "ImageButton1"));
        Assert.Equal(1, Db.Scalar("select count(*) from News where Title=@p0", title));
        var add = Browser.LoggedIn().Get("NewsAdd.aspx").WithoutSession().Post("Button1", "Txtnewtitle", title + "新", "content", "正文");
        Assert.EndsWith("/Admin/login.aspx", add.Url);
        Assert.Equal(0, Db.Scalar("select count(*) from News where Title=@p0", title + "新"));
        var log = Browser.LoggedIn().Get("SystemLog.aspx").WithoutSession().Post("DropDownList1", "DropDownList1", "1");
        Assert.EndsWith("/Admin/login.aspx", log.Url);
    }

    [Fact]
    public void EachUserKeepsTheirOwnNewsSearchAndEditedItem()
    {
        string mine = Db.Unique("news"), theirs = Db.Unique("news");
        var day = SomeDay();
        News(mine, 3, day);
        News(theirs, 4, day);
        // Two separate logins search different types, and both searches run before either edit.
        var me = Found(day, "=3");
        var them = Found(day, "=4");
        me.Post(me.InRow(mine, "editBtn"));
        them.Post(them.InRow(theirs, "editBtn"));
        // me saves the row it opened even after them opened another row, so the edited item is
        // kept per session.
        me.Post("btnmodif", "Txtnewtitle", mine + "改");
        Assert.Equal(1, Db.Scalar("select count(*) from News where Title=@p0", mine + "改"));
        Assert.Equal(1, Db.Scalar("select count(*) from News where Title=@p0", theirs));
        Assert.Contains("<td>" + mine + "改</td>", me.Html);
        // me's grid still shows its own search and not the other user's.
        Assert.DoesNotContain(theirs, me.Html);
    }
}
